/*
 * Tests behaviour shared by list windows. A SearchBoxInline opens its target list and takes the
 * clicked row. Variables are exported to an .xlsx file and imported into a new project, with the
 * report dialog's count checked each time. Chapters are listed in number order, and a list
 * window's position and size are saved and applied when it reopens. AnswerFileDialog answers the
 * modal file dialog from a timer, and ClickRow sends a mouse click to a grid row.
 */
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using TelsaLor.Client.BasePresentation.Controls;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BasePresentation.View;
using TelsaLor.Client.BasePresentation.View.List;
using TelsaLor.Client.BasePresentation.ViewDialog;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.BusinessConfiguration;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Client.Model;
using Xunit;

namespace TelsaLor.Tests.Presentation
{
    public class ListWindowsTests
    {
        /// <summary>
        /// Single throws unless exactly one control has the name; the as casts give null when the
        /// control is not a GridControl with a GridView.
        /// </summary>
        internal static GridView Grid(Form form, string name)
            => (form.Controls.Find(name, true).Single() as GridControl).MainView as GridView;

        /// <summary>
        /// A left click on a row of the grid, as the user makes it.
        /// </summary>
        internal static void ClickRow(GridView view, int row)
        {
            // Takes the display rectangle of column 0 in the row and clicks 2 pixels inside its
            // top-left corner. The click goes through the non-public OnMouseClick, so MouseClick
            // handlers run without real input.
            var bounds = view.GridControl.GetCellDisplayRectangle(0, row, false);
            typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(view.GridControl, new object[] { new MouseEventArgs(MouseButtons.Left, 1, bounds.X + 2, bounds.Y + 2, 0) });
        }

        [Fact]
        public void SearchBoxPicksFromItsListWindow()
        {
            UiThread.Run(async () =>
            {
                TestProject.InitializeService();
                await TestProject.OpenNewAsync();
                await BllConfigVariable.Save(new ConfigVariable { Name = "Height", Value = 2.5M });
                // The box sits on its own host form, and OnContextChanged records what it hands
                // out.
                var box = new SearchBoxInline { TargetListWindows = ListWindowsEnum.ConfigVariables, Width = 300 };
                object picked = null;
                box.OnContextChanged += t => picked = t;
                var host = new Form();
                host.Controls.Add(box);
                host.Show();

                (box.Controls.Find("btnSearch", true).Single() as Button).PerformClick();
                // The search button must have opened exactly one FormListVariables.
                var list = Application.OpenForms.OfType<FormListVariables>().Single();
                var grid = Grid(list, "gcVariables");
                await UiThread.Until(() => grid.GetRow(0) != null, "variables listed");
                ClickRow(grid, 0);

                Assert.Equal("Height", (picked as ConfigVariable)?.Name);
                // The event argument and the box's ObjectContext must be the same instance.
                Assert.Same(picked, box.ObjectContext);
                Assert.Equal("Height", box.Controls.Find("txtLabel", true).Single().Text);
            });
        }

        /// <summary>
        /// Answers the next file dialog with the given path, as the user types it and accepts.
        /// </summary>
        private static void AnswerFileDialog(string path)
        {
            // A Windows Forms timer ticks on the UI thread even while the modal dialog runs its
            // loop. That is why this helper must be called before the click that opens the dialog.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(t => t.GetType().Name == "DialogForm");
                if (dialog == null)
                    return;
                timer.Stop();
                // The file name box is the plain ComboBox whose text has no "(*." type filter. The
                // button is whichever of Save or Open the dialog shows.
                dialog.Controls.OfType<ComboBox>().Single(t => t.GetType() == typeof(ComboBox) && !t.Text.Contains("(*.")).Text = path;
                dialog.Controls.OfType<Button>().Single(t => t.Text == "Save" || t.Text == "Open").PerformClick();
            };
            timer.Start();
        }

        private static void ClickToolbar(Form form, string name)
            => (form.Controls.Find("tbsDefault", true).Single() as ToolStrip).Items[name].PerformClick();

