/*
 * Wraps the file entries of one change-marker file set and offers them as a dictionary keyed by
 * file path, built from Files on first access and kept from then on.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.FileChangeMarker
{
	using System;
	using System.Linq;
	using System.Collections.Generic;
	using System.Security;
	using System.Xml.Serialization;
	using NAnt.Core;
	using NAnt.Core.Attributes;
	using NAnt.Core.Tasks;
	using NAnt.Core.Types;
	using Ixrora.Practices.ConfigurationManagement.Light.Common;

	/// <summary>
	/// Creates a file set that uses the filesize and checksum to discard changes like line endings of the files included in the fileset
	/// </summary>
	public class FileChangeMarkerFileSetInfo
	{
		[NonSerialized]
		private Dictionary<string, FileChangeMarkerFileInfo> _filesDictionary = null;

		public FileChangeMarkerFileInfoCollection Files { get; set; }

		[XmlIgnore]
		public Dictionary<string, FileChangeMarkerFileInfo> FilesDictionary
		{
			get
			{
				if (_filesDictionary == null)
				{
					// Throws if two entries share a FilePath, and because the cache is kept, files
					// added to or replaced in Files afterwards are not reflected.
					_filesDictionary = Files.ToDictionary(inFile => inFile.FilePath);
				}

				return _filesDictionary;
			}
		}
	}
}
