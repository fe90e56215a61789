/*
 * loadtests, reruntests, updatetestrun and the test executor container.
 */
using System;
using System.IO;
using System.Linq;
using Ixrora.Practices.ConfigurationManagement.Light.BuildTasks;
using Ixrora.Practices.ConfigurationManagement.Light.Tests;
using NAnt.Core;
using Xunit;

namespace Ixrora.Practices.Tests.NAntTasks
{
    /// <summary>
    /// Drives the test-run tasks end to end. A modes file selects test files and runs a do block
    /// once per run of each file. A results file is created and then updated entry by entry, and a
    /// rerun task replays the stored results filtered by state. Tasks get their Project from
    /// Host.Task and report through do blocks whose recorded property values land in Host.Runs.
    /// Results written by UpdateTestRunTask are read back with TestResultCollection.Deserialize,
    /// and the last test only checks that the executor container runs its nested tasks in order.
    /// </summary>
    public class TestRunTests
    {
        private const string Modes =
            "<TestModes>"
            + "<TestMode name=\"smoke\" isDefault=\"true\"><FileSets><TestFileSet baseDir=\"web\" language=\"Selenium\" numberOfRuns=\"2\"><Entries>"
            + "<TestFileSetEntry name=\"*.html\" mode=\"Include\" /></Entries></TestFileSet></FileSets></TestMode>"
            + "<TestMode name=\"service\"><FileSets><TestFileSet baseDir=\"svc\" language=\"SITEService\" numberOfRuns=\"0\"><Entries>"
            + "<TestFileSetEntry name=\"**/*.xml\" mode=\"Include\" /></Entries></TestFileSet></FileSets></TestMode>"
            + "</TestModes>";

        /// <summary>
        /// Each LoadTestsTask here publishes the file, language and run number under test.*
        /// properties, which the do block records in that order.
        /// </summary>
        private static LoadTestsTask LoadTests(Host host, string modesFile, string modeName)
        {
            return host.Task(new LoadTestsTask
            {
                TestModesFilePath = modesFile,
                TestModeName = modeName,
                FilePropertyName = "test.file",
                LanguagePropertyName = "test.language",
                RunNumberPropertyName = "test.run",
                Do = host.Do("test.file", "test.language", "test.run")
            });
        }

        [Fact]
        public void LoadTests_RunsDoForEachRunOfEachFileOfTheMode()
        {
            using (Host host = new Host())
            {
                string one = host.Write("web/one.html", "");
                string two = host.Write("web/two.html", "");
                string svc = host.Write("svc/deep/s.xml", "");
                string modes = host.Write("modes.xml", Modes);

                LoadTests(host, modes, "").Execute();
                // An empty mode name selects the default smoke mode, and each html file runs with
                // run numbers 1 and 2; the runs are sorted so the check does not depend on file
                // order.
                Assert.Equal(new[] { one + "|Selenium|1", one + "|Selenium|2", two + "|Selenium|1", two + "|Selenium|2" }, host.Runs.OrderBy(r => r));

                host.Runs.Clear();
                LoadTests(host, modes, "service").Execute();
                // A numberOfRuns of 0 still yields one run numbered 1, and the recursive pattern
                // finds the file in a subfolder.
                Assert.Equal(new[] { svc + "|SITEService|1" }, host.Runs);
            }
        }

        [Fact]
        public void LoadTests_RefusesTwoDefaultsAndAnUnknownMode()
        {
            using (Host host = new Host())
            {
                string twoDefaults = host.Write("defaults.xml", Modes.Replace("name=\"service\"", "name=\"service\" isDefault=\"true\""));
                // Marking service as a default too makes a null mode name ambiguous, which throws
                // InvalidOperationException.
                Assert.Throws<InvalidOperationException>(() => LoadTests(host, twoDefaults, null).Execute());

                string modes = host.Write("modes.xml", Modes);
                // An unknown mode name throws ArgumentException, and neither failure runs the do
                // block.
                Assert.Throws<ArgumentException>(() => LoadTests(host, modes, "nightly").Execute());
                Assert.Empty(host.Runs);
            }
        }

        /// <summary>
        /// Writes one result through UpdateTestRunTask, executed directly without a Project; the
        /// times and results path default to null.
        /// </summary>
        private static void Record(string file, string path, TestStateEnum state, int run, string start = null, string end = null, string results = null)
        {
            TestResultElement result = new TestResultElement
            {
                Path = path,
                Language = TestFileLanguage.Selenium,
                TestRunNumber = run,
                Result = state,
                StartTimeString = start,
                EndTimeString = end,
                ResultsFile = results
            };
            // The first call creates the results file, and later calls update the same file.
            new UpdateTestRunTask { FilePath = file, TestResult = result }.Execute();
        }

