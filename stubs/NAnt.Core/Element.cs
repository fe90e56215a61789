/*
 * Stand-in for NAnt, which no registry serves: the element and task bases that the host creates,
 * gives the Project and runs, the container that runs the tasks nested in it, the log levels and
 * the build failure.
 */
namespace NAnt.Core
{
	using System;
	using System.Collections.Generic;
	using System.Xml;

	public enum Level
	{
		Verbose,
		Info,
		Warning,
		Error
	}

	public class BuildException : Exception
	{
		public BuildException(string message) : base(message)
		{
		}

		public BuildException(string message, Exception innerException) : base(message, innerException)
		{
		}
	}

	public class Element
	{
		public Project Project { get; set; }

		public PropertyDictionary Properties
		{
			get { return this.Project.Properties; }
		}

		/// <summary>
		/// The element's own XML as the host read it.
		/// </summary>
		public XmlNode XmlNode { get; set; }

		public void Log(Level messageLevel, string message)
		{
			Console.WriteLine("[{0}] {1}", messageLevel, message);
		}

		public void Log(Level messageLevel, string message, params object[] args)
		{
			Log(messageLevel, string.Format(message, args));
		}
	}

	public abstract class Task : Element
	{
		public void Execute()
		{
			ExecuteTask();
		}

		protected abstract void ExecuteTask();

		protected virtual void InitializeTask(XmlNode taskNode)
		{
		}
	}

	public class TaskContainer : Task
	{
		private readonly List<Task> _tasks = new List<Task>();

		/// <summary>
		/// The tasks that the host nested in this container, in build file order.
		/// </summary>
		public List<Task> Tasks
		{
			get { return _tasks; }
		}

		protected override void ExecuteTask()
		{
			foreach (Task task in _tasks)
			{
				task.Execute();
			}
		}
	}
}
