/*
 * Turns the raw argument list into three option values: the files directory, the target version
 * and the language. Each value is found by locating its flag and taking the token that follows it.
 * Usage text is printed instead when there are no arguments to parse.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DbUpdater
{
    class CommandLine
    {
        public CommandLine(IEnumerable<String> args)
        {
            // The directory is resolved against the current working directory, so later
            // Path.Combine calls produce absolute file names.
            this.FilesDir = Path.GetFullPath(Read(@"-dir", args));
            this.TargetVersion = Read(@"-version", args);
            this.Language = Read(@"-lang", args);
        }

        public static void PrintHelp(TextWriter output)
        {
            output.WriteLine("===============================");      
            output.WriteLine("Northwind POS Mobile DB Updater");
            output.WriteLine("version: 1.0");
            output.WriteLine("===============================");
            output.WriteLine("usage: updater.exe <command>");
            output.WriteLine("command:");
            output.WriteLine(@"  -dir <directory>: The full path to the directory containing update files.");
            output.WriteLine("  -version <number>: The target version to update in x.x.x.x style format.");
            output.WriteLine(@"  -lang <language>: The target language.");
            output.WriteLine("===============================");
        }

        #region Fields

        public String FilesDir {get; private set;}
        public String TargetVersion {get; private set;}
        public String Language { get; private set; }

        #endregion

        /// <summary>
        /// Returns the token right after the first exact, case-sensitive match of the flag, or null
        /// when the flag is absent or is the last token. For example, {"-lang","en"} gives "en",
        /// while {"-lang"} gives null.
        /// </summary>
        private static String Read(String command, IEnumerable<String> args)
        {
            var list = new List<String>(args);
            var index = list.IndexOf(command);
            if (index >= 0 && (index + 1) < list.Count)
            {
                return list[index + 1];
            }

            return null;
        }
    }
}
