/*
 * Stand-in for NAnt, which no registry serves: the task class that three of the project's tasks
 * derive from.
 */
namespace NAnt.Core.Tasks
{
	public abstract class NAntTask : Task
	{
	}
}
