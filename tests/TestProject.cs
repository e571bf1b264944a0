using System;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;
using TelsaLor.Client.BusinessLayer.Enum;
using TelsaLor.Client.BusinessLayer.Service;
using TelsaLor.Client.CAD;
using TelsaLor.Client.DataLayer.Context;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelsaLor.Tests
{
    /// <summary>
    /// Project files in a folder of their own; the project database of each lives on the test server.
    /// </summary>
    internal static class TestProject
    {
        public static string NewPath(string name = "drawing")
        {
            var folder = Path.Combine(Path.GetTempPath(), "telsalor-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, name + ".telsalor");
        }

        public static async Task<string> OpenNewAsync()
        {
            var file = NewPath();
            await OpenAsync(file);
            return file;
        }

        /// <summary>
        /// Initializes the business layer as the program does, with its CAD service.
        /// </summary>
        public static void InitializeService()
        {
            _serviceInitialized = true;
            ServiceBusiness.Initialization(ConfigurationManager.AppSettings["InstrumentationKey"], new CadService());
        }

        private static bool _serviceInitialized;

        /// <summary>
        /// Makes a new project from a copy of the test drawing the program's way; answers its project file.
        /// </summary>
        public static async Task<string> NewFromDrawingAsync()
        {
            InitializeService();
            var drawing = Path.ChangeExtension(NewPath(), ".dxf");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "drawing.dxf"), drawing);
            await ServiceBusiness.CreateFile(drawing, null, ConfigurationCopyEnum.None, false);
            return Path.ChangeExtension(drawing, ".telsalor");
        }

        /// <summary>
        /// Opens the project the program's way once the service is initialized.
        /// </summary>
        public static async Task OpenAsync(string file)
        {
            if (_serviceInitialized)
            {
                await ServiceBusiness.OpenFile(file);
                return;
            }
            BdlContext.ChangeSQLCEFile(file);
            await BdlContext.CreateUpdateDatabaseAsync();
        }
    }
}
