/*
 * One include or exclude pattern of a file set, read from the name and mode XML attributes.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.Common
{
	using System.Xml.Serialization;
	
	/// <summary>
	/// An entry that can be used in a FileSet
	/// </summary>
	public class FileSetEntry
	{
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("mode")]
		public FileSetEntryMode Mode { get; set; }
	}
}
