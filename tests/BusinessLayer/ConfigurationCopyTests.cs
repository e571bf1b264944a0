/*
 * Tests that configurations with article rows are saved and edited, imported from another
 * project's database into a layer of the open project, and listed in the layer copy window. Each
 * test first opens a new project, and every later call works on that project unless a source
 * project is passed, as LoadFullObject(id, source) does. Sockets builds the shared fixture: one
 * configuration on layer ELEC whose two article rows share one article and one chapter. Each
 * article and chapter is either saved in the open project or left unsaved.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Client.BasePresentation.View.Form;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.Exceptions;
using TelsaLor.Client.BusinessLayer.ModelCAD;
using TelsaLor.Client.BusinessLayer.Service;
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Tests.Presentation;
using Xunit;

namespace TelsaLor.Tests.BusinessLayer
{
    public class ConfigurationCopyTests
    {
        /// <summary>
        /// Builds the configuration without saving it. When withCatalogue or withChapter is set,
        /// article C1 or chapter 1 is first saved to the open project; otherwise the rows carry an
        /// unsaved article with only its code, or no chapter. Calling it and dropping the result
        /// therefore only fills the catalogue.
        /// </summary>
        private static async Task<ConfigObject> Sockets(string name, string block = "SOCKET", bool withCatalogue = true, bool withChapter = true)
        {
            var article = withCatalogue ? await BllCompArticle.Save(new CompArticle { Code = "C1", Name = "Cable", Price = 1 }) : new CompArticle { Code = "C1" };
            var chapter = withChapter ? await BllConfigFamily.SaveConfigFamily(new ConfigFamily { NumberDisplay = "1", Name = "Electricity" }) : null;
            var sockets = new ConfigObject { Name = name, LayerName = "ELEC", Type = CadObjectTypeEnum.BlockReference, BlockName = block };
            // Quantities 2 and 3 let the edit test tell the two rows apart by ordering on
            // Quantity.
            sockets.ConfigObjectArticles.Add(new ConfigObjectArticle { CompArticle = article, ConfigFamily = chapter, Quantity = 2, Length = 1 });
            sockets.ConfigObjectArticles.Add(new ConfigObjectArticle { CompArticle = article, ConfigFamily = chapter, Quantity = 3, Length = 1 });
            return sockets;
        }

        [Fact]
        public async Task ArticleRowsAreSavedEditedAndRemoved()
        {
            await TestProject.OpenNewAsync();
            var saved = await BllConfigObject.Save(await Sockets("Sockets"));

            var loaded = await BllConfigObject.LoadFullObject(saved.ConfigObjectId);
            // Ordered by quantity, rows[0] is the row with 2 and rows[1] the row with 3.
            var rows = loaded.ConfigObjectArticles.OrderBy(t => t.Quantity).ToList();
            // One save both drops a row and changes the other, so Save must delete missing rows as
            // well as update kept ones.
            loaded.ConfigObjectArticles.Remove(rows[0]);
            rows[1].Quantity = 5;
            await BllConfigObject.Save(loaded);

            var row = (await BllConfigObject.LoadFullObject(saved.ConfigObjectId)).ConfigObjectArticles.Single();
            Assert.Equal(5, row.Quantity);
            // Multiplier is expected to read 5 as well once Quantity is 5, with Length still 1.
            Assert.Equal(5, row.Multiplier);
            Assert.Equal("Electricity", row.ConfigFamily.Name);
        }

        [Fact]
        public async Task ConfigurationsAreImportedFromAnotherProjectOrRefused()
        {
            // The first project's handle is kept so its configuration can still be read after
            // other projects are opened.
            var source = await TestProject.OpenNewAsync();
            var sockets = await BllConfigObject.Save(await Sockets("Sockets"));

            await TestProject.OpenNewAsync();
            // Only C1 and chapter 1 reach the new project, because the configuration is dropped,
            // so GetAllConfigs below holds just the imported one.
            await Sockets("Local");
            // The copy is placed on WALLS although its source lies on ELEC, and keeps its name.
            await BllConfigObject.ImportToLayer("WALLS", new[] { await BllConfigObject.LoadFullObject(sockets.ConfigObjectId, source) });
            var imported = BllConfigObject.GetAllConfigs().Single();
            Assert.Equal(("WALLS", "Sockets"), (imported.LayerName, imported.Name));
            // Both rows must be linked to the local chapter named Electricity.
            Assert.Equal(2, (await BllConfigObject.LoadFullObject(imported.ConfigObjectId)).ConfigObjectArticles.Count(t => t.ConfigFamily.Name == "Electricity"));

            // Importing the same configuration into WALLS a second time is refused as a duplicate.
            await Assert.ThrowsAsync<DuplicatedConfigurationException>(async () =>
                await BllConfigObject.ImportToLayer("WALLS", new[] { await BllConfigObject.LoadFullObject(sockets.ConfigObjectId, source) }));
            // The same name with a different block counts as a name clash, checked by type name
            // through the base exception.
            var sameName = await BllConfigObject.LoadFullObject(sockets.ConfigObjectId, source);
            sameName.BlockName = "LAMP";
            var refused = await Assert.ThrowsAnyAsync<BaseBusinessException>(() => BllConfigObject.ImportToLayer("WALLS", new[] { sameName }));
            Assert.Equal("DuplicatedNameConfigurationException", refused.GetType().Name);

            // A fresh project has no C1, so the import fails on the article code.
            await TestProject.OpenNewAsync();
            await Assert.ThrowsAsync<LayerCopyInvalidArticleCode>(async () =>
                await BllConfigObject.ImportToLayer("ELEC", new[] { await BllConfigObject.LoadFullObject(sockets.ConfigObjectId, source) }));
            // With C1 saved but no chapter, the failure moves on to the chapter number.
            await Sockets("Catalogue only", withChapter: false);
            await Assert.ThrowsAsync<LayerCopyInvalidChapterNumber>(async () =>
                await BllConfigObject.ImportToLayer("ELEC", new[] { await BllConfigObject.LoadFullObject(sockets.ConfigObjectId, source) }));
        }

        [Fact]
        public void CopyWindowListsTheSourceItShows()
        {
            UiThread.Run(async () =>
            {
                // Makes a new project from a drawing, saves a configuration named name on ELEC in
                // it and returns the drawing path. After the second call the Local project stays
                // open.
                async Task<string> Project(string name)
                {
                    var file = await TestProject.NewFromDrawingAsync();
                    await BllConfigObject.Save(await Sockets(name));
                    return file;
                }
                var source = await Project("Sockets");
                await Project("Local");

                // The copy window comes from the shared window registry and opens while the Local
                // project is current.
                var form = (FormCloneLayer)WindowsInstance.Forms[FormWindowsEnum.CloneLayer];
                form.Show();
                // Looks a control up by name anywhere under the form and fails unless exactly one
                // control matches.
                T Find<T>(string name) where T : Control => (T)form.Controls.Find(name, true).Single();
                var layers = Find<ComboBoxEdit>("cbxLayerOrigin");
                var origin = Find<TreeList>("tlComponentOrigin");
                var dest = Find<TreeList>("tlComponentDest");
                // Waits until the layer box holds the single layer of the open drawing.
                await UiThread.Until(() => layers.Properties.Items.Count == 1, "layers of the project");
                // Points the window at a drawing file, then clears and reselects ELEC so the
                // selection changes even when ELEC was already chosen. It then waits until the
                // origin tree shows exactly that file's one configuration.
                async Task Lists(string file, string name)
                {
                    Find<ButtonEdit>("txtSourceName").Text = file;
                    layers.SelectedItem = null;
                    layers.SelectedItem = layers.Properties.Items.Cast<AutoCadLayer>().Single(t => t.Name == "ELEC");
                    await UiThread.Until(() => origin.Nodes.Count == 1 && (origin.Nodes[0].Tag as ConfigObject)?.Name == name, name + " listed");
                }

                await Lists(source, "Sockets");
                origin.FocusedNode = origin.Nodes[0];
                // Adding the focused source configuration must put one row into the destination
                // tree.
                Find<Button>("btnAdd").PerformClick();
                Assert.Equal(1, dest.Nodes.Count);
                // Back to the project's own drawing, as the window shows it at its start: the other file's rows go.
                await Lists(ServiceBusiness.WorkingFile.CADFileFullPath, "Local");
                Assert.Equal(0, dest.Nodes.Count);
            });
        }
    }
}
