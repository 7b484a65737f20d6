/*
 * Parses the argument list into flags and values that Main tests in a fixed order. The constructor
 * picks one mode. A single argument must be the help, version or run-task switch. Longer lists are
 * tested for the create, run-server and remove modes in that order, and the first match wins. A
 * value is the argument right after its switch. Any other list, including an empty one, makes the
 * constructor throw ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace PrinterTask
{
    class CommandLine
    {

        public enum CommandType
        {
            Create,
            Run,
            Remove,
        }

        /// <summary>
        /// Kept so that isRunServer can rescan the original arguments each time it is read.
        /// </summary>
        private IEnumerable<string> m_args;

        public CommandLine(IEnumerable<string> args)
        {
            m_args = args;
            // Single switches are matched ignoring case. The switches in the branches below must
            // match exactly, because List.Contains uses ordinary string equality. A lone
            // "-run-server" or "-remove-task" ends up here and throws.
            if (IsOnlyOneArgs(args))
            {
                IsPrintHelp = ReadFirst(args).Equals("-help", StringComparison.InvariantCultureIgnoreCase);
                IsPrintVersion = ReadFirst(args).Equals("-version", StringComparison.InvariantCultureIgnoreCase);
                isRunTask = ReadFirst(args).Equals("-run-task", StringComparison.InvariantCultureIgnoreCase);
                if (!IsPrintHelp && !IsPrintVersion && !isRunTask)
                {
                    throw new ArgumentOutOfRangeException();
                }
            }
            else if (Contains("-create-task", args) && Contains("-command", args) && Contains("-server", args))
            {
                // The three switches may come in any order. For example, "-create-task -server
                // s.exe -command a.exe" gives Command "a.exe" and Server "s.exe".
                IsCreateTask = true;
                this.Command = Read("-command", args);
                this.Server = Read("-server", args);
            }
            else if (Contains("-run-server", args))
            {
                this.Server = Read("-run-server", args);
            }
            else if (Contains("-remove-task", args))
            {
                isRemoveTask = true;
                ServerIdFilename = Read("-remove-task", args);
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }

        }

        private string ReadFirst(IEnumerable<string> args)
        {
            return new List<string>(args).ElementAt(0);
        }

        private bool IsOnlyOneArgs(IEnumerable<string> args)
        {
            return new List<string>(args).Count == 1;
        }

        public bool IsPrintVersion
        {
            get; private set;
        }

        public bool IsPrintHelp
        {
            get; private set;
        }

        public string Command
        {
            get; private set;
        }

        public string Server
        {
            get; private set;
        }

        public static void PrintVersion(TextWriter writer)
        {
            writer.WriteLine("WELVOVEX POS Mobile Printer Task");
            writer.WriteLine("version: 1.0");
        }

        public static void PrintHelp(TextWriter writer)
        {
            writer.WriteLine("===============================");
            PrintVersion(writer);
            writer.WriteLine("===============================");
            writer.WriteLine("usage: printerTask.exe -ticket <id> -command <pathToWelvovex> [-ticket-end]");
            writer.WriteLine("commands:");
            writer.WriteLine("  -create-task -command <command> -server <server>: Specifies the ticket id for printing.");
            writer.WriteLine("  -command <pathToWelvovexPos>: WELVOVEX POS executable path.");
            writer.WriteLine("  -run-server: .");
            writer.WriteLine("  -remove-task: .");
            writer.WriteLine("  -help: Print this help to console.");
            writer.WriteLine("  -version: Print version to console.");
            writer.WriteLine("===============================");
        }

        private bool Contains(string command, IEnumerable<string> args)
        {
            var list = new List<string>(args);
            return list.Contains(command);
        }

        /// <summary>
        /// Returns the argument after the first occurrence of the switch. It returns null if the
        /// switch is absent or is the last argument.
        /// </summary>
        private static string Read(string command, IEnumerable<string> args)
        {
            var list = new List<string>(args);
            var index = list.IndexOf(command);
            if (index >= 0 && index + 1 < list.Count)
            {
                return list[index + 1];
            }

            return null;
        }

        /// <summary>
        /// Set when the create branch is the one parsed; Main checks it after help and version.
        /// </summary>
        public bool IsCreateTask
        {
            get; private set;
        }

        /// <summary>
        /// Computed on each read, so it is true whenever "-run-server" appears, even in a list that
        /// took the create branch. Main tests IsCreateTask before this.
        /// </summary>
        public bool isRunServer
        {
            get { return Contains("-run-server", m_args); }
        }

        public bool isRunTask { get; set; }

        public bool isRemoveTask { get; set; }

        public string ServerIdFilename { get; set; }
    }
}
