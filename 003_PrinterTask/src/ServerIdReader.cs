/*
 * Reads a process id from the first line of a file and returns -1 if the file is missing or that
 * line is blank. A non-numeric line makes int.Parse throw FormatException.
 */
using System.IO;
using System.Linq;

namespace PrinterTask
{

    static class ServerIdReader
    {

        internal static int ReadFrom(string filename)
        {
            if (File.Exists(filename))
            {
                string id = File.ReadLines(filename).FirstOrDefault();
                if (!string.IsNullOrWhiteSpace(id))
                {
                    return int.Parse(id);
                }
            }
            return -1;
        }
    }
}
