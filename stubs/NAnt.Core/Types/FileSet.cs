/*
 * Stand-in for NAnt, which no registry serves: a set of files under a base directory, chosen by
 * include and exclude glob patterns. Microsoft.Extensions.FileSystemGlobbing does the matching.
 */
namespace NAnt.Core.Types
{
	using System.Collections.Specialized;
	using System.IO;
	using Microsoft.Extensions.FileSystemGlobbing;

	public class FileSet
	{
		private readonly StringCollection _includes = new StringCollection();
		private readonly StringCollection _excludes = new StringCollection();
		private StringCollection _fileNames;

		public DirectoryInfo BaseDirectory { get; set; }

		public StringCollection Includes
		{
			get { return _includes; }
		}

		public StringCollection Excludes
		{
			get { return _excludes; }
		}

		/// <summary>
		/// Full paths of the matching files; scans first when Scan was not called yet.
		/// </summary>
		public StringCollection FileNames
		{
			get
			{
				if (_fileNames == null)
					Scan();

				return _fileNames;
			}
		}

		public void Scan()
		{
			Matcher matcher = new Matcher();

			foreach (string include in _includes)
				matcher.AddInclude(include);

			foreach (string exclude in _excludes)
				matcher.AddExclude(exclude);

			_fileNames = new StringCollection();

			foreach (string fileName in matcher.GetResultsInFullPath(BaseDirectory.FullName))
				_fileNames.Add(fileName);
		}
	}
}
