/*
 * Does NAnt's part for a small sample build and no more: it creates the real task classes, sets
 * their attributes and nested elements as a build file would, gives them one Project and runs them
 * in order. Its own echo task, in the do blocks, prints the properties it is given. The sample
 * folder is the only argument; outputs go to its out folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Fenlalio.Practices.ConfigurationManagement.BuildTasks;
using Ixrora.Practices.ConfigurationManagement.Light.BuildTasks;
using Ixrora.Practices.ConfigurationManagement.Light.Tests;
using NAnt.Contrib.Tasks.Replace;
using NAnt.Core;
using NAnt.Core.Types;

namespace NAntHost
{
    /// <summary>
    /// Runs each task by hand in build-file order; a task that throws ends Main, since neither Run
    /// nor Main catches it.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Every element gets this one Project, so properties that one task sets, such as test.file
        /// or build.number, are read by later tasks; an element without it throws
        /// NullReferenceException when it reads Properties.
        /// </summary>
        private static readonly Project project = new Project();

        /// <summary>
        /// Prints its message and each named property as name=value; an absent property reads as
        /// null and prints as nothing after the equals sign.
        /// </summary>
        private class EchoTask : Task
        {
            public string Message;
            public string[] Names = new string[0];

            protected override void ExecuteTask()
            {
                Console.WriteLine("  [echo] {0} {1}", Message, string.Join(", ", Names.Select(name => name + "=" + Properties[name])));
            }
        }

        /// <summary>
        /// Hands the shared project to the element and returns it unchanged, so creation and
        /// initialiser fit in one expression.
        /// </summary>
        private static T Create<T>(T element) where T : Element
        {
            element.Project = project;
            return element;
        }

        /// <summary>
        /// Wraps one echo task in a container, the shape the do blocks take; Main also executes
        /// such containers directly, which prints no header.
        /// </summary>
        private static TaskContainer Echo(string message, params string[] names)
        {
            TaskContainer container = Create(new TaskContainer());
            container.Tasks.Add(Create(new EchoTask { Message = message, Names = names }));
            return container;
        }

        private static void Run(Task task)
        {
            Console.WriteLine("== {0}", task.GetType().Name);
            task.Execute();
        }

        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("Usage: mono NAntHost.exe <sample folder>");
                return 1;
            }

            string folder = Path.GetFullPath(args[0]);
            Func<string, string> at = relative => Path.Combine(folder, relative);
            // The out folder must exist before the tasks write their files into it;
            // CreateDirectory leaves an existing folder alone.
            Directory.CreateDirectory(at("out"));

            // Check and creation both name out/marker.xml; the check runs first, before this run's
            // marker is written.
            IfBuildMarkerTask ifChanged = Create(new IfBuildMarkerTask { BuildMarkerDescriptionFilePath = at("markers.xml"), BuildMarkerFilePath = at("out/marker.xml") });
            ifChanged.Tasks.Add(Echo("sources changed since the last marker"));
            Run(ifChanged);
            Run(Create(new CreateMarkerTask { BuildMarkerDescriptionFilePath = at("markers.xml"), BuildMarkerOutputFilePath = at("out/marker.xml") }));

            // The three property names given here are the ones the nested echo prints.
            TestExecutorTaskContainer selenium = Create(new TestExecutorTaskContainer { Language = TestFileLanguage.Selenium });
            selenium.Tasks.Add(Create(new LoadTestsTask
            {
                TestModesFilePath = at("testmodes.xml"),
                TestModeName = "",
                FilePropertyName = "test.file",
                LanguagePropertyName = "test.language",
                RunNumberPropertyName = "test.run",
                Do = Echo("run test", "test.file", "test.language", "test.run")
            }));
            Run(selenium);

            // The slashes in this custom format become the current culture's date separator, so
            // under a culture that uses dots the strings contain dots; start and end are the same
            // instant.
            string now = DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss");
            Run(Create(new UpdateTestRunTask { FilePath = at("out/testrun.xml"), TestResult = Create(new TestResultElement { Path = at("tests/login.html"), Language = TestFileLanguage.Selenium, TestRunNumber = 1, Result = TestStateEnum.Failed, StartTimeString = now, EndTimeString = now, ResultsFile = at("out/login-1.xml") }) }));
            // Both updates write the same testrun.xml; this second result carries no start or end
            // time.
            Run(Create(new UpdateTestRunTask { FilePath = at("out/testrun.xml"), TestResult = Create(new TestResultElement { Path = at("tests/search.html"), Language = TestFileLanguage.Selenium, TestRunNumber = 1, Result = TestStateEnum.Succeded }) }));

            // The state list names Failed, which the login result has and the search result does
            // not.
            Run(Create(new ExecuteTestFromLastRunTask
            {
                FilePath = at("out/testrun.xml"),
                FilePropertyName = "test.file",
                LanguagePropertyName = "test.language",
                RunNumberPropertyName = "test.run",
                InStateValue = "Failed, NonExecuted",
                Do = Echo("rerun test", "test.file", "test.language", "test.run")
            }));

            // NextBuildProperty names build.number, the property the echo and the replace task
            // read after this runs.
            UpdateBuildFileTask history = Create(new UpdateBuildFileTask
            {
                FilePath = at("out/builds.xml"),
                SourceVersion = "r17",
                Date = DateTime.Now,
                NextBuildProperty = "build.number",
                Changelog = File.ReadAllText(at("changelog.xml"))
            });
            history.infoElements = new[] { Create(new AdditionalInfo { InfoName = "host", InfoValue = "NAntHost example" }) };
            Run(history);
            Echo("recorded build", "build.number").Execute();

            // Overwriting lets the replacement run on a fresh copy each time while the template
            // stays as it is.
            File.Copy(at("config/app.config.template"), at("out/app.config"), true);
            FileSet configs = new FileSet { BaseDirectory = new DirectoryInfo(at("out")) };
            // A single * does not cross folders, so only .config files directly in out are
            // matched.
            configs.Includes.Add("*.config");
            // The value is read when the task is created, after history ran; an absent
            // build.number gives null.
            Run(Create(new ReplaceTask { Token = "@BUILD@", Value = project.Properties["build.number"], ReplaceFileSet = configs }));
            Console.WriteLine(File.ReadAllText(at("out/app.config")));

            XmlDocument forEachXml = new XmlDocument();
            // For each server node, its name and port attributes bind to server.name and
            // server.port, and the port binding is marked failonempty.
            forEachXml.LoadXml("<xmlForEach><xmlpropertybinding><get xpath=\"@name\" property=\"server.name\" /><get xpath=\"@port\" property=\"server.port\" failonempty=\"true\" /></xmlpropertybinding></xmlForEach>");
            Run(Create(new XmlForEach { XmlFileName = at("servers.xml"), XPathQuery = "/servers/server", XmlNode = forEachXml.DocumentElement, StuffToDo = Echo("deploy to", "server.name", "server.port") }));

            // The parser fills compile.files, which the echo below prints.
            Run(Create(new ProjectFileParser { ProjectFilePath = at("app.proj"), FileListProperty = "compile.files" }));
            Echo("compiled files", "compile.files").Execute();
            return 0;
        }
    }
}
