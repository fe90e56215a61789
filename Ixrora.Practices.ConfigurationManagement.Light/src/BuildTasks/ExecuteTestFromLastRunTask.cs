/*
 * Implements a NAnt task that replays tests recorded in an earlier run's result file. It loads the
 * saved results and keeps those whose state is among the states given through the inState
 * attribute or InState child elements. If no states were given, it keeps all of them. For each
 * kept result it sets three build properties (file path, language and run number) and then runs
 * the nested do block, which reads those properties to learn which test to run. Tests are handled
 * one at a time in the order they appear in the file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using NAnt.Core;
using NAnt.Core.Types;
using NAnt.Core.Attributes;
using NAnt.Contrib.Tasks;
using NAnt.Core.Tasks;
using Ixrora.Practices.ConfigurationManagement.Light.Tests;
using Ixrora.Practices.ConfigurationManagement.Light.Common;

namespace Ixrora.Practices.ConfigurationManagement.Light.BuildTasks
{
    /// <summary>
    /// Retest the test which has not yet run previously.
    /// </summary>
    [TaskName("reruntests")]
    public class ExecuteTestFromLastRunTask : NAntTask
    {
        /// <summary>
        /// Both the inState attribute setter and the InState elements setter add to this list, so
        /// states from both sources are combined, and a repeated state does not change the filter.
        /// </summary>
        private List<TestStateEnum> _testResults = new List<TestStateEnum>();

        [TaskAttribute("testRunFilePath", Required = true)]
        public string FilePath
        {
            get; 
            set; 
        }

        [TaskAttribute("filePropertyName", Required = true)]
        public string FilePropertyName
        {
            get;
            set;
        }

        [TaskAttribute("languagePropertyName", Required = true)]
        public string LanguagePropertyName
        {
            get;
            set;
        }

        [TaskAttribute("runNumberPropertyName", Required = true)]
        public string RunNumberPropertyName
        {
            get;
            set;
        }

        [TaskAttribute("inState", Required = true)]
        public string InStateValue
        {
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    // Splits on semicolons or commas and trims each part, so "A, B" yields A and
                    // B. Enum.Parse is case-sensitive and throws on an unknown name or on an empty
                    // part such as the one in "A,,B".
                    string[] inStateList = value.Split(';', ',');
                    foreach (string inState in inStateList)
                        _testResults.Add((TestStateEnum)Enum.Parse(typeof(TestStateEnum), inState.Trim()));
                }
            }
        }

        public List<TestStateEnum> TestResults
        {
            get
            {
                return _testResults;
            }
        }

        [BuildElementArray("InState")]
        public TestStateEnumElement[] TestResultsElement
        {
            set
            {
                foreach (TestStateEnumElement stateEnumElement in value)                
                    _testResults.Add(stateEnumElement.Value);                
            }
        }

        [BuildElement("do", Required = true)]
        public TaskContainer Do
        {
            get;
            set;
        }
       
        protected override void ExecuteTask()
        {
            // Made absolute against the current directory, so both the existence check and the
            // error message use the full path.
            FilePath = Path.GetFullPath(FilePath);

            if (File.Exists(FilePath))
            {
                TestResultCollection lastTestRun = TestResultCollection.Deserialize(FilePath);
                if (lastTestRun != null)
                {
                    IEnumerable<TestResult> unitTestsToExecute = null;
                    // An empty state list means no filter, so every saved result is rerun.
                    if (TestResults != null && TestResults.Count > 0)
                        unitTestsToExecute = lastTestRun.Where(inTest => TestResults.Contains(inTest.State));
                    else
                        unitTestsToExecute = lastTestRun;

                    foreach (TestResult testResult in unitTestsToExecute)
                    {
                        int testRunNumber = testResult.TestRunNumber;

                        Log(Level.Info, string.Format("File \"{0}\"!", testResult.TestFile.Path));
                        Log(Level.Info, string.Format("Language \"{0}\"!", testResult.TestFile.Language));

                        // Each property is added on first use and overwritten afterwards, so after
                        // the loop they hold the last test's values.
                        if (!Properties.Contains(FilePropertyName))
                            Properties.Add(FilePropertyName, testResult.TestFile.Path);
                        else
                            Properties[FilePropertyName] = testResult.TestFile.Path;

                        if (!Properties.Contains(LanguagePropertyName))
                            Properties.Add(LanguagePropertyName, testResult.TestFile.Language.ToString());
                        else
                            Properties[LanguagePropertyName] = testResult.TestFile.Language.ToString();

                        if (!Properties.Contains(RunNumberPropertyName))
                            Properties.Add(RunNumberPropertyName, testRunNumber.ToString());
                        else
                            Properties[RunNumberPropertyName] = testRunNumber.ToString();

                        // Runs the nested tasks once per selected test; an exception thrown from
                        // them ends the loop.
                        Do.Execute();                                
                    }
                }
            }
            else
            {
                // A missing file fails the build, while a file that deserializes to null is passed
                // over without running anything.
                throw new BuildException(string.Format("File \"{0}\" was not found!", FilePath));
            }
        }
    }
}
