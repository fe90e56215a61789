/*
 * NAnt container task ifBuildMarker that runs its nested tasks only when the files described by a
 * marker description have changed since the stored build marker was written. It reads the set
 * definitions from the description file and the stored snapshot from the marker file, then asks
 * the definitions whether the current files differ from the snapshot. The outcome is cached per
 * description file for the rest of the process. Later ifBuildMarker tasks that name the same
 * description reuse the first answer, even if they name a different marker file.
 */
using System;
using System.Collections.Generic;
using System.IO;

using NAnt.Core;
using NAnt.Core.Attributes;

using Ixrora.Practices.ConfigurationManagement.Light.Common;
using Ixrora.Practices.ConfigurationManagement.Light.FileChangeMarker;


namespace Ixrora.Practices.ConfigurationManagement.Light.BuildTasks
{
	[TaskName("ifBuildMarker")]
	public class IfBuildMarkerTask : TaskContainer
	{
		private bool debug = false;

		[TaskAttribute("debug", Required = false)]
		public bool Debug
		{
			get { return debug; }
			set { debug = value; }
		}


		private string buildMarkerDescriptionFilePath;

		[TaskAttribute("buildMarkerDescription", Required = true)]
		public string BuildMarkerDescriptionFilePath
		{
			get { return buildMarkerDescriptionFilePath; }
			set { buildMarkerDescriptionFilePath = value; }
		}

        /// <summary>
        /// Static, so it is shared by all task instances in the process; keys are lowercased full
        /// paths of description files.
        /// </summary>
        private static Dictionary<string, bool> _cachedMarkers = new Dictionary<string, bool>();

		private string buildMarkerFilePath;

		[TaskAttribute("buildMarker", Required = true)]
		public string BuildMarkerFilePath
		{
			get { return buildMarkerFilePath; }
			set { buildMarkerFilePath = value; }
		}


		protected override void ExecuteTask()
		{
			bool hasChanges = true;

            // Markers are on unless a UseBuildMarkers property exists and converts to false; when
            // they are off, hasChanges stays true and the nested tasks always run.
            if (!this.Properties.Contains("UseBuildMarkers") || Convert.ToBoolean(this.Properties["UseBuildMarkers"]))
            {

                // Normalizing to a lowercased full path lets differently written paths to the same
                // description share one cache entry.
                this.buildMarkerDescriptionFilePath = Path.GetFullPath(this.BuildMarkerDescriptionFilePath).ToLower();

                if (!_cachedMarkers.ContainsKey(this.buildMarkerDescriptionFilePath))
                {

                    this.buildMarkerFilePath = Path.GetFullPath(this.BuildMarkerFilePath);

                    // With no marker file there is nothing to compare, so hasChanges keeps its
                    // initial true and the nested tasks run.
                    if (File.Exists(this.BuildMarkerFilePath))
                    {
                        hasChanges = false;

                        FileChangeMarkerFileSetCollection collection = FileChangeMarkerFileSetCollection.Deserialize(this.buildMarkerDescriptionFilePath);
                        collection.Debug = this.Debug;

                        FileChangeMarkerFileSetInfoCollection infos = FileChangeMarkerFileSetInfoCollection.Deserialize(this.buildMarkerFilePath);

                        Log(Level.Info, string.Format("Analysing BuildMarker \"{0}\"...", this.buildMarkerDescriptionFilePath));
                        if (collection.HasChanges(infos))
                        {
                            Log(Level.Info, string.Format("BuildMarker \"{0}\" has changes!", this.buildMarkerFilePath));
                            hasChanges = true;
                        }
                    }
                    else
                    {
                        Log(Level.Info, string.Format("BuildMarker \"{0}\" does not exist!", this.buildMarkerFilePath));
                    }

                    // Stored whether or not the marker existed, so a missing marker also makes
                    // every later lookup for this description report changes.
                    _cachedMarkers.Add(this.buildMarkerDescriptionFilePath, hasChanges);
                }
                else
                {
                    hasChanges = _cachedMarkers[this.buildMarkerDescriptionFilePath];
                    Log(Level.Info, "Using cached analysis. Has changes: {0}", hasChanges);
                }
            }
            else
                Log(Level.Info, "BuildMarkers are not enabled.");

			if (hasChanges)
			{
				base.ExecuteTask();
			}
			else
			{
				Log(Level.Info, string.Format("BuildMarker \"{0}\" does not have changes!", this.buildMarkerFilePath));
			}
		}
	}
}
