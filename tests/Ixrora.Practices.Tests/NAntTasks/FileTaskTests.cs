/*
 * UpdateBuildFile, xmlForEach, projectFileParser and replace.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using Fenlalio.Practices.ConfigurationManagement.BuildTasks;
using Ixrora.Practices.ConfigurationManagement.Light.BuildInfo;
using Ixrora.Practices.ConfigurationManagement.Light.BuildTasks;
using NAnt.Contrib.Tasks.Replace;
using NAnt.Core;
using Xunit;

namespace Ixrora.Practices.Tests.NAntTasks
{
    /// <summary>
    /// Exercises four NAnt build tasks against real files in a Host temp folder: the build-history
    /// updater, the per-node xmlForEach loop, the project compile-list parser and the token
    /// replacer. Each task is attached to the host's Project through Host.Task before Execute, so
    /// any property a task sets can be read back from Project.Properties. Do blocks built by
    /// Host.Do append the property values they see to Host.Runs. Output is checked by reading the
    /// written files back, through BuildFileHelper for the build history and as raw bytes for
    /// encodings.
    /// </summary>
    public class FileTaskTests
    {
        /// <summary>
        /// Single-entry changelog given only to the first recorded build; its revision and message
        /// are read back from that build's log.
        /// </summary>
        private const string Changelog = "<log><logentry revision=\"42\"><author>ana</author><date>2024-01-15</date><msg>fix</msg></logentry></log>";

        [Fact]
        public void UpdateBuildFile_RecordsEachBuildAndSetsTheNumberJustRecorded()
        {
            using (Host host = new Host())
            {
                string file = Path.Combine(host.Folder, "builds.xml");
                // Two executions write to the same file, and after run i the property holds i, so
                // the number set is the zero-based index of the build just written, not the next
                // one.
                for (int i = 0; i < 2; i++)
                {
                    UpdateBuildFileTask task = host.Task(new UpdateBuildFileTask
                    {
                        FilePath = file,
                        SourceVersion = "r" + (41 + i),
                        Date = new DateTime(2024, 1, 15 + i, 9, 5, 0),
                        NextBuildProperty = "nextBuild",
                        Changelog = i == 0 ? Changelog : null
                    });
                    // Per-build extra info; it comes back as the first AdditionalInfo entry of the
                    // first build.
                    task.infoElements = new[] { new Ixrora.Practices.ConfigurationManagement.Light.BuildTasks.AdditionalInfo { InfoName = "agent", InfoValue = "linux" } };
                    task.Execute();
                    Assert.Equal(i.ToString(), host.Project.Properties["nextBuild"]);
                }

                BuildFileHelper history = new BuildFileHelper(file);
                Assert.Equal(2, history.BuildsCount);
                // NextBuildNumber equals the number of builds recorded so far, so two builds give
                // 2.
                Assert.Equal(2, history.NextBuildNumber);
                Build first = history.GetBuildInfo(0);
                Assert.Equal("r41", first.SourceVersion);
                // The DateTime is stored as day-first text with seconds and a trailing space.
                Assert.Equal("15/01/2024 09:05:00 ", first.Date);
                Assert.Equal("linux", first.AdditionalInfo[0].InfoValue);
                Assert.Equal("fix", first.Log.entries[0].Message);
                Assert.Equal("42", first.Log.entries[0].Revision);
                // The second build got no changelog, so its Log is null rather than empty.
                Assert.Null(history.GetBuildInfo(1).Log);
                // An index past the recorded builds throws a plain Exception; Assert.Throws
                // matches that exact type.
                Assert.Throws<Exception>(() => history.GetBuildInfo(7));

                // Additional info is optional.
                new BuildFileHelper(file, "r43", "17/01/2024").UpdateFile();
                // The constructor taking path, source version and date, followed by UpdateFile,
                // appends a third build without going through the task.
                Assert.Equal(3, new BuildFileHelper(file).BuildsCount);
            }
        }

        [Fact]
        public void UpdateBuildFile_WrapsAFailureInABuildException()
        {
            using (Host host = new Host())
            {
                // Only the path and source version are given; the failure inside Execute is
                // rethrown as a BuildException that keeps its cause in InnerException.
                UpdateBuildFileTask task = host.Task(new UpdateBuildFileTask { FilePath = Path.Combine(host.Folder, "builds.xml"), SourceVersion = "r1" });
                BuildException error = Assert.Throws<BuildException>(() => task.Execute());
                Assert.NotNull(error.InnerException);
            }
        }

        /// <summary>
        /// Builds an xmlForEach over every /servers/server node; the get bindings reach the task
        /// only as the raw element in XmlNode, and the do block records name and port.
        /// </summary>
        private static XmlForEach ForEach(Host host, string file, string bindings)
        {
            XmlDocument taskXml = new XmlDocument();
            taskXml.LoadXml("<xmlForEach><xmlpropertybinding>" + bindings + "</xmlpropertybinding></xmlForEach>");
            return host.Task(new XmlForEach { XmlFileName = file, XPathQuery = "/servers/server", XmlNode = taskXml.DocumentElement, StuffToDo = host.Do("name", "port") });
        }

        [Fact]
        public void XmlForEach_RunsDoOncePerNodeWithItsBoundProperties()
        {
            using (Host host = new Host())
            {
                string file = host.Write("servers.xml", "<servers><server name=\"web\"><port>80</port></server><server name=\"db\" /></servers>");

                ForEach(host, file, "<get xpath=\"@name\" property=\"name\" /><get xpath=\"port/text()\" property=\"port\" />").Execute();
                // The db server has no port, yet its run records 80: a binding that finds nothing
                // leaves the value from the previous node in place.
                Assert.Equal(new[] { "web|80", "db|80" }, host.Runs);

                host.Runs.Clear();
                XmlForEach strict = ForEach(host, file, "<get xpath=\"@name\" property=\"name\" /><get xpath=\"port/text()\" property=\"port\" failonempty=\"true\" />");
                // With failonempty the missing port throws on the second node, after the first
                // node's do block already ran, so exactly one run is kept.
                Assert.Throws<BuildException>(() => strict.Execute());
                Assert.Equal(new[] { "web|80" }, host.Runs);
            }
        }

        [Fact]
        public void ProjectFileParser_SetsThePropertyToTheCompiledFiles()
        {
            using (Host host = new Host())
            {
                string project = host.Write("app.proj", "<Project>\n  <ItemType>\n    <Compile Include=\"a.cs\" />\n    <Compile Include=\"sub\\b.cs\" />\n  </ItemType>\n  <Other />\n</Project>");

                host.Task(new ProjectFileParser { ProjectFilePath = project, FileListProperty = "files" }).Execute();
                // The Include values of the Compile items are joined with semicolons in document
                // order, backslashes kept as written; the other elements add nothing.
                Assert.Equal("a.cs;sub\\b.cs", host.Project.Properties["files"]);

                ProjectFileParser missing = host.Task(new ProjectFileParser { ProjectFilePath = Path.Combine(host.Folder, "none.proj"), FileListProperty = "files" });
                // A project file that does not exist surfaces as a BuildException.
                Assert.Throws<BuildException>(() => missing.Execute());
            }
        }

        [Fact]
        public void Replace_ReplacesTheTokenInEachFileKeepingItsEncoding()
        {
            using (Host host = new Host())
            {
                string utf8 = host.Write("cfg/app.config", "Name and Name, not name");
                string utf16 = Path.Combine(host.Folder, "cfg/wide.txt");
                File.WriteAllText(utf16, "Hello Name ção", Encoding.Unicode);
                string other = host.Write("other.txt", "Name");

                // The fileset is rooted at cfg and includes everything below it, so other.txt in
                // the parent folder must stay untouched.
                ReplaceTask task = host.Task(new ReplaceTask { Token = "Name", Value = "MyName", ReplaceFileSet = new NAnt.Core.Types.FileSet { BaseDirectory = new DirectoryInfo(Path.Combine(host.Folder, "cfg")) } });
                task.ReplaceFileSet.Includes.Add("**/*");
                task.Execute();

                // Matching is case-sensitive: both capitalised tokens are replaced and the
                // lowercase one is kept.
                Assert.Equal("MyName and MyName, not name", File.ReadAllText(utf8));
                // The first byte is the text itself, so no byte order mark was added to a UTF-8
                // file written without one.
                Assert.Equal((byte)'M', File.ReadAllBytes(utf8)[0]);
                // The UTF-16 file keeps its little-endian byte order mark, and its non-ASCII
                // characters survive the rewrite.
                Assert.Equal(new byte[] { 0xFF, 0xFE }, new[] { File.ReadAllBytes(utf16)[0], File.ReadAllBytes(utf16)[1] });
                Assert.Equal("Hello MyName ção", File.ReadAllText(utf16));
                Assert.Equal("Name", File.ReadAllText(other));

                // No Value is set, so each occurrence of the token is removed, turning MyName back
                // into Name.
                ReplaceTask delete = host.Task(new ReplaceTask { Token = "My", ReplaceFileSet = task.ReplaceFileSet });
                delete.Execute();
                Assert.Equal("Name and Name, not name", File.ReadAllText(utf8));
            }
        }
    }
}
