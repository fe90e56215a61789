/*
 * A marker file set whose mode flags are copied onto every file it produces and can be checked
 * against a requested mode.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.FileChangeMarker
{
	using System.Security.Cryptography;
	using System.Xml.Serialization;
	using Ixrora.Practices.ConfigurationManagement.Light.Common;
	using NAnt.Core.Attributes;
	using NAnt.Core.Types;

	/// <summary>
	/// A FileSet that is used to create dependencies based on filesize and checksum
	/// </summary>
	public class FileChangeMarkerFileSet : FileSet<FileChangeMarkerFile, SimpleFileSetEntry, SimpleFileSetEntryCollection>
	{
		/// <summary>
		/// Gets or sets the mode in which this FileChangeMarkerFileSet will be executed in the build file
		/// </summary>
		[XmlAttribute] 
		public FileChangeMarkerFileSetMode Mode { get; set; }

		/// <summary>
		/// Sets the Mode for the file
		/// </summary>
		/// <param name="file"></param>
		protected override void AddAditionalProperties(FileChangeMarkerFile file)
		{
			base.AddAditionalProperties(file);
			file.Mode = this.Mode;
		}

		/// <summary>
		/// Determines if a mode is on or off for this file
		/// </summary>
		public bool HasMode(FileChangeMarkerFileSetMode mode)
		{
			bool isInMode = mode == FileChangeMarkerFileSetMode.All;
			if (!isInMode)
			{
				// True when this set holds every flag of mode. With flag values 1 and 2, a set
				// holding 3 asked about 1 or 2 gives true, and a set holding 1 asked about 2
				// gives false. A set with no flags matches any query.
				isInMode = (this.Mode == FileChangeMarkerFileSetMode.All || (this.Mode & mode) == mode);
			}
			return isInMode;
		}


	}
}
