namespace Ixrora.Practices.ConfigurationManagement.Light.FileChangeMarker
{
	using Ixrora.Practices.ConfigurationManagement.Light.Common;
	using NAnt.Core.Attributes;
	using System.Xml.Serialization;
	using System.Security.Cryptography;

	/// <summary>
	/// relative path to file + checksum
	/// </summary>
	public class FileChangeMarkerFile : SimpleFile
	{
		/// <summary>
		/// The mode of the file
		/// </summary>
		public FileChangeMarkerFileSetMode Mode { get; set; }
	}
}
