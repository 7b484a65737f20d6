/*
 * Thrown when no scheduled task has the expected name. Main prints its fixed message.
 */
using System;

namespace PrinterTask
{
    public class TaskNotFoundException : Exception
    {
        public TaskNotFoundException() : base("Task not found")
        { }
    }
}
