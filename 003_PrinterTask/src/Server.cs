/*
 * Starts or stops a server process. One constructor takes an executable path for Run, the other a
 * process id for Stop, where -1 means there is nothing to stop.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace PrinterTask
{
    class Server
    {

        private string serverPath;

        private int m_id = -1;

        public Server(string serverPath)
        {
            this.serverPath = serverPath;
        }

        public Server(int id)
        {
            m_id = id;
        }

        public void Stop()
        {
            if (m_id < 0)
            {
                return;
            }
            Process process;
            try
            {
                process = Process.GetProcessById(m_id);
            }
            catch (ArgumentException)
            {
                // GetProcessById throws ArgumentException when no process has that id, so an
                // already exited process is skipped.
                return;
            }
            using (process)
            {
                if (process != null)
                {
                    process.Kill();
                    // Waits ten seconds after Kill before returning to Main, which then removes
                    // the task.
                    Thread.Sleep(10000);
                }
            }
        }

        internal void Run()
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(serverPath);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            // Disposing only releases the handle; the started process keeps running.
            using (Process process = Process.Start(startInfo))
            {
            }
        }
    }
}
