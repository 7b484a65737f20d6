// Stand-in for the Windows Task Scheduler (Microsoft.Win32.TaskScheduler from the TaskScheduler
// package), built where that service is not there. A registered task is kept as a task XML file in
// one folder under the temp path, so it lives across runs; Run starts its exec actions. Logon
// triggers never fire here, and only the members that PrinterTask calls are held.
using System;
using System.Diagnostics;
using System.IO;

namespace Microsoft.Win32.TaskScheduler
{
    public sealed class TaskService : IDisposable
    {
        internal static readonly string Folder = Path.Combine(Path.GetTempPath(), "TaskScheduler");

        public TaskFolder RootFolder
        {
            get { return new TaskFolder(); }
        }

        public TaskDefinition NewTask()
        {
            return new TaskDefinition();
        }

        public TaskDefinition NewTaskFromFile(string xmlFile)
        {
            return TaskDefinition.Load(xmlFile);
        }

        /// <summary>
        /// Gives null when no task of that name is registered.
        /// </summary>
        public Task GetTask(string name)
        {
            var file = TaskFolder.FileOf(name);
            return File.Exists(file) ? new Task(TaskDefinition.Load(file)) : null;
        }

        public void Dispose()
        {
        }
    }

    public sealed class TaskFolder
    {
        internal static string FileOf(string name)
        {
            return Path.Combine(TaskService.Folder, name + ".xml");
        }

        /// <summary>
        /// Registering under a name already taken replaces that task.
        /// </summary>
        public void RegisterTaskDefinition(string name, TaskDefinition definition)
        {
            Directory.CreateDirectory(TaskService.Folder);
            definition.Save(FileOf(name));
        }

        public void DeleteTask(string name)
        {
            File.Delete(FileOf(name));
        }
    }

    public sealed class Task
    {
        private readonly TaskDefinition m_definition;

        internal Task(TaskDefinition definition)
        {
            m_definition = definition;
        }

        /// <summary>
        /// Starts each exec action's command with its arguments and does not wait for it.
        /// </summary>
        public void Run()
        {
            foreach (var action in m_definition.Actions)
            {
                var startInfo = new ProcessStartInfo(action.Path, action.Arguments)
                {
                    UseShellExecute = false,
                    WorkingDirectory = action.WorkingDirectory
                };
                Process.Start(startInfo).Dispose();
            }
        }

        /// <summary>
        /// A run started by another process is not tracked here, so there is nothing to stop.
        /// </summary>
        public void Stop()
        {
        }
    }
}
