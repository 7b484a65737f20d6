/*
 * Tests PrinterTask's command-line parsing, its help and version output, and the task it registers
 * through the Task Scheduler stub. The constructor deletes the task before each test, so no test
 * sees a task left by another. The end-to-end test registers and runs a shell-script server, then
 * uses /proc to check that -remove-task stops it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using Microsoft.Win32.TaskScheduler;
using PrinterTask;
using Xunit;

namespace Tests
{
    public class PrinterTaskTests
    {
        /// <summary>
        /// Loaded by name so that Programs.Run can call its Main; its Location also serves as the
        /// task's command.
        /// </summary>
        private static readonly Assembly Program = Assembly.Load("PrinterTask");
        private const string Help = "usage: printerTask.exe";

        public PrinterTaskTests()
        {
            new TaskService().RootFolder.DeleteTask(PrinterTask.Task.TaskName);
        }

        [Fact]
        public void CommandLineTakesEachCommand()
        {
            // Flags are matched without regard to case, as "-HELP" shows.
            Assert.True(new CommandLine(new[] { "-HELP" }).IsPrintHelp);
            Assert.True(new CommandLine(new[] { "-version" }).IsPrintVersion);
            Assert.True(new CommandLine(new[] { "-run-task" }).isRunTask);

            // When -create-task is present it wins over -run-server, and Server takes the value of
            // -server.
            var create = new CommandLine(new[] { "-create-task", "-server", "s", "-command", "c", "-run-server", "r" });
            Assert.True(create.IsCreateTask);
            Assert.Equal("c", create.Command);
            Assert.Equal("s", create.Server);

            // Alone, -run-server sets isRunServer and its value becomes Server.
            var run = new CommandLine(new[] { "-run-server", "s" });
            Assert.True(run.isRunServer);
            Assert.False(run.IsCreateTask);
            Assert.Equal("s", run.Server);

            var remove = new CommandLine(new[] { "-remove-task", "f" });
            Assert.True(remove.isRemoveTask);
            Assert.Equal("f", remove.ServerIdFilename);
        }

        [Theory]
        [InlineData("-run-tasks")]
        [InlineData("-create-task", "-command", "c")]
        public void CommandLineRefusesWhatNoBranchTakes(params string[] args)
        {
            // Both an unknown flag and -create-task without -server make the constructor throw.
            Assert.Throws<ArgumentOutOfRangeException>(() => new CommandLine(args));
        }

        [Fact]
        public void PrintsHelpAndVersion()
        {
            Assert.Contains(Help, Programs.Run(Program, "-help"));
            Assert.Equal("WELVOVEX POS Mobile Printer Task" + Environment.NewLine + "version: 1.0" + Environment.NewLine, Programs.Run(Program, "-version"));
            // Unknown arguments print the help instead of throwing, because Run would rethrow any
            // exception.
            Assert.Contains(Help, Programs.Run(Program, "-other", "arguments"));
        }

        [Fact]
        public void CreatedTaskStartsTheServerAndRemoveTaskStopsBoth()
        {
            var dir = Programs.TempDir();
            // The space in the script's name means the server starts only if its path reaches the
            // command as one argument.
            var server = Path.Combine(dir, "server with spaces.sh");
            var idFile = Path.Combine(dir, "server.pid");
            // The script writes its own pid ($$) and then exec replaces the shell with sleep under
            // that same pid, so the id file names the process that removal must stop.
            File.WriteAllText(server, "#!/bin/sh\necho $$ > '" + idFile + "'\nexec sleep 60\n");
            Process.Start("chmod", "+x \"" + server + "\"").WaitForExit();

            Assert.Equal("", Programs.Run(Program, "-create-task", "-command", Program.Location, "-server", server));
            Assert.Equal("", Programs.Run(Program, "-run-task"));
            // Run does not wait for the process, so the test polls for the id file for up to 300 ×
            // 100 ms, or 30 s.
            for (var i = 0; i < 300 && !File.Exists(idFile); i++)
            {
                Thread.Sleep(100);
            }
            var id = ServerIdReader.ReadFrom(idFile);
            Assert.True(Running(id));

            Assert.Equal("", Programs.Run(Program, "-remove-task", idFile));
            Assert.False(Running(id));
            // Once the task is removed, -run-task finds nothing to run and prints the help.
            Assert.Contains(Help, Programs.Run(Program, "-run-task"));
        }

        [Fact]
        public void ABlankCommandRegistersNoTask()
        {
            // A blank -command prints the help, and no task file is registered.
            Assert.Contains(Help, Programs.Run(Program, "-create-task", "-command", " ", "-server", "s"));
            Assert.Null(new TaskService().GetTask(PrinterTask.Task.TaskName));
        }

        [Fact]
        public void ServerIdReaderTakesTheFirstLine()
        {
            var file = Path.Combine(Programs.TempDir(), "id");
            // A missing file gives -1, and so does a blank first line even when a number follows
            // it; only the first line is read, so "42\n12" gives 42.
            Assert.Equal(-1, ServerIdReader.ReadFrom(file));
            File.WriteAllText(file, " \n12");
            Assert.Equal(-1, ServerIdReader.ReadFrom(file));
            File.WriteAllText(file, "42\n12");
            Assert.Equal(42, ServerIdReader.ReadFrom(file));
        }

        private static bool Running(int id)
        {
            // An exited but unreaped process still has a status file, so a zombie counts as not
            // running.
            var status = "/proc/" + id + "/status";
            return File.Exists(status) && !File.ReadAllText(status).Contains("(zombie)");
        }
    }
}
