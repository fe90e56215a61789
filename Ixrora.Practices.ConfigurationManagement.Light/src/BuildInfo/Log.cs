/*
 * Maps a root log element whose repeated logentry children fill the entries array.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.BuildInfo
{
	using System.Xml.Serialization;


	#region Base hierarchy
	[XmlRoot("log")]
	public class Log
	{
		[XmlElement("logentry")]
		public LogEntry[] entries { get; set; }
	}
	#endregion

}
