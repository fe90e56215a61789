namespace Ixrora.Practices.ConfigurationManagement.Light.Common
{
	/// <summary>
	/// A file referenced by a simple fileset
	/// </summary>
	public class SimpleFile : FileSetFile
	{

	}
}
