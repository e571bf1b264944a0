/*
 * Checks that a project made from a drawing copies from a source project only the part that its
 * copy option names, that each new project goes to the top of the recent list, and that settings
 * saved into one project come back when that project is reopened but not in another one.
 */
using System.Data.Entity;
using System.IO;
using System.Threading.Tasks;
using TelsaLor.Client.BasePresentation.ModelView;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.Enum;
using TelsaLor.Client.BusinessLayer.Service;
using TelsaLor.Client.DataLayer.Context;
using TelsaLor.Client.DataLayer.Model;
using Xunit;

namespace TelsaLor.Tests.Program
{
    /// <summary>
    /// What the main window's File menu does: new project from a drawing, recent projects, settings.
    /// </summary>
    public class MainWindowTests
    {
        /// <summary>
        /// Opens the project, then reports whether its database has any articles, any configuration
        /// families and any variables that are not manual.
        /// </summary>
        private static async Task<(bool articles, bool chapters, bool variables)> PartsOf(string project)
        {
            await ServiceBusiness.OpenFile(project);
            // The context is made only after the project is opened, so it reads the project that
            // was just opened.
            using (var context = new BdlContext())
            {
                // Manual variables are left out, so only the saved "Height" variable counts.
                return (await context.CompArticles.AnyAsync(), await context.ConfigFamilies.AnyAsync(), await context.ConfigVariables.AnyAsync(t => !t.ManualVariable));
            }
        }

        [Fact]
        public async Task EachCopyOptionCopiesItsPartAndProjectsReopenFromTheRecentList()
        {
            TestProject.InitializeService();
            var source = await TestProject.OpenNewAsync();
            await BllCompArticle.Save(new CompArticle { Code = "C1", Name = "Cable", Price = 1 });
            await BllConfigFamily.SaveConfigFamily(new ConfigFamily { NumberDisplay = "1", Name = "Electricity" });
            await BllConfigVariable.Save(new ConfigVariable { Name = "Height", Value = 2 });

            // The recent list is newest first, so after the loop None sits at index 0 and
            // ArticlesFamilies at index 3, as the assertions below expect.
            var projects = new[] { ConfigurationCopyEnum.ArticlesFamilies, ConfigurationCopyEnum.ConfigFam, ConfigurationCopyEnum.Variables, ConfigurationCopyEnum.None };
            foreach (var option in projects)
            {
                // Each drawing gets a fresh folder and a name taken from its option, so no two
                // projects share a file.
                var drawing = Path.ChangeExtension(TestProject.NewPath(option.ToString()), ".dxf");
                File.Copy(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "data", "drawing.dxf"), drawing);
                await ServiceBusiness.CreateFile(drawing, source, option, false);
                // The project just made must be first in the recent list.
                Assert.Equal(Path.ChangeExtension(drawing, ".telsalor"), ServiceBusiness.GetRecentFiles()[0]);
            }

            var recent = ServiceBusiness.GetRecentFiles();
            Assert.Equal((false, false, false), await PartsOf(recent[0]));
            Assert.Equal((false, false, true), await PartsOf(recent[1]));
            Assert.Equal((false, true, false), await PartsOf(recent[2]));
            // ArticlesFamilies brings articles but no families or variables.
            Assert.Equal((true, false, false), await PartsOf(recent[3]));
        }

        [Fact]
        public async Task SettingsAreReadBackAfterReopening()
        {
            TestProject.InitializeService();
            var project = await TestProject.OpenNewAsync();
            new GeneralSettingsViewModel { DecimalPlaces = 3, IgnoreZAxis = true, UseDebugLayer = true }.Save();

            await TestProject.OpenNewAsync();
            // A new project shows the default of 2 decimal places, not the 3 saved into the other
            // project.
            Assert.Equal(2, new GeneralSettingsViewModel().DecimalPlaces);

            await ServiceBusiness.OpenFile(project);
            var settings = new GeneralSettingsViewModel();
            Assert.Equal((3, true, true), (settings.DecimalPlaces, settings.IgnoreZAxis, settings.UseDebugLayer));
        }
    }
}
