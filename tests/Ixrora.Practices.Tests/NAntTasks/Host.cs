/*
 * Does NAnt's part for the task tests: one Project, tasks created with it, a do block holding a
 * task that records the properties it sees, and an all-lowercase temporary folder for inputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NAnt.Core;

namespace Ixrora.Practices.Tests.NAntTasks
{
    internal sealed class Host : IDisposable
    {
        public readonly Project Project = new Project();
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "ixrora" + Guid.NewGuid().ToString("n"));
        public readonly List<string> Runs = new List<string>();

        public Host()
        {
            Directory.CreateDirectory(Folder);
        }

        public T Task<T>(T task) where T : Element
        {
            task.Project = Project;
            return task;
        }

        /// <summary>
        /// A do block whose task records the named properties, joined by '|', each time it runs.
        /// </summary>
        public TaskContainer Do(params string[] propertyNames)
        {
            TaskContainer container = Task(new TaskContainer());
            container.Tasks.Add(Task(new RecordTask { Runs = Runs, Names = propertyNames }));
            return container;
        }

        public string Write(string relativePath, string content)
        {
            string path = Path.Combine(Folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, content);
            return path;
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }

        private class RecordTask : Task
        {
            public List<string> Runs;
            public string[] Names;

            protected override void ExecuteTask()
            {
                Runs.Add(string.Join("|", Names.Select(name => Properties[name])));
            }
        }
    }
}