        [Fact]
        public void UpdateTestRun_CreatesUpdatesAndAddsEntries()
        {
            using (Host host = new Host())
            {
                string file = Path.Combine(host.Folder, "run.xml");
                // First report for a.html run 1: executing, with a start time and a results path.
                Record(file, "a.html", TestStateEnum.Executing, 1, "01/15/2024 10:00:00", null, "/out/first.xml");
                // Timestamps are month first even where the culture puts the day first.
                CommonLight.CultureAndStringTests.InCulture("pt-BR", () => Record(file, "a.html", TestStateEnum.Failed, 1, "01/15/2024 10:00:00", "01/15/2024 10:00:02", null));
                // The same path under a different run number adds a second entry instead of
                // updating the first.
                Record(file, "a.html", TestStateEnum.Succeded, 2, null, null, "/out/second.xml");

                TestResult[] results = TestResultCollection.Deserialize(file).ToArray();
                // Three calls give two entries: the second call matched the path and run number of
                // the first and updated it in place.
                Assert.Equal(2, results.Length);
                Assert.Equal(TestStateEnum.Failed, results[0].State);
                // RunTime is end minus start in milliseconds: 10:00:02 minus 10:00:00 gives 2000.
                Assert.Equal(2000, results[0].RunTime);
                // The results path from the first call is kept when the update passes null, and
                // only its file name is stored.
                Assert.Equal("first.xml", results[0].ResultsFile);
                Assert.Equal(new DateTime(2024, 1, 15, 10, 0, 2), results[0].EndTime);
                Assert.Equal(2, results[1].TestRunNumber);
                Assert.Equal("second.xml", results[1].ResultsFile);
                // With no start or end time, RunTime stays null.
                Assert.Null(results[1].RunTime);
                Assert.Equal(TestFileLanguage.Selenium, results[1].TestFile.Language);
                // The written file opens with an xml-stylesheet instruction once leading
                // whitespace is ignored.
                Assert.StartsWith("<?xml-stylesheet", File.ReadAllText(file).TrimStart());
            }
        }

        /// <summary>
        /// The rerun task publishes the same test.* properties as LoadTests, so its runs are
        /// recorded in the same file|language|run form.
        /// </summary>
        private static ExecuteTestFromLastRunTask Rerun(Host host, string file)
        {
            return host.Task(new ExecuteTestFromLastRunTask
            {
                FilePath = file,
                FilePropertyName = "test.file",
                LanguagePropertyName = "test.language",
                RunNumberPropertyName = "test.run",
                Do = host.Do("test.file", "test.language", "test.run")
            });
        }

        [Fact]
        public void RerunTests_RerunsTheResultsInTheGivenStates()
        {
            using (Host host = new Host())
            {
                string file = Path.Combine(host.Folder, "run.xml");
                // Four results, one per state, with the pending one on run 2 to show that the
                // stored run number is replayed.
                Record(file, "failed.html", TestStateEnum.Failed, 1);
                Record(file, "passed.html", TestStateEnum.Succeded, 1);
                Record(file, "pending.html", TestStateEnum.NonExecuted, 2);
                Record(file, "running.html", TestStateEnum.Executing, 1);

                ExecuteTestFromLastRunTask task = Rerun(host, file);
                // States come from both the comma-separated InStateValue, where spaces are
                // allowed, and the nested element list; together they select Failed, NonExecuted
                // and Executing.
                task.InStateValue = "Failed, NonExecuted";
                task.TestResultsElement = new[] { new TestStateEnumElement { Value = TestStateEnum.Executing } };
                task.Execute();
                // Only the passed result is skipped, and the runs follow the entry order of the
                // results file.
                Assert.Equal(new[] { "failed.html|Selenium|1", "pending.html|Selenium|2", "running.html|Selenium|1" }, host.Runs);

                host.Runs.Clear();
                Rerun(host, file).Execute();
                // With no states given at all, every result is rerun.
                Assert.Equal(4, host.Runs.Count);

                // A results file that does not exist surfaces as a BuildException.
                Assert.Throws<BuildException>(() => Rerun(host, Path.Combine(host.Folder, "none.xml")).Execute());
                // An empty item between commas is rejected by the setter itself, before Execute is
                // called.
                Assert.Throws<ArgumentException>(() => Rerun(host, file).InStateValue = "Failed,,Succeded");
            }
        }

        [Fact]
        public void TestExecutorTaskContainer_RunsItsNestedTasks()
        {
            using (Host host = new Host())
            {
                // The property is set by the test, not by the container, so this test only shows
                // that the nested tasks run.
                host.Project.Properties["lang"] = "Selenium";
                TestExecutorTaskContainer container = host.Task(new TestExecutorTaskContainer { Language = TestFileLanguage.Selenium });
                container.Tasks.Add(host.Do("lang"));
                container.Tasks.Add(host.Do("lang"));

                container.Execute();

                // Both nested do blocks ran once each, in the order they were added.
                Assert.Equal(new[] { "Selenium", "Selenium" }, host.Runs);
            }
        }
    }
}
