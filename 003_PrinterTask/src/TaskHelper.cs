/*
 * Provides other scheduler operations on the same task name: registering a definition loaded from
 * an XML file, running the task, and deleting it.
 */
using Microsoft.Win32.TaskScheduler;

namespace PrinterTask
{

    internal class TaskHelper
    {

        internal void CreateTaskFromFile(string xmlFile, string action)
        {
            using (TaskService ts = new TaskService())
            {
                TaskDefinition td = ts.NewTaskFromFile(xmlFile);
                // A blank action adds nothing, so the definition keeps only the actions from the
                // file.
                if (!string.IsNullOrWhiteSpace(action))
                {
                    td.Actions.Add(new ExecAction(action, null, null));
                }
                ts.RootFolder.RegisterTaskDefinition(Task.TaskName, td);
            }
        }

        internal void RunTask()
        {
            using (TaskService ts = new TaskService())
            {
                Microsoft.Win32.TaskScheduler.Task task = ts.GetTask(Task.TaskName);
                if (task == null)
                {
                    throw new TaskNotFoundException();
                }
                task.Run();
            }
        }

        internal void RemoveTask()
        {
            using (TaskService ts = new TaskService())
            {
                // The lookup result is not checked. Unlike Task.Remove, this deletes the task
                // without a presence check and without stopping a running instance.
                ts.GetTask(Task.TaskName);
                ts.RootFolder.DeleteTask(Task.TaskName);
            }
        }

    }

}
