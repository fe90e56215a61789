namespace Ixrora.Practices.ConfigurationManagement.Light.Common
{
	/// <summary>
	/// Collection of SimpleFileSetEntry
	/// </summary>
	public class SimpleFileSetEntryCollection : FileSetEntryCollection<SimpleFileSetEntry>
	{
	}
}
