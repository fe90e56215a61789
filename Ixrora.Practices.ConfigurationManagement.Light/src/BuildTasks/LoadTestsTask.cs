/*
 * NAnt container task loadtests that runs its do block once per run of every test file in a chosen
 * test mode. It loads the test modes from an XML file, picks the named mode or the single default
 * mode, and gathers the files of that mode's file sets. Before each run it writes the file path,
 * the file's language and the 1-based run number into the NAnt properties whose names the task is
 * given. It then executes the do block.
 */
using System.Linq;

using NAnt.Core;
using NAnt.Core.Attributes;

using Ixrora.Practices.ConfigurationManagement.Light.Tests;


namespace Ixrora.Practices.ConfigurationManagement.Light.BuildTasks
{
    [TaskName("loadtests")]
    public class LoadTestsTask : TaskContainer
    {
        private TaskContainer action;

        [BuildElement("do", Required = true)]
        public TaskContainer Do
        {
            get { return action; }
            set { action = value; }
        }


        private string testModesFilePath;

		[TaskAttribute("testModesFile", Required = true)]
		public string TestModesFilePath
        {
            get { return testModesFilePath; }
            set { testModesFilePath = value; }
        }


        private string testModeName;

		[TaskAttribute("testModeName", Required = true)]
		public string TestModeName
        {
            get { return testModeName; }
            set { testModeName = value; }
        }


        private string filePropertyName;

		[TaskAttribute("filePropertyName", Required = true)]
		public string FilePropertyName
        {
            get { return filePropertyName; }
            set { filePropertyName = value; }
		}


		private string languagePropertyName;

		[TaskAttribute("languagePropertyName", Required = true)]
		public string LanguagePropertyName
		{
			get { return languagePropertyName; }
			set { languagePropertyName = value; }
		}


		private string runNumberPropertyName;

		[TaskAttribute("runNumberPropertyName", Required = true)]
		public string RunNumberPropertyName
		{
			get { return runNumberPropertyName; }
			set { runNumberPropertyName = value; }
		}


        protected override void ExecuteTask()
        {
			// The container's own nested tasks run first, before any test mode is loaded.
			base.ExecuteTask();

			string modesFullPath = System.IO.Path.GetFullPath(this.TestModesFilePath);

			TestModeCollection collection = TestModeCollection.Deserialize(modesFullPath);

			if (collection != null)
			{
				TestMode testMode = null;

				// An empty mode name selects the mode marked as default; two defaults throw, and
				// no default makes First throw as well.
				if (string.IsNullOrEmpty(this.TestModeName))
				{
					var defaultModes = collection.Where(inTM => inTM.IsDefault);
					if(defaultModes.Count() > 1)
						throw new System.InvalidOperationException("There is more than one default test mode!");

					testMode = defaultModes.First();
				}
				else
					testMode = collection[this.TestModeName];

				// A mode with no file sets runs nothing and logs nothing.
				if (testMode.FileSets != null)
				{
					var files = testMode.FileSets.GetFiles();

					if(files != null && files.Count > 0)
					{
						Log(Level.Info, string.Format("The test mode \"{0}\" includes founded {1} files!", this.TestModeName, files.Count));

						foreach (TestFile file in files)
						{
							// Example: a file with NumberOfRuns 3 runs the do block three times,
							// with run numbers 1, 2 and 3.
							for (int i = 0; i < file.NumberOfRuns; i++)
							{
								int runNumber = i + 1;

								Log(Level.Info, string.Format("File: \"{0}\"!", file));
								Log(Level.Info, string.Format("Language: \"{0}\"!", file.Language));
								Log(Level.Info, string.Format("Run #: \"{0}\"!", runNumber));

								// Each property is added on first use and overwritten afterwards,
								// so once the task ends the properties still hold the last file's
								// path, language and run number.
								if (!this.Properties.Contains(this.FilePropertyName))
									this.Properties.Add(this.FilePropertyName, file.Path);
								else
									this.Properties[this.FilePropertyName] = file.Path;

								if(!this.Properties.Contains(this.LanguagePropertyName))
									this.Properties.Add(this.LanguagePropertyName, file.Language.ToString());
								else
									this.Properties[this.LanguagePropertyName] = file.Language.ToString();

								if(!this.Properties.Contains(this.RunNumberPropertyName))
									this.Properties.Add(this.RunNumberPropertyName, runNumber.ToString());
								else
									this.Properties[this.RunNumberPropertyName] = runNumber.ToString();
								

								this.Do.Execute();
							}
						}
					}
					else
						Log(Level.Warning, string.Format("The test mode \"{0}\" includes didn't find any files!", this.TestModeName));
				}
			}
			else
			{
                // A null result is only logged as an error; the task does not throw, so the build
                // carries on.
                Log(Level.Error, string.Format("Could not deserialize the test modes file: \"{0}\"!", this.TestModesFilePath));
			}
        }

    }
}
