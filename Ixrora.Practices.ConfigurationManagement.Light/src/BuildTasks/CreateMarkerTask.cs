/*
 * Implements the createBuildMarker task: it reads a description of change-marker file sets, builds
 * marker information for the files they cover and writes it to the output path. The work runs only
 * when UseBuildMarkers is absent or true.
 */
namespace Ixrora.Practices.ConfigurationManagement.Light.BuildTasks
{
	using System;
	using System.IO;
	using System.Xml.Serialization;
	using NAnt.Core;
	using NAnt.Core.Attributes;
	using NAnt.Core.Tasks;
	using Ixrora.Practices.ConfigurationManagement.Light.FileChangeMarker;

	/// <summary>
	/// Task to create a file set that uses the filesize and checksum to discard changes like line endings of the files included in the fileset
	/// </summary>
	[TaskName("createBuildMarker")]
	public class CreateMarkerTask : NAntTask
	{
		[TaskAttribute("buildMarkerDescription", Required = true)]
		public string BuildMarkerDescriptionFilePath { get; set; }

		[TaskAttribute("buildMarkerOutput", Required = true)]
		public string BuildMarkerOutputFilePath { get; set; }

		protected override void ExecuteTask()
		{
			// A missing property counts as enabled, while a value that Convert.ToBoolean cannot
			// read, such as yes, makes the task fail.
			if (!this.Properties.Contains("UseBuildMarkers") || Convert.ToBoolean(this.Properties["UseBuildMarkers"]))
			{
				// Relative paths resolve against the process's current directory. Both paths are
				// rewritten in place, so the log below shows the full output path.
				this.BuildMarkerDescriptionFilePath = Path.GetFullPath(this.BuildMarkerDescriptionFilePath);
				this.BuildMarkerOutputFilePath = Path.GetFullPath(this.BuildMarkerOutputFilePath);

				this.Log(Level.Info, string.Format("Creating marker on \"{0}\"...", this.BuildMarkerOutputFilePath));

				FileChangeMarkerFileSetCollection buildMarkerFileSets = FileChangeMarkerFileSetCollection.Deserialize(this.BuildMarkerDescriptionFilePath);
				FileChangeMarkerFileSetInfoCollection info = buildMarkerFileSets.CreateInfo();
				info.Serialize(this.BuildMarkerOutputFilePath);

				this.Log(Level.Info, "Marker created!");
			}
			else
				this.Log(Level.Info, "BuildMarkers are not enabled.");
		}
	}
}
