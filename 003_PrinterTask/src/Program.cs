/*
 * Entry point that parses the arguments and runs the one action they select. The actions are
 * printing the version or help, registering the scheduled task, starting the server process,
 * triggering the scheduled task, or stopping the recorded server process and deleting the task.
 * When several checks hold, the branch order decides which action runs.
 */
using System;

namespace PrinterTask
{

    class Program
    {


        static void Main(string[] args)
        {

            // Any exception from parsing or from an action is answered with its message, the help
            // text and exit code 1.
            try
            {
                CommandLine commandLine = new CommandLine(args);
                if (commandLine.IsPrintVersion)
                {
                    CommandLine.PrintVersion(Console.Out);
                }
                else if (commandLine.IsPrintHelp)
                {
                    CommandLine.PrintHelp(Console.Out);
                }
                else if (commandLine.IsCreateTask)
                {
                    TaskFactory.CreateTask(commandLine.Command, commandLine.Server);
                }
                else if (commandLine.isRunServer)
                {

                    // Starts the executable named after "-run-server" and returns without waiting
                    // for it.
                    Server server = new Server(commandLine.Server);
                    server.Run();
                }
                else if (commandLine.isRunTask)
                {
                    Task task = new Task();
                    task.Run();
                }
                else if (commandLine.isRemoveTask)
                {
                    // The id file's first line names the process to kill. A missing or blank file
                    // gives -1, so Stop does nothing and only the task is removed.
                    Server server = new Server(ServerIdReader.ReadFrom(commandLine.ServerIdFilename));
                    server.Stop();
                    Task task = new Task();
                    task.Remove();

                }                
                else
                {
                    CommandLine.PrintHelp(Console.Out);
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                CommandLine.PrintHelp(Console.Out);
                Environment.ExitCode = 1;
            }
        }

    }
}
