/*
 * Defines a NAnt task container tagged with a test language from its language attribute. Apart
 * from that tag, it only runs its nested tasks as any TaskContainer does.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.BuildTasks
{
	using NAnt.Core;
	using NAnt.Core.Attributes;
	using NAnt.Core.Tasks;
	using NAnt.Core.Types;
	using Ixrora.Practices.ConfigurationManagement.Light.FileChangeMarker;
	using Ixrora.Practices.ConfigurationManagement.Light.Tests;

	/// <summary>
	/// Task container that holds the test task for each language. This TaskContainer is used so that the run time of each language is stored in a different task execution
	/// </summary>
	public class TestExecutorTaskContainer : TaskContainer
	{
		[TaskAttribute("language")]
		public TestFileLanguage Language { get; set; }
	}
}
