/*
 * Wraps NAnt's own FileSet: the include and exclude patterns read from XML go to a NAnt FileSet
 * rooted at BaseDir, which scans the disk. Each matched name becomes a new FileType instance.
 * Derived sets add their own properties to each instance through AddAditionalProperties.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.Common
{
	using System;
	using System.IO;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;
	using NAnt.Core.Types;
	using NAnt.Core;

	/// <summary>
	/// Represents a NAnt FileSet
	/// </summary>
	/// <typeparam name="FileType">The file type</typeparam>
	/// <typeparam name="FileSetEntryType">The fileset entry type</typeparam>
	/// <typeparam name="FileSetEntryCollectionType">The fileset entry collection type</typeparam>
	public class FileSet<FileType, FileSetEntryType, FileSetEntryCollectionType>
		where FileType : FileSetFile, new()
		where FileSetEntryType : FileSetEntry
		where FileSetEntryCollectionType : FileSetEntryCollection<FileSetEntryType>
	{
		[XmlAttribute("baseDir")]
		public string BaseDir { get; set; }

		public FileSetEntryCollectionType Entries { get; set; }

		/// <summary>
		/// Resolves relative paths in the file set
		/// </summary>
		public void ResolveRelativeFilePath(string basePath)
		{
			// A relative BaseDir such as src becomes the full path of basePath\src. An absolute
			// BaseDir is kept, since Path.Combine then drops basePath.
			this.BaseDir = Path.GetFullPath(Path.Combine(basePath, this.BaseDir));
		}


		/// <summary>
		/// Resolves the Fileset and returns the file references contained
		/// </summary>
		/// <returns></returns>
		public IList<FileType> GetFiles()
		{
			IList<FileType> resultFiles = new List<FileType>();

			NAnt.Core.Types.FileSet fileSet = new NAnt.Core.Types.FileSet();
			fileSet.BaseDirectory = new DirectoryInfo(this.BaseDir);

			foreach (FileSetEntryType entry in this.Entries)
			{
				// Any mode other than Include counts as an exclude.
				if (entry.Mode == FileSetEntryMode.Include)
				{
					fileSet.Includes.Add(entry.Name);
				}
				else
				{
					fileSet.Excludes.Add(entry.Name);
				}
			}

			fileSet.Scan();

			foreach (string fileName in fileSet.FileNames)
			{
				FileType file = default(FileType);

				// Skips a name that was already added, comparing case-sensitively, and each check
				// scans all files added so far.
				if (resultFiles.Count(inFile => inFile.Path.Equals(fileName)) == 0)
				{
					file = new FileType();
					file.Path = fileName;
					// Runs after Path is set and before the file is added, so an override can use
					// the path.
					this.AddAditionalProperties(file);
					resultFiles.Add(file);
				}
			}

			return resultFiles;
		}

		/// <summary>
		/// Template method pattern used to allow derived types to add their properties to the File instance
		/// </summary>
		/// <param name="file">The generated file</param>
		protected virtual void AddAditionalProperties(FileType file) { }


	}
}