        [Fact]
        public void ListIsExportedAndImportedWithItsReport()
        {
            UiThread.Run(async () =>
            {
                TestProject.InitializeService();
                await TestProject.OpenNewAsync();
                await BllConfigVariable.Save(new ConfigVariable { Name = "Height", Value = 2.5M });
                await BllConfigVariable.Save(new ConfigVariable { Name = "Width", Value = 1M });
                var file = System.IO.Path.ChangeExtension(TestProject.NewPath("variables"), ".xlsx");
                var list = WindowsInstance.Lists[ListWindowsEnum.ConfigVariables];
                list.Show();
                await UiThread.Until(() => Grid(list, "gcVariables").GetRow(1) != null, "variables listed");
                AnswerFileDialog(file);
                ClickToolbar(list, "tsbExport");
                await UiThread.Until(() => Application.OpenForms.OfType<DlgErrorsReport>().Any(), "export report");
                // The report's label must contain the success count formatted for the two
                // variables.
                Assert.Contains(string.Format(Resources.ExportSuccessCount, 2), Application.OpenForms.OfType<DlgErrorsReport>().Single().Controls.OfType<Label>().Single().Text);
                Application.OpenForms.OfType<DlgErrorsReport>().Single().Close();

                await TestProject.OpenNewAsync();
                // Destroying the list makes WindowsInstance.Lists hand out a new window bound to
                // the new, empty project.
                list.Destroy();
                list = WindowsInstance.Lists[ListWindowsEnum.ConfigVariables];
                list.Show();
                AnswerFileDialog(file);
                ClickToolbar(list, "tsbImport");
                await UiThread.Until(() => Application.OpenForms.OfType<DlgErrorsReport>().Any(), "import report");
                Assert.Contains(string.Format(Resources.ImportSuccessCount, 2), Application.OpenForms.OfType<DlgErrorsReport>().Single().Controls.OfType<Label>().Single().Text);
                await UiThread.Until(() => (Grid(list, "gcVariables").GetRow(1) as ConfigVariable) != null, "imported variables listed");
            });
        }

        [Fact]
        public void ChaptersAreSortedAsTheyAreRead()
        {
            UiThread.Run(async () =>
            {
                TestProject.InitializeService();
                await TestProject.OpenNewAsync();
                // Saved out of order. The expected order 1, 1.2, 1.10, 2 compares each number part
                // by value, whereas plain string order would put "1.10" before "1.2".
                foreach (var number in new[] { "1.10", "2", "1.2", "1" })
                    await BllConfigFamily.SaveConfigFamily(new ConfigFamily { NumberDisplay = number, Name = "Chapter " + number });
                var list = WindowsInstance.Lists[ListWindowsEnum.ConfigChapters];
                list.Show();
                var grid = Grid(list, "gStructure");
                await UiThread.Until(() => grid.GetRow(3) != null, "chapters listed");
                Assert.Equal(new[] { "1", "1.2", "1.10", "2" }, Enumerable.Range(0, 4).Select(t => (grid.GetRow(t) as ConfigFamily).NumberDisplay));
            });
        }

        [Fact]
        public void WindowPlaceAndSizeAreKeptAndApplied()
        {
            UiThread.Run(async () =>
            {
                TestProject.InitializeService();
                await TestProject.OpenNewAsync();
                await BllConfigVariable.Save(new ConfigVariable { Name = "Height", Value = 2.5M });
                var list = WindowsInstance.Lists[ListWindowsEnum.ConfigVariables];
                list.Show();
                await UiThread.Until(() => Grid(list, "gcVariables").GetRow(0) != null, "variables listed");
                list.Size = new System.Drawing.Size(640, 410);
                list.Location = new System.Drawing.Point(37, 53);
                // The position is stored asynchronously, so the test polls the saved window
                // position for the session user and key 40 until X is 37.
                await UiThread.Until(() => BllConfigurationWindowPosition.GetWindowPosition(SessionUser.Email, 40)?.LocationX == 37, "position saved");

                // After Destroy, the list window is a new instance, which Show places at the saved
                // location and size.
                list.Destroy();
                var reopened = WindowsInstance.Lists[ListWindowsEnum.ConfigVariables];
                Assert.NotSame(list, reopened);
                reopened.Show();
                Assert.Equal(new System.Drawing.Point(37, 53), reopened.Location);
                Assert.Equal(new System.Drawing.Size(640, 410), reopened.Size);
            });
        }
    }
}
