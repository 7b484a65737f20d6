/*
 * Reads three optional flags from the command-line arguments, taking each flag's value from the
 * argument right after it. Only the first occurrence of a flag counts. A flag that is missing, or
 * that is the last argument, leaves its property null; for example, {"-license", "a.lic",
 * "-client"} gives LicenseFilename "a.lic" and a null ClientName.
 */
using System.Collections.Generic;

namespace BrateLio
{
    class CommandLineHelper
    {
        public CommandLineHelper(IEnumerable<string> args)
        {
            var commandList = new List<string>(args);
            var indexOfLicense = commandList.IndexOf("-license");
            if (indexOfLicense >= 0 && indexOfLicense < commandList.Count - 1)
            {
                LicenseFilename = commandList[indexOfLicense + 1];
            }

            var indexOfClientName = commandList.IndexOf("-client");
            if (indexOfClientName >= 0 && indexOfClientName < commandList.Count - 1)
            {
                ClientName = commandList[indexOfClientName + 1];
            }

            var indexOfMail = commandList.IndexOf("-mail");
            if (indexOfMail >= 0 && indexOfMail < commandList.Count - 1)
            {
                Mail = commandList[indexOfMail + 1];
            }
        }

        public string LicenseFilename {get; private set;}
        public string ClientName { get; private set; }
        public string Mail { get; private set; }
    }
}
