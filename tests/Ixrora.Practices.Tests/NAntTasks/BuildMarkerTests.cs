/*
 * createBuildMarker and ifBuildMarker: the marker written for each set, and the nested tasks run
 * only when the files changed since.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Ixrora.Practices.ConfigurationManagement.Light.BuildTasks;
using Ixrora.Practices.ConfigurationManagement.Light.FileChangeMarker;
using Xunit;

namespace Ixrora.Practices.Tests.NAntTasks
{
    /// <summary>
    /// Drives the createBuildMarker and ifBuildMarker tasks against files written into a Host
    /// folder. A description file selects .cs files under src, excluding src/skip, with a Change,
    /// Create or Delete mode or a combination of them. CreateMarker records the selected files and
    /// their hashes in marker.xml, which the if-task later compares with the disk. RunsNestedTasks
    /// attaches one nested task and reports whether the if-task ran it by counting host.Runs before
    /// and after Execute.
    /// </summary>
    public class BuildMarkerTests
    {
        private static string Description(Host host, string name, string mode)
        {
            // The mode is put straight into the Mode attribute, with combinations written
            // space-separated.
            return host.Write(name, "<FileChangeMarkerSets><FileChangeMarkerFileSet baseDir=\"src\" Mode=\"" + mode + "\"><Entries>"
                + "<SimpleFileSetEntry name=\"**/*.cs\" mode=\"Include\" /><SimpleFileSetEntry name=\"skip/**\" mode=\"Exclude\" />"
                + "</Entries></FileChangeMarkerFileSet></FileChangeMarkerSets>");
        }

        private static void CreateMarker(Host host, string description)
        {
            host.Task(new CreateMarkerTask { BuildMarkerDescriptionFilePath = description, BuildMarkerOutputFilePath = Path.Combine(host.Folder, "marker.xml") }).Execute();
        }

        private static bool RunsNestedTasks(Host host, string description)
        {
            IfBuildMarkerTask task = host.Task(new IfBuildMarkerTask { BuildMarkerDescriptionFilePath = description, BuildMarkerFilePath = Path.Combine(host.Folder, "marker.xml") });
            task.Tasks.Add(host.Do());
            // The count is read before Execute so that only runs caused by this task are counted.
            int before = host.Runs.Count;
            task.Execute();
            return host.Runs.Count > before;
        }

        [Fact]
        public void CreateBuildMarker_WritesTheLowercasedPathAndHashOfEachFile()
        {
            using (Host host = new Host())
            {
                string a = host.Write("src/a.cs", "class A {}");
                host.Write("src/sub/b.cs", "class B {}");
                // skip/c.cs falls under the exclude pattern and readme.txt fails the include
                // pattern, so only a and sub/b are recorded.
                host.Write("src/skip/c.cs", "class C {}");
                host.Write("src/readme.txt", "text");

                CreateMarker(host, Description(host, "markers.xml", "Change"));

                FileChangeMarkerFileSetInfoCollection marker = FileChangeMarkerFileSetInfoCollection.Deserialize(Path.Combine(host.Folder, "marker.xml"));
                FileChangeMarkerFileInfo[] files = marker.Single().Files.OrderBy(f => f.FilePath).ToArray();
                Assert.Equal(new[] { a, Path.Combine(host.Folder, "src/sub/b.cs") }, files.Select(f => f.FilePath));
                // The expected hash is SHA-512 over the file's bytes, written as uppercase hex
                // with two digits per byte.
                string hash = string.Concat(SHA512.Create().ComputeHash(File.ReadAllBytes(a)).Select(b => b.ToString("X2")));
                Assert.Equal(hash, files[0].HashCode);
            }
        }

        [Fact]
        public void CreateBuildMarker_DoesNothingWhenBuildMarkersAreOff()
        {
            using (Host host = new Host())
            {
                host.Write("src/a.cs", "class A {}");
                // With UseBuildMarkers set to false no marker is written, and the if-task still
                // runs its nested tasks.
                host.Project.Properties.Add("UseBuildMarkers", "false");

                CreateMarker(host, Description(host, "markers.xml", "Change"));

                Assert.False(File.Exists(Path.Combine(host.Folder, "marker.xml")));
                Assert.True(RunsNestedTasks(host, Description(host, "markers.xml", "Change")));
            }
        }

        [Fact]
        public void IfBuildMarker_RunsItsTasksOnlyWhenTheMarkerIsMissingOrFilesChanged()
        {
            using (Host host = new Host())
            {
                string a = host.Write("src/a.cs", "class A {}");
                // Each check uses a new description name; with no marker written yet, the nested
                // tasks run.
                Assert.True(RunsNestedTasks(host, Description(host, "missing.xml", "Change")));

                CreateMarker(host, Description(host, "markers.xml", "Change"));
                Assert.False(RunsNestedTasks(host, Description(host, "unchanged.xml", "Change")));

                // Editing a file counts as a change for a Change set but not for a Create set.
                File.WriteAllText(a, "class A { int x; }");
                Assert.True(RunsNestedTasks(host, Description(host, "changed.xml", "Change")));
                Assert.False(RunsNestedTasks(host, Description(host, "createonly.xml", "Create")));

                // The first answer for a description is kept for the rest of the process.
                Assert.False(RunsNestedTasks(host, Path.Combine(host.Folder, "unchanged.xml")));
            }
        }

        [Fact]
        public void IfBuildMarker_SeesAddedAndRemovedFilesThroughCreateAndDeleteSets()
        {
            using (Host host = new Host())
            {
                string a = host.Write("src/a.cs", "class A {}");
                host.Write("src/b.cs", "class B {}");
                CreateMarker(host, Description(host, "markers.xml", "Create Delete"));

                string c = host.Write("src/c.cs", "class C {}");
                // A new file is seen by sets that include Create, All among them, but not by a
                // Delete-only set.
                Assert.True(RunsNestedTasks(host, Description(host, "added.xml", "Create Delete")));
                Assert.False(RunsNestedTasks(host, Description(host, "addeddelete.xml", "Delete")));
                Assert.True(RunsNestedTasks(host, Description(host, "addedall.xml", "All")));

                File.Delete(c);
                File.Delete(a);
                // a is in the marker but gone from disk, so a Delete set runs; c was never
                // recorded, so removing it counts for nothing and a Create set stays quiet.
                Assert.True(RunsNestedTasks(host, Description(host, "removed.xml", "Delete")));
                Assert.False(RunsNestedTasks(host, Description(host, "removedcreate.xml", "Create")));
            }
        }

        [Fact]
        public void FileChangeMarkerFileSet_HoldsEachFlagOfItsMode()
        {
            // Mode is a flags enum: HasMode tests each flag on its own, and All includes Change
            // and Delete.
            FileChangeMarkerFileSet combined = new FileChangeMarkerFileSet { Mode = FileChangeMarkerFileSetMode.Create | FileChangeMarkerFileSetMode.Delete };
            Assert.True(combined.HasMode(FileChangeMarkerFileSetMode.Create));
            Assert.True(combined.HasMode(FileChangeMarkerFileSetMode.Delete));
            Assert.False(combined.HasMode(FileChangeMarkerFileSetMode.Change));

            FileChangeMarkerFileSet all = new FileChangeMarkerFileSet { Mode = FileChangeMarkerFileSetMode.All };
            Assert.True(all.HasMode(FileChangeMarkerFileSetMode.Change));
            Assert.True(all.HasMode(FileChangeMarkerFileSetMode.Delete));
        }
    }
}
