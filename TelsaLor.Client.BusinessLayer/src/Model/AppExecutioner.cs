/*
 * Starts a program through the shell with the runas verb, which asks Windows to run it elevated,
 * and returns once the process has started without waiting for it to exit.
 */
using System.Diagnostics;

namespace TelsaLor.Client.BusinessLayer.Model
{
    public static class AppExecutioner
    {
        public static void RunAsAdmin(string fileName, string args)
        {
            var proc = new Process()
            {
                StartInfo = new ProcessStartInfo()
                {
                    FileName = fileName,
                    Arguments = args,
                    UseShellExecute = true,
                    CreateNoWindow = false,
                    Verb = "runas"
                }
            };
            proc.Start();
        }
    }
}
