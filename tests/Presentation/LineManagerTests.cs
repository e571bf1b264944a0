/*
 * Tests the line types manager window on a .lin file written from Sample. One test adds and edits
 * rows in the grid, saves, reopens the file, and compares both the parsed line types and the exact
 * file lines. The other test enters a bad name or description and checks that the matching
 * exception's message is refused and the cell keeps its value. EditAsync types into a cell as a
 * user does, and RefuseAsync runs that edit through BeginInvoke so the modal refusal can be found
 * and closed while it is open.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Client.BasePresentation.View.List;
using TelsaLor.Client.BusinessLayer.Exceptions;
using Xunit;

namespace TelsaLor.Tests.Presentation
{
    public class LineManagerTests
    {
        /// <summary>
        /// A comment line, then for each type a "*NAME,description" header followed by its "A,..."
        /// pattern line; two types, so the grid starts with two rows.
        /// </summary>
        private static readonly string[] Sample = { ";; line types", "*DASHED,Dashed __ __ __", "A,.5,-.25", "*DOT,Dot . . . .", "A,0,-.25" };

        [Fact]
        public void LineTypesAreAddedEditedSavedAndReadAgain()
        {
            UiThread.Run(async () =>
            {
                var form = await OpenAsync();
                var grid = Grid(form);
                Click(form, "tsbAdd");
                // The added row becomes index 2, after the two read from the file.
                await UiThread.Until(() => grid.Rows.Count == 3, "line type added");
                await EditAsync(grid, 2, "colName", "BORDER2");
                await EditAsync(grid, 2, "colPattern", "A,.5,-.25,.5,-.25");
                await EditAsync(grid, 0, "colDescription", "Dashed line");
                Assert.True(form.HasChanges);
                Click(form, "tsbSave");
                await UiThread.Until(() => !form.HasChanges, "file saved");

                await form.OpenFileAsync(form.LineTypesFile.Path);
                // Types keep file order with the new one last and its default description.
                // Patterns are held without the leading "A,".
                Assert.Equal(new[] { "DASHED|Dashed line|.5,-.25", "DOT|Dot . . . .|0,-.25", "BORDER2|New line type|.5,-.25,.5,-.25" },
                    form.LineTypesFile.LineTypes.Select(t => $"{t.Name}|{t.Description}|{t.Pattern}"));
                Assert.Equal("BORDER2", grid.Rows[2].Cells["colName"].Value);
                var lines = File.ReadAllLines(form.LineTypesFile.Path);
                // The leading comment line survives the save, DASHED's header carries the edited
                // description, and BORDER2 is appended as a header plus its pattern line.
                Assert.Equal(new[] { ";; line types", "*DASHED,Dashed line", "A,.5,-.25", "*DOT,Dot . . . .", "A,0,-.25", "*BORDER2,New line type", "A,.5,-.25,.5,-.25" }, lines);
            });
        }

        [Fact]
        public void BadNamesAndDescriptionsAreRefused()
        {
            UiThread.Run(async () =>
            {
                var form = await OpenAsync();
                // Each refusal is matched against the message of a fresh instance of the exception
                // the check uses.
                await RefuseAsync(form, "colName", "SHORT", new InvalidLineNameException().Message);
                await RefuseAsync(form, "colName", "DASH$LINE", new InvalidLineNameCharactersException().Message);
                await RefuseAsync(form, "colDescription", "Dsh", new InvalidLineDescriptionException().Message);
                Assert.Equal("DASHED", form.LineTypesFile.LineTypes.First().Name);
                Assert.Equal("Dashed __ __ __", form.LineTypesFile.LineTypes.First().Description);
                // Refused edits leave the first type and the form's change flag as they were.
                Assert.False(form.HasChanges);
            });
        }

        private static async Task<FormLineManager> OpenAsync()
        {
            TestProject.InitializeService();
            // The file is placed at a new test path with its extension changed to .lin.
            var path = Path.ChangeExtension(TestProject.NewPath("lines"), ".lin");
            File.WriteAllLines(path, Sample);
            var form = (FormLineManager)WindowsInstance.Lists[ListWindowsEnum.LinesManager];
            form.Show();
            await form.OpenFileAsync(path);
            Assert.Equal(2, Grid(form).Rows.Count);
            return form;
        }

        private static DataGridView Grid(Form form) => (DataGridView)form.Controls.Find("dgvLineTypes", true).Single();

        private static void Click(Form form, string button)
            => ((ToolStrip)form.Controls.Find("tbsDefault", true).Single()).Items[button].PerformClick();

        // Types the value into the cell as a user does and leaves the cell.
        private static async Task EditAsync(DataGridView grid, int row, string column, string value)
        {
            // Making the cell current and calling BeginEdit(true) creates the editing control that
            // receives the text.
            grid.CurrentCell = grid.Rows[row].Cells[column];
            grid.BeginEdit(true);
            grid.EditingControl.Text = value;
            // EndEdit commits the value and runs the grid's validation; Task.Yield then gives
            // queued work a turn.
            grid.EndEdit();
            await Task.Yield();
        }

        // A refused edit shows the check's message, and the row keeps its value.
        private static async Task RefuseAsync(FormLineManager form, string column, string value, string message)
        {
            var grid = Grid(form);
            var old = grid.Rows[0].Cells[column].Value;
            // The edit is posted with BeginInvoke because the refusal box is modal and would block
            // this method until closed; the wait below finds it as the open modal form.
            grid.BeginInvoke(new Action(async () => await EditAsync(grid, 0, column, value)));
            Form box = null;
            await UiThread.Until(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal)) != null, "message shown");
            Assert.Equal(message, form.LastRefusal);
            box.Close();
            // Lets the message box's own loop end before anything else runs.
            await Task.Delay(50);
            // The cell is compared with its value from before the edit, which may be restored only
            // after the box closes.
            await UiThread.Until(() => Equals(old, grid.Rows[0].Cells[column].Value), "row keeps its value");
        }
    }
}
