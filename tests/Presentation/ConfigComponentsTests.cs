/*
 * Drives the drawing objects configuration window on a project made from the test drawing. The
 * test hit-tests the CAD view through reflection to find a socket insert on layer ELEC, then picks
 * it. It checks that the type and block filters are pre-filled and that the ELEC layer is focused.
 * It then adds two article rows and fills only the second, so the first save is refused with a
 * message box and stores nothing. After the empty row is removed, the save succeeds, and the
 * configuration is read back through the picked object's id and found in the layer tree.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Client.BasePresentation.View.List;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.CAD;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Client.DataLayer.Enum;
using Xunit;

namespace TelsaLor.Tests.Presentation
{
    /// <summary>
    /// The drawing objects configuration window on a project made from the test drawing, driven as a user does.
    /// </summary>
    public class ConfigComponentsTests
    {
        /// <summary>
        /// Walks depth-first, yielding each control before its own children; the parent itself is
        /// not part of the result. The test uses it where a control is found by type rather than by
        /// name.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// Controls.Find with searchAllChildren true, then Single, so a missing or repeated name
        /// throws and fails the test at once.
        /// </summary>
        private static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        // Clicks the view where it draws a socket insert of layer ELEC; answers the configuration the drawing gives it.
        private static Task<ConfigObject> PickSocket(CadViewControl view)
        {
            // Painter is a non-public instance property of CadViewControl, and HitTest is looked
            // up on the painter's runtime type.
            var flags = BindingFlags.NonPublic | BindingFlags.Instance;
            var painter = typeof(CadViewControl).GetProperty("Painter", flags).GetValue(view);
            var hitTest = painter.GetType().GetMethod("HitTest");
            // Refresh repaints the view immediately, before the scan starts.
            view.Refresh();
            // Probes every second pixel, row by row, with a hit tolerance of 1f; the first
            // matching point wins. A 400×300 view takes at most 200×150 = 30000 probes.
            for (var y = 0; y < view.Height; y += 2)
            {
                for (var x = 0; x < view.Width; x += 2)
                {
                    var entity = hitTest.Invoke(painter, new object[] { new Point(x, y), 1f });
                    // Only an entity whose type name is DxfInsert and whose LayerName is ELEC
                    // matches; null or any other entity keeps the scan going.
                    if (entity?.GetType().Name == "DxfInsert" && (string)entity.GetType().GetProperty("LayerName").GetValue(entity) == "ELEC")
                    {
                        // Invokes the view's non-public Pick at the found point, as a click there
                        // would.
                        typeof(CadViewControl).GetMethod("Pick", flags).Invoke(view, new object[] { new Point(x, y) });
                        var service = (CadService)typeof(CadViewControl).GetField("_service", flags).GetValue(view);
                        // Runs CADSetConfigFromEntity on the view's own _service for the same
                        // entity; the awaited ConfigObject is used at the end to look up the saved
                        // object's id.
                        return (Task<ConfigObject>)typeof(CadService).GetMethod("CADSetConfigFromEntity").Invoke(service, new[] { entity });
                    }
                }
            }
            // Reached only when no probed point hits a matching insert.
            throw new InvalidOperationException("no socket drawn");
        }

        [Fact]
        public void PickedSocketIsConfiguredWithAnArticleRow()
        {
            UiThread.Run(async () =>
            {
                await TestProject.NewFromDrawingAsync();
                // The chapter and article are stored before the window opens so they can be set on
                // the grid row later.
                var chapter = await BllConfigFamily.SaveConfigFamily(new ConfigFamily { NumberDisplay = "1", Name = "Electricity" });
                var article = await BllCompArticle.Save(new CompArticle { Code = "S16", Name = "Socket 16A", UnityType = "un", Price = 4 });

                var form = (FormListConfigComponents)WindowsInstance.Lists[ListWindowsEnum.ConfigComponents];
                form.Show();
                var layers = Find<TreeList>(form, "tlLayers");
                // Four layer nodes are what the test drawing yields once the tree has loaded.
                await UiThread.Until(() => layers.Nodes.Count == 4, "layers listed");
                var view = All(form).OfType<CadViewControl>().Single();
                await UiThread.Until(() => view.Width > 100 && view.Height > 100, "drawing view laid out");

                var picked = await PickSocket(view);
                var type = Find<ComboBoxEdit>(form, "cbType");
                var block = Find<ComboBoxEdit>(form, "cbBlockName");
                // The block combo must also be enabled, not only hold SOCKET, before the test goes
                // on.
                await UiThread.Until(() => Equals(type.SelectedItem, CadObjectTypeEnum.BlockReference) && Equals(block.SelectedItem, "SOCKET") && block.Enabled, "filters pre-filled");
                Assert.Equal("ELEC", layers.FocusedNode?.Tag?.ToString());

                Find<TextEdit>(form, "txtName").Text = "Sockets";
                // Searches every tool strip on the form for the item; Single requires exactly one
                // strip to have it.
                var addArticle = All(form).OfType<ToolStrip>().Select(t => t.Items["tsbAdArticle"]).Single(b => b != null);
                var save = All(form).OfType<ToolStrip>().Select(t => t.Items["tsbSave"]).Single(b => b != null);
                // Two rows are added but only the second is filled, which leaves row 0 empty for
                // the refused save.
                addArticle.PerformClick();
                addArticle.PerformClick();
                // The grid's data source is a BindingList, so rows are edited and removed directly
                // on it.
                var rows = (BindingList<ConfigObjectArticle>)Find<GridControl>(form, "gcConfig").DataSource;
                var row = rows[1];
                row.ConfigFamily = chapter;
                row.CompArticle = article;
                row.Quantity = 2;
                row.Length = 3;

                // With an empty row before it, the save is refused with its message.
                async Task Refused()
                {
                    Form box = null;
                    await UiThread.Until(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"))) != null, "refusal shown");
                    box.Close();
                }
                // Refused starts polling before the click, so the message box can be found and
                // closed even if PerformClick does not return while the box is open.
                var refused = Refused();
                save.PerformClick();
                await refused;
                Assert.Empty(BllConfigObject.GetAllConfigs());
                // With the empty row gone, the filled row is at index 0 and the save can pass.
                rows.RemoveAt(0);
                save.PerformClick();

                await UiThread.Until(() => BllConfigObject.GetAllConfigs().Any(), "configuration saved");
                // Found again from the picked object, as the view does on the next click.
                var saved = await BllConfigObject.LoadFullObject(BllConfigObject.GetObjectId(picked).Value);
                Assert.Equal("Sockets", saved.Name);
                var savedRow = saved.ConfigObjectArticles.Single();
                // The expected Multiplier of 6 matches Quantity 2 times Length 3.
                Assert.Equal(new object[] { "S16", 2m, 3m, 6m }, new object[] { savedRow.CompArticleCode, savedRow.Quantity, savedRow.Length, savedRow.Multiplier });
                // The layer tree updates after the save, so the test waits for the Sockets node to
                // appear under ELEC.
                await UiThread.Until(() => layers.Nodes.Single(n => n.Tag.ToString() == "ELEC").Nodes.Any(n => (n.Tag as ConfigObject)?.Name == "Sockets"), "configuration under its layer");
            });
        }
    }
}
