// Stand-in for the Windows Task Scheduler's task definition (see TaskService.cs): the triggers,
// principal and exec actions of a task, kept in the Task Scheduler's own task XML layout.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Win32.TaskScheduler
{
    /// <summary>
    /// Only Logon is held here, unlike the library's TaskTriggerType, which has a member for each
    /// trigger kind. Load therefore drops triggers of any other kind.
    /// </summary>
    public enum TaskTriggerType
    {
        Logon
    }

    public enum TaskRunLevel
    {
        LUA,
        Highest
    }

    public sealed class TaskDefinition
    {
        private static readonly XNamespace Ns = "http://schemas.microsoft.com/windows/2004/02/mit/task";

        public List<ExecAction> Actions { get; } = new List<ExecAction>();
        public List<Trigger> Triggers { get; } = new List<Trigger>();
        public TaskPrincipal Principal { get; } = new TaskPrincipal();

        internal void Save(string xmlFile)
        {
            new XElement(Ns + "Task",
                new XElement(Ns + "Triggers", Triggers.Select(t => new XElement(Ns + (t.TriggerType + "Trigger")))),
                new XElement(Ns + "Principals", new XElement(Ns + "Principal",
                    new XElement(Ns + "RunLevel", Principal.RunLevel == TaskRunLevel.Highest ? "HighestAvailable" : "LeastPrivilege"))),
                new XElement(Ns + "Actions", Actions.Select(a => new XElement(Ns + "Exec",
                    new XElement(Ns + "Command", a.Path),
                    new XElement(Ns + "Arguments", a.Arguments),
                    new XElement(Ns + "WorkingDirectory", a.WorkingDirectory))))).Save(xmlFile);
        }

        /// <summary>
        /// Reads the exec actions, the run level and the triggers of a kind held here; the rest of
        /// the file is left out.
        /// </summary>
        internal static TaskDefinition Load(string xmlFile)
        {
            var task = XElement.Load(xmlFile);
            var definition = new TaskDefinition();
            foreach (var trigger in task.Elements(Ns + "Triggers").Elements())
            {
                TaskTriggerType type;
                if (Enum.TryParse(trigger.Name.LocalName.Replace("Trigger", ""), out type))
                {
                    definition.Triggers.Add(Trigger.CreateTrigger(type));
                }
            }
            if (task.Descendants(Ns + "RunLevel").Any(r => r.Value == "HighestAvailable"))
            {
                definition.Principal.RunLevel = TaskRunLevel.Highest;
            }
            foreach (var exec in task.Elements(Ns + "Actions").Elements(Ns + "Exec"))
            {
                definition.Actions.Add(new ExecAction((string)exec.Element(Ns + "Command"),
                    (string)exec.Element(Ns + "Arguments"), (string)exec.Element(Ns + "WorkingDirectory")));
            }
            return definition;
        }
    }

    public sealed class TaskPrincipal
    {
        public TaskRunLevel RunLevel { get; set; }
    }

    /// <summary>
    /// Path, Arguments and WorkingDirectory are fixed at construction here, unlike the library's
    /// ExecAction, whose properties can be set.
    /// </summary>
    public sealed class ExecAction
    {
        public ExecAction(string path, string arguments, string workingDirectory)
        {
            Path = path;
            Arguments = arguments;
            WorkingDirectory = workingDirectory;
        }

        public string Path { get; private set; }
        public string Arguments { get; private set; }
        public string WorkingDirectory { get; private set; }
    }

    public sealed class Trigger
    {
        public TaskTriggerType TriggerType { get; private set; }

        public static Trigger CreateTrigger(TaskTriggerType triggerType)
        {
            return new Trigger { TriggerType = triggerType };
        }
    }
}
