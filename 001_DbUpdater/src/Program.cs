/*
 * Prints usage when there are no arguments. Otherwise it parses the options, loads the encrypted
 * update files from the given directory and applies the ones between the database's current
 * version and the target.
 */
using System;
using Utility;

namespace DbUpdater
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                CommandLine.PrintHelp(Console.Out);
                return;
            }

            var command = new CommandLine(args);

            var files = new VersionFilesProvider(command.FilesDir);
            // Every update file is decrypted and parsed before the database is touched, so an
            // unreadable file stops the run before any change is made.
            var updates = Update.LoadCollectionFrom(files, new FileEncrypter());
            var accessor = new DataBaseAccessor();
            var provider = new CurrentVersionProvider(accessor, command.FilesDir);
            var updater = new UpdatesExecutor(provider, accessor);

            updater.ExcecuteUpdates(updates, command.TargetVersion, command.Language);
        }
    }
}
