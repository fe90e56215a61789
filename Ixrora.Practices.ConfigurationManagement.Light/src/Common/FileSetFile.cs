/*
 * Base type for a file found by a file set: its path is serialized as an XML attribute and
 * returned by ToString.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.Common
{
	using System.Xml.Serialization;

	/// <summary>
	/// A file referenced by a FileSetBase
	/// </summary>
	public class FileSetFile
	{
		[XmlAttribute("path")]
		public string Path { get; set; }

		public override string ToString()
		{
			return this.Path;
		}
	}
}
