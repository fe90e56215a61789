/*
 * Decides whether a build step can be skipped by comparing the files each configured file set
 * finds now against a stored snapshot of their paths and content hashes. CreateInfo builds that
 * snapshot, one info per file set in collection order. HasChanges compares a stored snapshot
 * against the current files, so both sides must list the sets in the same order. Deserialize reads
 * the set definitions from XML and resolves their relative paths against the XML file's folder,
 * and Serialize writes them back as indented XML. Paths are lowercased on both sides so lookups
 * ignore case, and each hash is the SHA-512 of the file's bytes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Ixrora.Practices.ConfigurationManagement.Light.Common;


namespace Ixrora.Practices.ConfigurationManagement.Light.FileChangeMarker
{
	/// <summary>
	/// Serialize and Deserialize both read and write XML under the root element
	/// FileChangeMarkerSets.
	/// </summary>
	[XmlRoot(ElementName = "FileChangeMarkerSets")]
	public class FileChangeMarkerFileSetCollection : FileSetCollection<FileChangeMarkerFileSet, SimpleFileSetEntry, SimpleFileSetEntryCollection, FileChangeMarkerFile>
	{
		public FileChangeMarkerFileSetCollection()
		{
		}


		/// <summary>
		/// When true, HasChanges writes each file it compares, or each file missing from the
		/// snapshot, to the console.
		/// </summary>
		private bool debug = false;

		public bool Debug
		{
			get { return debug; }
			set { debug = value; }
		}


		/// <summary>
		/// Adds an info for every set in order, even for a set whose GetFiles returns null, so
		/// positions line up with this collection; such an info gets no Files collection. Each file
		/// is recorded with its lowercased path and a hash that reads the whole file.
		/// </summary>
		public FileChangeMarkerFileSetInfoCollection CreateInfo()
		{
			FileChangeMarkerFileSetInfoCollection infos = new FileChangeMarkerFileSetInfoCollection();

			FileChangeMarkerFileSetInfo info;
			IList<FileChangeMarkerFile> files;
			FileChangeMarkerFileInfo fileInfo;

			foreach (FileChangeMarkerFileSet fs in this)
			{
				info = new FileChangeMarkerFileSetInfo();
				infos.Add(info);
				files = fs.GetFiles();
				if (files != null)
				{
					info.Files = new FileChangeMarkerFileInfoCollection();
					foreach (FileChangeMarkerFile file in files)
					{
						fileInfo = new FileChangeMarkerFileInfo()
						{
							FilePath = file.Path.ToLower(),
							HashCode = this.GetFileHashCode(file.Path)
						};
						info.Files.Add(fileInfo);
					}
				}
			}
			return infos;
		}


		/// <summary>
		/// Returns true as soon as the set counts differ or any check finds a difference. The
		/// snapshot is matched to each set by its position in this collection, not by name. Create
		/// and Delete sets are checked first, by file count only. Change sets are checked file by
		/// file only if no count check fired.
		/// </summary>
		public bool HasChanges(FileChangeMarkerFileSetInfoCollection infos)
		{
			bool hasChanges = false;

			if (this.Count == infos.Count)
			{
				int index = 0;

				// Caches each set's file list, so a set with both a count mode and Change mode is
				// read from disk once.
				Dictionary<FileChangeMarkerFileSet, IList<FileChangeMarkerFile>> fscache = new Dictionary<FileChangeMarkerFileSet, IList<FileChangeMarkerFile>>();

				IList<FileChangeMarkerFileSet> createFilesets = this.Where(inFs => inFs.HasMode(FileChangeMarkerFileSetMode.Create) || inFs.HasMode(FileChangeMarkerFileSetMode.Delete)).ToList();
				FileChangeMarkerFileSet fileset;
				IList<FileChangeMarkerFile> files;
				FileChangeMarkerFileSetInfo info;

				while (!hasChanges && index < createFilesets.Count)
				{
					fileset = createFilesets[index];
					files = null;

					if (!fscache.ContainsKey(fileset))
					{
						files = fileset.GetFiles();
						fscache.Add(fileset, files);
					}
					else
						files = fscache[fileset];

					info = infos[this.IndexOf(fileset)];

					// Example: a Create set recorded with 5 files that now finds 6 reports a
					// change; finding 4 counts only when the set also has Delete mode.
					hasChanges = (fileset.HasMode(FileChangeMarkerFileSetMode.Create) && files.Count > info.Files.Count);

					if (!hasChanges)
						hasChanges = (fileset.HasMode(FileChangeMarkerFileSetMode.Delete) && files.Count < info.Files.Count);

					index++;

				}

				if (!hasChanges && this.Exists((FileChangeMarkerFileSet inFs) => inFs.HasMode(FileChangeMarkerFileSetMode.Change)))
				{
					index = 0;

					IList<FileChangeMarkerFileSet> changeFilesets = this.Where(inFs => inFs.HasMode(FileChangeMarkerFileSetMode.Change)).ToList();

					while (!hasChanges && index < changeFilesets.Count)
					{
						fileset = changeFilesets[index];
						info = infos[this.IndexOf(fileset)];

						files = null;

						if (!fscache.ContainsKey(fileset))
						{
							files = fileset.GetFiles();
							fscache.Add(fileset, files);
						}
						else
							files = fscache[fileset];

						int fi = 0;

						while (!hasChanges && fi < files.Count)
						{
							FileChangeMarkerFile file = files[fi];
							// Lowercases the path in place so it matches the keys CreateInfo
							// stored; the file object keeps the lowercased path afterwards.
							file.Path = file.Path.ToLower();

							FileChangeMarkerFileInfo finfo = (info.FilesDictionary.ContainsKey(file.Path) ? info.FilesDictionary[file.Path] : null);

							if (debug)
							{
								if (finfo != null)
									Console.WriteLine("Comparing file: {0} - HashCode: {1}", file.Path, finfo.HashCode);
								else
									Console.WriteLine("File {0} was not found on Marker.", file.Path);
							}

							// A file absent from the snapshot counts as a change, as does any
							// differing hash; files present only in the snapshot are noticed only
							// by the Delete count check.
							hasChanges = (finfo == null || !finfo.HashCode.Equals(this.GetFileHashCode(file.Path)));
							fi++;
						}

						index++;
					}

				}
			}
			else
				hasChanges = true;

			return hasChanges;
		}


		/// <summary>
		/// Opens the file read-only while letting others read it, and hashes its bytes with
		/// SHA-512. Returns the 64-byte digest as 128 uppercase hex characters, two per byte via
		/// X2. A missing file makes the FileStream constructor throw.
		/// </summary>
		private string GetFileHashCode(string filePath)
		{
			byte[] hashValue = null;

			HashAlgorithm algorithm = null;

			using (FileStream stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read))
			{
				using (algorithm = HashAlgorithm.Create("SHA512"))
					hashValue = algorithm.ComputeHash(stream);
			}
			StringBuilder builder = new StringBuilder();

			foreach (byte hashPart in hashValue)
				builder.AppendFormat("{0:X2}", hashPart);

			return builder.ToString();
		}


		public void Serialize(string filePath)
		{
			// An empty path is rejected the same way as null.
			if(string.IsNullOrEmpty(filePath)) throw new ArgumentNullException("filePath");

			XmlSerializer serializer = new XmlSerializer(typeof(FileChangeMarkerFileSetCollection));

			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;

			using (XmlWriter writer = XmlWriter.Create(filePath, settings))
			{
				serializer.Serialize(writer, this);
			}

			
		}

		public static FileChangeMarkerFileSetCollection Deserialize(string filePath)
		{
			if (string.IsNullOrEmpty(filePath)) throw new ArgumentNullException("filePath");

			FileChangeMarkerFileSetCollection collection = null;
			XmlSerializer serializer = new XmlSerializer(typeof(FileChangeMarkerFileSetCollection));

			using (XmlReader reader = XmlReader.Create(filePath))
			{
				collection = (FileChangeMarkerFileSetCollection)serializer.Deserialize(reader);
			}

			// Relative paths in the set definitions are resolved against the folder that holds the
			// XML file, not the current directory.
			if(collection != null)
				collection.ResolveRelativeFilePaths(Path.GetDirectoryName(filePath));

			return collection;
		}
	}
}
