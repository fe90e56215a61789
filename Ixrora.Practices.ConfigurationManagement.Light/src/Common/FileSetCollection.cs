/*
 * Groups file sets of one kind and merges the files they find into one list.
 * ResolveRelativeFilePaths should run before GetFiles when base directories are relative, since
 * each set scans from its own BaseDir.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.Common
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml.Serialization;

	/// <summary>
	/// Holds a collection os filesets
	/// </summary>
	/// <typeparam name="FileSetType">The fileset type</typeparam>
	/// <typeparam name="FileSetEntryType">Fileset entry type</typeparam>
	/// <typeparam name="FileSetEntryCollectionType">The fileset entry collection</typeparam>
	/// <typeparam name="FileType">The file type</typeparam>
	public class FileSetCollection<FileSetType, FileSetEntryType, FileSetEntryCollectionType, FileType> : List<FileSetType>
		where FileSetType : FileSet<FileType, FileSetEntryType, FileSetEntryCollectionType>
		where FileSetEntryType : FileSetEntry
		where FileSetEntryCollectionType : FileSetEntryCollection<FileSetEntryType>
		where FileType : FileSetFile, new()
	{
		internal void ResolveRelativeFilePaths(string basePath)
		{
			foreach (FileSetType fileSet in this)
			{
				// Rewrites each BaseDir in place. A second call is harmless because the now
				// absolute BaseDir makes Path.Combine ignore basePath.
				fileSet.ResolveRelativeFilePath(basePath);
			}
		}

		/// <summary>
		/// Returns the collection of Files contained in this collection of filesets
		/// </summary>
		/// <returns></returns>
		public IList<FileType> GetFiles()
		{
			IList<FileType> resultFiles = new List<FileType>();

			foreach (FileSetType set in this)
			{
				IList<FileType> resultsOfFileSet = set.GetFiles();
				foreach (FileType file in resultsOfFileSet)
				{
					// Keeps the first file seen for each path, in set order. Paths compare
					// case-sensitively, and each check scans the whole result list.
					if (resultFiles.Count(inFile => inFile.Path.Equals(file.Path)) == 0) resultFiles.Add(file);
				}
			}

			return resultFiles;
		}
	}
}
