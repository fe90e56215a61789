/*
 * Implements a NAnt task that records one test's outcome in a test run XML file. ExecuteTask makes
 * the path absolute and passes the nested TestResult element to UpdateTestRunFile, which can also
 * be called directly. That method loads the file, or starts an empty collection if the file does
 * not exist. It finds the entry with the same path, language and run number or appends a new one,
 * copies the result fields onto it and writes the whole collection back.
 */
using System;
using System.Linq;
using NAnt.Core;
using System.IO;
using Ixrora.Practices.ConfigurationManagement.Light.Tests;
using NAnt.Contrib.Tasks;
using NAnt.Core.Attributes;
using NAnt.Core.Types;
using Ixrora.Practices.ConfigurationManagement.Light.Common;
using NAnt.Core.Tasks;

namespace Ixrora.Practices.ConfigurationManagement.Light.BuildTasks
{
    /// <summary>
    /// Updates the test run file with test run result information.
    /// </summary>
    [TaskName("updatetestrun")]
    public class UpdateTestRunTask : NAntTask
    {
        [TaskAttribute("testRunFilePath", Required = true)]
        public string FilePath
        {
            get;
            set;
        }

        [BuildElement("TestResult")]
        public TestResultElement TestResult
        {
            get;
            set;
        }
        
        protected override void ExecuteTask()
        {
            FilePath = Path.GetFullPath(FilePath);
            
            UpdateTestRunFile(TestResult, FilePath);
        }

        public static void UpdateTestRunFile(TestResultElement testResult, string filePath)
        {
            TestResultCollection testResults = null;

            if (!File.Exists(filePath))
            {
                testResults = new TestResultCollection();
            }
            else
            {
                testResults = TestResultCollection.Deserialize(filePath);
            }

            // The key is path plus language plus run number, so the same test under a new run
            // number adds an entry. SingleOrDefault throws if two entries already match.
            TestResult existingTestResult = testResults.SingleOrDefault(inTestResult => inTestResult.TestFile.Path.Equals(testResult.Path) && inTestResult.TestFile.Language.Equals(testResult.Language) && inTestResult.TestRunNumber.Equals(testResult.TestRunNumber));

            if (existingTestResult == null)
            {
                existingTestResult = new TestResult();
                // A new TestFile is needed so the Language and Path assignments below have an
                // object to set.
                existingTestResult.TestFile = new TestFile();
                testResults.Add(existingTestResult);
            }

            existingTestResult.State = testResult.Result;
            existingTestResult.LastRun = testResult.LastRun;
            existingTestResult.StartTime = testResult.StartTime;
            existingTestResult.EndTime = testResult.EndTime;
            existingTestResult.TestFile.Language = testResult.Language;
            existingTestResult.TestFile.Path = testResult.Path;
            // Only the file name is kept, so C:\out\run1.xml is stored as run1.xml; an empty
            // ResultsFile leaves any earlier value in place.
            if(!string.IsNullOrEmpty(testResult.ResultsFile))
                existingTestResult.ResultsFile = Path.GetFileName(testResult.ResultsFile);
            existingTestResult.TestRunNumber = testResult.TestRunNumber;
            // Rewrites the entire file, including entries this call did not touch.
            testResults.Serialize(filePath);
        }
    }
}
