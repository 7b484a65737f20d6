/*
 * Registers a logon-triggered task in the root folder under Task.TaskName, run at the highest
 * level, that launches the command with "-run-server" and the quoted server.
 */
using System;
using Microsoft.Win32.TaskScheduler;

namespace PrinterTask
{

    internal static class TaskFactory
    {

        internal static Task CreateTask(string command, string server)
        {
            // Only the command is checked here; a null server becomes an empty quoted argument.
            if (string.IsNullOrWhiteSpace(command))
            {
                throw new ArgumentException();
            }

            using (TaskService ts = new TaskService())
            {
                TaskDefinition task = ts.NewTask();
                task.Actions.Add(new ExecAction(command, string.Format("-run-server \"{0}\"", server), null));
                task.Triggers.Add(Trigger.CreateTrigger(TaskTriggerType.Logon));
                task.Principal.RunLevel = TaskRunLevel.Highest;
                ts.RootFolder.RegisterTaskDefinition(Task.TaskName, task);
                return new Task();
            }
        }

    }
}
