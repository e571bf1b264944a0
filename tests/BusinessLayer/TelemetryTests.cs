/*
 * Logs an exception that carries a unique marker, then polls the solution's .data/telemetry.log
 * until that marker appears in it.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using TelsaLor.Client.BusinessLayer;
using Xunit;

namespace TelsaLor.Tests.BusinessLayer
{
    public class TelemetryTests
    {
        [Fact]
        public async Task LoggedExceptionReachesTheTelemetryStandIn()
        {
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Climbs from the test binaries' folder to the one holding TelsaLor.sln; if no folder
            // up to the root has it, Parent becomes null and the next FullName throws.
            while (!File.Exists(Path.Combine(folder.FullName, "TelsaLor.sln"))) { folder = folder.Parent; }
            var log = Path.Combine(folder.FullName, ".data", "telemetry.log");
            var marker = "telemetry probe " + Guid.NewGuid().ToString("N");

            TestProject.InitializeService();
            BllException.LogException(new InvalidOperationException(marker));

            // Waits up to 100 × 100 ms, about ten seconds, because the log may be written after
            // LogException has returned.
            for (int i = 0; i < 100 && !(File.Exists(log) && File.ReadAllText(log).Contains(marker)); i++)
            {
                await Task.Delay(100);
            }
            Assert.Contains(marker, File.ReadAllText(log));
        }
    }
}
