namespace Ixrora.Practices.ConfigurationManagement.Light.Common
{
	/// <summary>
	/// FileSet that uses SimpleFiles and is configured by an xml "include" and "exclude" elements and a "baseDir" attribute
	/// </summary>
	public class SimpleFileSet : FileSet<SimpleFile, SimpleFileSetEntry, SimpleFileSetEntryCollection>
	{
	}
}
