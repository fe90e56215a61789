namespace Ixrora.Practices.ConfigurationManagement.Light.BuildProcess
{
	/// <summary>
	/// A machine that runs builds
	/// </summary>
	public class BuildAgent
	{
		/// <summary>
		/// Name of the build agent, used to identify it
		/// </summary>
		public string Name { get; set; }
	}
}
