/*
 * Wraps the scheduled task registered under TaskName through the TaskScheduler library. Run starts
 * the task on demand. Remove stops any running instance, then deletes the task from the root
 * folder. Both throw TaskNotFoundException when no task has that name.
 */
using Microsoft.Win32.TaskScheduler;

namespace PrinterTask
{

    internal class Task
    {

        public static string TaskName = "WELVOVEX POS Mobile Start Server";

        internal void Run()
        {
            using (TaskService ts = new TaskService())
            {
                Microsoft.Win32.TaskScheduler.Task task = ts.GetTask(TaskName);
                if (task == null)
                {
                    throw new TaskNotFoundException();
                }
                task.Run();
            }
        }

        internal void Remove()
        {
            using (TaskService ts = new TaskService())
            {
                Microsoft.Win32.TaskScheduler.Task task = ts.GetTask(TaskName);
                if (task == null)
                {
                    throw new TaskNotFoundException();
                }
                task.Stop();
                ts.RootFolder.DeleteTask(TaskName);
            }
        }

    }
}
