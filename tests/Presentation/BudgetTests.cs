/*
 * Drives the budget screens through their controls: buttons are clicked, tree cells typed into and
 * pickers answered by clicking grid rows, with UiThread.Until waiting for each effect. The helpers
 * find controls by name, flatten control and node trees, and raise protected Control events by
 * reflection. The tests cover editing totals, saving and reopening, chapter numbering, generation
 * from the drawing run more than once, the article limit without a licence, and the report's rows.
 * AppSettings flags changed by a test are reset in finally blocks because they are static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Client.BasePresentation.Reports;
using TelsaLor.Client.BasePresentation.View;
using TelsaLor.Client.BasePresentation.View.Form;
using TelsaLor.Client.BasePresentation.View.List;
using TelsaLor.Client.BasePresentation.ViewDialog;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.Model;
using TelsaLor.Client.BusinessLayer.Service;
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Client.Model;
using TelsaLor.Metadata.Enums;
using TelsaLor.Metadata.Extensions;
using TelsaLor.Metadata.Interfaces;
using Xunit;

namespace TelsaLor.Tests.Presentation
{
    /// <summary>
    /// The budget editor, its generator and its report, driven as a user does on a project made from the test drawing.
    /// </summary>
    public class BudgetTests
    {
        // Chapters 1 Electricity and 2 Walls; the drawing's sockets x2 and lines x1.5 (manual lengths of 1) in 1, its walls x Height 3 in 2.
        private static async Task NewProjectAsync()
        {
            // The project is made from the test drawing, whose sockets, ELEC lines and WALLS
            // polylines the generator measures against these configurations.
            await TestProject.NewFromDrawingAsync();
            var electricity = await BllConfigFamily.SaveConfigFamily(new ConfigFamily { NumberDisplay = "1", Name = "Electricity" });
            var walls = await BllConfigFamily.SaveConfigFamily(new ConfigFamily { NumberDisplay = "2", Name = "Walls" });
            var manual = BllConfigVariable.GetManualVariable();
            var height = await BllConfigVariable.Save(new ConfigVariable { Name = "Height", Value = 3 });
            foreach (var (config, chapter, article, quantity, variable) in new[]
            {
                (new ConfigObject { Name = "Sockets", LayerName = "ELEC", Type = CadObjectTypeEnum.BlockReference, BlockName = "SOCKET" }, electricity, new CompArticle { Code = "S16", Name = "Socket 16A", UnityType = "un", Price = 4 }, 2m, manual),
                (new ConfigObject { Name = "Cables", LayerName = "ELEC", Type = CadObjectTypeEnum.Line }, electricity, new CompArticle { Code = "CAB", Name = "Cable", UnityType = "m", Price = 1.5m }, 1.5m, manual),
                (new ConfigObject { Name = "Walls", LayerName = "WALLS", Type = CadObjectTypeEnum.Polyline }, walls, new CompArticle { Code = "PNT", Name = "Paint", UnityType = "m2", Price = 2 }, 1m, height)
            })
            {
                // Each article is saved first so the row holds the stored one; rows on the manual
                // variable get Length 1, and the others get the variable's value, 3 for Height.
                config.ConfigObjectArticles.Add(new ConfigObjectArticle { ConfigFamily = chapter, CompArticle = await BllCompArticle.Save(article), Quantity = quantity, ConfigVariable = variable, Length = variable.ManualVariable ? 1 : variable.Value });
                await BllConfigObject.Save(config);
            }
        }

        /// <summary>
        /// Searches every descendant by name, and Single fails unless exactly one control has that
        /// name.
        /// </summary>
        private static T Find<T>(Control parent, string name = "tvListBudget") where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>
        /// Depth-first list of every descendant control, each one before its children.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// The same flattening for tree nodes, with parents before their children.
        /// </summary>
        private static TreeListNode[] Nodes(IEnumerable<TreeListNode> nodes) => nodes.SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes))).ToArray();

        private static TreeListNode Line(TreeList tree, string code) => Nodes(tree.Nodes).Single(n => (n.Tag as BudgetCompArticle)?.CompArticleCode == code);

        /// <summary>
        /// Items[name] is null on toolstrips that lack the item, so the single non-null result is
        /// the button; a name found on two toolstrips fails.
        /// </summary>
        private static ToolStripItem Button(Control parent, string name) => All(parent).OfType<ToolStrip>().Select(t => t.Items[name]).Single(b => b != null);

        // As a user clicks: an enabled button only (Mono's PerformClick does not ask).
        private static void Click(Control parent, string name)
        {
            Assert.True(Button(parent, name).Enabled, name);
            Button(parent, name).PerformClick();
        }

        /// <summary>
        /// Finds the protected On… method of Control whose parameter has e's type and calls it, as
        /// the control would when the event really happens.
        /// </summary>
        private static void Raise(Control control, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(control, new object[] { e });

        // Clicks the row that fits in the list that a picker opened.
        private static async Task PickAsync<TList>(Func<object, bool> fits) where TList : BaseForm
        {
            TList list = null;
            // Waits for a visible list of that type flagged IsTemp, the one the picker opened.
            await UiThread.Until(() => (list = Application.OpenForms.OfType<TList>().FirstOrDefault(f => f.IsTemp && f.Visible)) != null, typeof(TList).Name);
            var grid = All(list).OfType<GridControl>().First();
            var view = (GridView)grid.MainView;
            var row = -1;
            // Rows may load after the form shows, so the index of the first row that fits is
            // polled for; -1 means none has appeared yet.
            await UiThread.Until(() => (row = Enumerable.Range(0, view.DataRowCount).Where(i => fits(view.GetRow(i))).DefaultIfEmpty(-1).First()) >= 0, "row to pick");
            var cell = grid.GetCellDisplayRectangle(0, row, false);
            // A left click 5 pixels inside the row's first cell picks that row.
            Raise(grid, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, cell.X + 5, cell.Y + 5, 0));
        }

        // Opens the tree's editor (F2) on the node's cell of the field.
        private static TextEdit Edit(TreeList tree, TreeListNode node, string field)
        {
            // Closing any open editor first commits the cell that was being edited.
            tree.CloseEditor();
            tree.FocusedNode = node;
            // Walks the current cell along the focused row, column by column from 0, until the
            // column for the field has focus.
            for (var i = 0; tree.FocusedColumn?.FieldName != field; i++)
                tree.CurrentCell = tree[i, tree.CurrentCell.RowIndex];
            Raise(tree, "OnKeyDown", new KeyEventArgs(Keys.F2));
            // F2 opens the in-place editor, which is then the tree's only TextEdit child.
            return tree.Controls.OfType<TextEdit>().Single();
        }

        private static void Type(TreeList tree, TreeListNode node, string field, string text)
        {
            Edit(tree, node, field).Text = text;
            // CloseEditor writes the typed text into the node's object, and the totals the tests
            // then read change with it.
            tree.CloseEditor();
        }

        /// <summary>
        /// Clicks the first Label inside the editor, which opens the article list for Name and the
        /// long-text dialog for Description.
        /// </summary>
        private static void ClickEditorButton(TextEdit editor) => Raise(editor.Controls.OfType<Label>().First(), "OnClick", EventArgs.Empty);

        private static async Task<FormBudget> NewBudgetAsync()
        {
            var list = WindowsInstance.Lists[ListWindowsEnum.BudgetsAll];
            list.Show();
            // The list must finish loading before New is clicked.
            await UiThread.Until(() => list.HasLoaded, "budgets list");
            Click(list, "tsbNew");
            var form = (FormBudget)WindowsInstance.Forms[FormWindowsEnum.Budget];
            // The budget form is shared through WindowsInstance, and it is ready once it has a
            // DataSource and is visible.
            await UiThread.Until(() => form.DataSource != null && form.Visible, "new budget");
            return form;
        }

        private static async Task<TreeListNode> AddArticleAsync(FormBudget form, string code)
        {
            var tree = Find<TreeList>(form);
            Click(form, "tsbAdArticle");
            // The line just added is the focused node.
            var node = tree.FocusedNode;
            ClickEditorButton(Edit(tree, node, "Name"));
            await PickAsync<FormListCompArticles>(r => ((CompArticle)r).Code == code);
            // The node's tag takes the picked article's code once the pick has been applied.
            await UiThread.Until(() => (node.Tag as BudgetCompArticle)?.CompArticleCode == code, "article picked");
            return node;
        }

        // Saves with a name and a number, closes, and reopens the budget from the budgets list.
        private static async Task<FormBudget> SaveAndReopenAsync(FormBudget form, string number)
        {
            Find<TextEdit>(form, "txtBudgetName").Text = "House";
            Find<TextEdit>(form, "txtBudgetNumber").Text = number;
            Click(form, "tsbSave");
            // The save is done when no changes remain and CreateDate has been set.
            await UiThread.Until(() => !form.HasChanges && form.DataSource.CreateDate.HasValue, "saved");
            var id = form.DataSource.BudgetId;
            form.Close();
            var list = (FormListBudgets)WindowsInstance.Lists[ListWindowsEnum.BudgetsAll];
            var grid = Find<GridControl>(list, "gControlLoadBudget");
            var view = (GridView)grid.MainView;
            var row = -1;
            // Finds the saved budget's row by id, waiting until the list shows it.
            await UiThread.Until(() => (row = Enumerable.Range(0, view.DataRowCount).Where(i => ((Budget)view.GetRow(i)).BudgetId == id).DefaultIfEmpty(-1).First()) >= 0, "budget listed");
            grid.CurrentCell = grid[0, row];
            // Edit opens the row under the current cell in the shared budget form.
            list.Edit();
            form = (FormBudget)WindowsInstance.Forms[FormWindowsEnum.Budget];
            await UiThread.Until(() => form.DataSource?.BudgetId == id, "budget reopened");
            return form;
        }

        // Clicks the budget's generate button and drives the generator dialog, which is closed in any case.
        private static async Task WithGeneratorAsync(FormBudget form, Action<FormBugetGenerator> drive)
        {
            async Task Drive()
            {
                FormBugetGenerator generator = null;
                try
                {
                    // The dialog is ready once it is visible and tsbGenerate is enabled.
                    await UiThread.Until(() => (generator = Application.OpenForms.OfType<FormBugetGenerator>().FirstOrDefault(f => f.Visible)) != null && Button(generator, "tsbGenerate").Enabled, "generated rows");
                    drive(generator);
                }
                finally
                {
                    if (generator?.Visible == true)
                        generator.Close();
                }
            }
            // Drive starts before the click, so its wait for the dialog is already pending while
            // the click runs; its finally block closes the dialog even when drive fails, so the
            // click can finish.
            var driving = Drive();
            Click(form, "tsbRefresh");
            await driving;
        }

        /// <summary>
        /// tsbUpdateBudget writes the generated rows into the budget.
        /// </summary>
        private static Task GenerateAsync(FormBudget form) => WithGeneratorAsync(form, generator => Click(generator, "tsbUpdateBudget"));

        /// <summary>
        /// One string per node, sorted ordinally so the result does not depend on tree order; 0.##
        /// drops trailing zeros, so 0 prints as 0 and 1.50 as 1.5.
        /// </summary>
        private static string[] Lines(TreeList tree) => Nodes(tree.Nodes).Select(n => n.Tag is BudgetCompArticle a
            ? $"{a.Number} {a.CompArticleCode} {a.QuantityAutomatic:0.##} {a.QuantityManual:0.##} {a.Total:0.##} {(a.IsGenerated ? "generated" : "manual")}"
            : $"{((BudgetFamily)n.Tag).NumberDisplay} {((BudgetFamily)n.Tag).Name} {((BudgetFamily)n.Tag).Total:0.##}").OrderBy(t => t, StringComparer.Ordinal).ToArray();

        [Fact]
        public void BudgetIsEditedSavedAndReopenedWithTheSameTotals()
        {
            UiThread.Run(async () =>
            {
                await NewProjectAsync();
                var form = await NewBudgetAsync();
                var tree = Find<TreeList>(form);
                Click(form, "tsbAddFamily");
                await PickAsync<FormListConfigChapters>(r => ((ConfigFamily)r).NumberDisplay == "1");
                var chapter = (BudgetFamily)tree.FocusedNode.Tag;
                var socket = await AddArticleAsync(form, "S16");
                // Three sockets at 5 make 15; ten metres of cable at 1.5 add 15 more, 30 in all.
                Type(tree, socket, "QuantityManual", "3");
                Type(tree, socket, "Price", "5");
                Assert.Equal(15, chapter.Total);
                Type(tree, await AddArticleAsync(form, "CAB"), "QuantityManual", "10");
                Assert.Equal(30m.ToCurrency(AppSettings.DecimalPlaces), Find<TextEdit>(form, "txtTotalBudget").Text);
                tree.FocusedNode = socket;
                // With the socket removed, only the cable's 15 remains, and the cable keeps its
                // number 1.2.
                Click(form, "tsbRemoveInline");
                Assert.Equal(new[] { "1 Electricity 15", "1.2 CAB 0 10 15 manual" }, Lines(tree));
                Assert.Equal(15, form.DataSource.BudgetTotal);

                async Task Describe()
                {
                    DlgLongTextInput dialog = null;
                    await UiThread.Until(() => (dialog = Application.OpenForms.OfType<DlgLongTextInput>().FirstOrDefault()) != null, "description dialog");
                    dialog.Controls.OfType<TextBox>().Single().Text = "Sockets and cables";
                    dialog.DialogResult = DialogResult.OK;
                }
                // The dialog handler starts before the editor's button is clicked, so it is
                // already waiting when the dialog opens.
                var described = Describe();
                ClickEditorButton(Edit(tree, tree.Nodes[0], "Description"));
                await described;
                Assert.Equal("Sockets and cables", chapter.Description);

                // Name and number are required: nothing is saved without them.
                Click(form, "tsbSave");
                // The pause gives any save time to happen, so an empty list shows that nothing was
                // saved.
                await Task.Delay(300);
                Assert.Empty(await BllBudget.GetBudgetsAsync());

                form = await SaveAndReopenAsync(form, "B1");
                Assert.Equal(new[] { "1 Electricity 15", "1.2 CAB 0 10 15 manual" }, Lines(Find<TreeList>(form)));
                Assert.Equal("Sockets and cables", form.DataSource.BudgetFamilies.Single().Description);
                Assert.Equal(15, form.DataSource.BudgetTotal);
            });
        }

        [Fact]
        public void SubchapterKeepsItsNumberBesideTheLinesOfItsChapter()
        {
            UiThread.Run(async () =>
            {
                await NewProjectAsync();
                await BllConfigFamily.SaveConfigFamily(new ConfigFamily { NumberDisplay = "1.1", Name = "Lighting" });
                var form = await NewBudgetAsync();
                var tree = Find<TreeList>(form);
                Click(form, "tsbAddFamily");
                await PickAsync<FormListConfigChapters>(r => ((ConfigFamily)r).NumberDisplay == "1");
                await AddArticleAsync(form, "S16");
                Click(form, "tsbAddFamily");
                await PickAsync<FormListConfigChapters>(r => ((ConfigFamily)r).NumberDisplay == "1.1");
                await UiThread.Until(() => (tree.FocusedNode?.Tag as BudgetFamily)?.Name == "Lighting", "subchapter added");
                // The sub-chapter shows 1.1 even though the S16 line added earlier under chapter 1
                // is also numbered 1.1.
                Assert.Equal("1.1", ((BudgetFamily)tree.FocusedNode.Tag).NumberDisplay);
            });
        }

        [Fact]
        public void GenerationRunTwiceKeepsHandMadeLinesAndDoublesNothing()
        {
            UiThread.Run(async () =>
            {
                await NewProjectAsync();
                var form = await NewBudgetAsync();
                var tree = Find<TreeList>(form);
                // The debug layer setting is shared, so it is switched off again in the finally
                // block.
                AppSettings.CreateDebugLayer = true;
                try
                {
                    await GenerateAsync(form);
                }
                finally
                {
                    AppSettings.CreateDebugLayer = false;
                }
                // Generation drew the DEBUG_QUANTITIES layer into the drawing.
                Assert.Contains("DEBUG_QUANTITIES", (await ServiceBusiness.Instance.CADGetAllLayersAsync()).Select(l => l.Name));
                // Sockets 3 x 2, lines 16 x 1.5, walls 35.42 x 3.
                Assert.Equal(new[] { "1 Electricity 60", "1.1 CAB 24 0 36 generated", "1.2 S16 6 0 24 generated", "2 Walls 212.52", "2.1 PNT 106.26 0 212.52 generated" }, Lines(tree));
                // The generated rows are not saved yet.
                Assert.True(form.HasChanges);

                // A hand-made line in chapter 2 and a manual quantity on the generated sockets.
                tree.FocusedNode = Line(tree, "PNT");
                Type(tree, await AddArticleAsync(form, "CAB"), "QuantityManual", "5");
                Type(tree, Line(tree, "S16"), "QuantityManual", "1");
                // S16 becomes (6 + 1) × 4 = 28, so Electricity is 36 + 28 = 64; the new line is 5
                // × 1.5 = 7.5, so Walls is 212.52 + 7.5 = 220.02.
                var edited = new[] { "1 Electricity 64", "1.1 CAB 24 0 36 generated", "1.2 S16 6 1 28 generated", "2 Walls 220.02", "2.1 PNT 106.26 0 212.52 generated", "2.2 CAB 0 5 7.5 manual" };
                Assert.Equal(edited, Lines(tree));

                // Running generation again, before and after saving and reopening, neither
                // duplicates generated lines nor drops the hand-made one.
                await GenerateAsync(form);
                Assert.Equal(edited, Lines(tree));
                form = await SaveAndReopenAsync(form, "B2");
                tree = Find<TreeList>(form);
                Assert.Equal(edited, Lines(tree));
                await GenerateAsync(form);
                Assert.Equal(edited, Lines(tree));
                // 64 + 220.02 = 284.02.
                Assert.Equal(284.02m, form.DataSource.BudgetTotal);
            });
        }

        [Fact]
        public void EleventhArticleIsRefusedWithoutALicence()
        {
            UiThread.Run(async () =>
            {
                await NewProjectAsync();
                // The session has no licence, and here that stops a budget at ten article lines.
                Assert.Equal(LicenseTypeEnum.None, SessionUser.LicenseType);
                var form = await NewBudgetAsync();
                Click(form, "tsbAddFamily");
                await PickAsync<FormListConfigChapters>(r => ((ConfigFamily)r).NumberDisplay == "1");
                for (var i = 0; i < 10; i++)
                    Click(form, "tsbAdArticle");
                // After ten lines the add button is disabled.
                Assert.False(Button(form, "tsbAdArticle").Enabled);

                // Nor may generation add its three articles to these ten.
                await WithGeneratorAsync(form, generator =>
                {
                    // The generator still lists its three rows but will not apply them.
                    Assert.Equal(3, ((GridView)Find<GridControl>(generator, "gcGeneration").MainView).DataRowCount);
                    Assert.False(Button(generator, "tsbUpdateBudget").Enabled);
                });
                Assert.Equal(10, form.DataSource.BudgetCompArticles.Count);
            });
        }

        [Fact]
        public void ReportListsEveryLineWithItsTotal()
        {
            // Built in memory, with no project or form.
            var budget = new Budget { Name = "House", BudgetNumber = "B1", BudgetDate = new DateTime(2024, 5, 1), BudgetCity = "Porto" };
            // Adds the child under parent, where null means the top level, and then sets its
            // index.
            T Add<T>(T child, BudgetFamily parent, int index) where T : IAutoNumber
            {
                budget.AddChild(child, parent);
                child.Index = index;
                return child;
            }
            var sockets = Add(new BudgetFamily { Name = "Sockets" }, Add(new BudgetFamily { Name = "Electricity" }, null, 1), 1);
            var walls = Add(new BudgetFamily { Name = "Walls" }, null, 2);
            // Socket 3 × 4 = 12 and Plug 2 × 1.5 = 3 make Sockets and Electricity 15; Paint 10 × 2
            // = 20 makes Walls 20; the last row is the grand total, 35.
            foreach (var (family, index, name, quantity, price) in new[] { (sockets, 1, "Socket", 3m, 4m), (sockets, 2, "Plug", 2m, 1.5m), (walls, 1, "Paint", 10m, 2m) })
            {
                var line = Add(new BudgetCompArticle { Name = name, UnityType = "un" }, family, index);
                line.QuantityManual = quantity;
                line.Price = price;
            }

            string Money(decimal d) => d.ToCurrency(AppSettings.DecimalPlaces);
            string Number(decimal d) => d.ToNumber(AppSettings.DecimalPlaces);
            using (var report = new ReportBudget(budget))
            {
                // Each row holds number, name, unit, quantity, price and total, and chapter rows
                // leave unit, quantity and price empty.
                Assert.Equal(new[]
                {
                    $"1|Electricity||||{Money(15)}", $"1.1|Sockets||||{Money(15)}", $"1.1.1|Socket|un|{Number(3)}|{Money(4)}|{Money(12)}",
                    $"1.1.2|Plug|un|{Number(2)}|{Money(1.5m)}|{Money(3)}", $"2|Walls||||{Money(20)}", $"2.1|Paint|un|{Number(10)}|{Money(2)}|{Money(20)}", $"|||||{Money(35)}"
                }, report.Rows.Select(r => string.Join("|", r)));
                // Only checks that the report document can be built from these rows without an
                // error.
                report.CreateDocument();
            }
        }
    }
}
