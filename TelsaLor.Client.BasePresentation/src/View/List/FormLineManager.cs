/*
 * The line types manager: the line types of a .lin file (name, description, pattern) edited in
 * place, added and removed, with new file, open, save and save as. LineType checks the name and
 * the description itself; a refused edit shows the check's message and the row keeps its value.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.Helpers;
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.Exceptions;
using TelsaLor.Client.BusinessLayer.ModelCAD.LineTypes;

namespace TelsaLor.Client.BasePresentation.View.List
{
    public class FormLineManager : BaseForm
    {
        /// <summary>
        /// New line types are named NEWLINE followed by the first free number, for example NEWLINE1
        /// or NEWLINE2. Each starts with NEW_PATTERN.
        /// </summary>
        private const string NEW_NAME = "NEWLINE";
        private const string NEW_PATTERN = ".5,-.25";
        /// <summary>
        /// Stripped from typed patterns when present at the start, compared case-insensitively.
        /// </summary>
        private const string PATTERN_START = "A,";

        private DataGridView dgvLineTypes;
        private DataGridViewTextBoxColumn colName;
        private DataGridViewTextBoxColumn colDescription;
        private DataGridViewTextBoxColumn colPattern;
        private ToolStripButton tsbSave;
        private ToolStripButton tsbSaveAs;
        private ToolStripButton tsbAdd;
        private ToolStripButton tsbRemove;

        private LineTypesFile _file;
        private bool _hasChanges;
        /// <summary>
        /// True while code writes cells, so CellValueChanged does not treat those writes as user
        /// edits.
        /// </summary>
        private bool _filling;

        public FormLineManager()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Null until a file has been created or opened.
        /// </summary>
        public LineTypesFile LineTypesFile => _file;

        public bool HasChanges => _hasChanges;

        // The message of the last refused edit, as shown to the user.
        public string LastRefusal { get; private set; }

        /// <summary>
        /// Goes through the same load path as OpenFileAsync. Only the loader and the failure
        /// message differ.
        /// </summary>
        public Task NewFileAsync(string path)
            => LoadFileAsync(() => BllLineManager.LoadNewLinFileAsync(path), Resources.WriteFileError);

        public Task OpenFileAsync(string path)
            => LoadFileAsync(() => BllLineManager.LoadLinFileAsync(path), Resources.ReadFileError);

        // Saves the open file, under another path when one is given.
        public Task SaveAsync(string path = null)
        {
            // Commits a cell still under edit first, so its CellValueChanged updates the LineType
            // before the file is written.
            dgvLineTypes.EndEdit();
            // The path is switched before the save. The callback that receives the exception puts
            // the old path back, so a failed save as leaves the file under its old path. After a
            // successful save, SetHasChanges(false) removes the star and shows the new name in the
            // title.
            var oldPath = _file.Path;
            _file.Path = path ?? oldPath;
            return Threads.RunAsync(() => BllLineManager.SaveFileAsync(_file),
                a => SetHasChanges(false), null,
                ex =>
                {
                    _file.Path = oldPath;
                    ShowMessage(Resources.WriteFileError, MessageBoxIcon.Hand);
                }, this);
        }

        private void InitializeComponent()
        {
            dgvLineTypes = new DataGridView();
            colName = new DataGridViewTextBoxColumn();
            colDescription = new DataGridViewTextBoxColumn();
            colPattern = new DataGridViewTextBoxColumn();
            ((ISupportInitialize)dgvLineTypes).BeginInit();
            SuspendLayout();

            colName.Name = "colName";
            colName.HeaderText = Resources.Name;
            colName.Width = 160;
            colDescription.Name = "colDescription";
            colDescription.HeaderText = "Description";
            colDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            colPattern.Name = "colPattern";
            colPattern.HeaderText = "Pattern";
            colPattern.Width = 220;

            dgvLineTypes.Name = "dgvLineTypes";
            dgvLineTypes.Dock = DockStyle.Fill;
            dgvLineTypes.AllowUserToAddRows = false;
            dgvLineTypes.AllowUserToDeleteRows = false;
            dgvLineTypes.BackgroundColor = System.Drawing.SystemColors.Window;
            dgvLineTypes.MultiSelect = false;
            dgvLineTypes.Columns.AddRange(colName, colDescription, colPattern);
            dgvLineTypes.CellValueChanged += dgvLineTypes_CellValueChanged;

            Controls.Add(dgvLineTypes);
            dgvLineTypes.BringToFront();
            Name = "FormLineManager";
            Text = Resources.LineManager;
            ((ISupportInitialize)dgvLineTypes).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// The buttons are kept in fields because EnableButtons toggles them. EnableButtons runs
        /// only after all four are assigned.
        /// </summary>
        protected override void ManageToolbarButtons()
        {
            AppendButton("tsbNewFile", Resources.New, Resources.New32, (s, e) => NewFile());
            AppendButton("tsbOpen", Resources.Open, Resources.Load32, (s, e) => OpenFile());
            tsbSave = AppendButton("tsbSave", Resources.Save, Resources.Save32, async (s, e) => await SaveAsync());
            tsbSaveAs = AppendButton("tsbSaveAs", "Save as", Resources.SaveNew32, (s, e) => SaveAs());
            tbsDefault.Items.Add(new ToolStripSeparator());
            tsbAdd = AppendButton("tsbAdd", "Add", Resources.Append32, (s, e) => AddLineType());
            tsbRemove = AppendButton("tsbRemove", Resources.Remove, Resources.Remove32, (s, e) => RemoveLineType());
            EnableButtons();
        }

        // The text shows beside the image.
        private ToolStripButton AppendButton(string name, string text, System.Drawing.Image img, EventHandler onClick)
        {
            var button = AppendToolBarButton(name, text, img, onClick);
            button.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            return button;
        }

        private Task LoadFileAsync(Func<Task<LineTypesFile>> load, string errorMessage)
        {
            return Threads.RunAsync(load, a =>
            {
                // On a successful load the file is replaced, the grid is rebuilt from it, and the
                // changed mark is cleared.
                _file = a.Result;
                FillGrid();
                SetHasChanges(false);
            }, null, ex => ShowMessage(errorMessage, MessageBoxIcon.Hand), this);
        }

        private void FillGrid()
        {
            // Clearing and refilling the grid raises no edits while _filling is true.
            _filling = true;
            dgvLineTypes.Rows.Clear();
            foreach (var lineType in _file.LineTypes)
            {
                AddRow(lineType);
            }

            _filling = false;
        }

        private DataGridViewRow AddRow(LineType lineType)
        {
            // Rows.Add() returns the new row's index, which is used to fetch the row itself.
            var row = dgvLineTypes.Rows[dgvLineTypes.Rows.Add()];
            row.Tag = lineType;
            ShowRow(row);
            return row;
        }

        private void ShowRow(DataGridViewRow row)
        {
            // The previous flag is restored rather than reset to false. When ShowRow runs inside
            // FillGrid, the flag must stay true until FillGrid itself ends.
            var filling = _filling;
            _filling = true;
            var lineType = (LineType)row.Tag;
            row.Cells[colName.Index].Value = lineType.Name;
            row.Cells[colDescription.Index].Value = lineType.Description;
            row.Cells[colPattern.Index].Value = lineType.Pattern;
            _filling = filling;
        }

        private void SetHasChanges(bool hasChanges)
        {
            _hasChanges = hasChanges;
            // With a file open, the title reads the LineManager text, " - ", the file name, and "
            // *" when there are unsaved changes. With no file, it is the bare LineManager text.
            Text = _file == null ? Resources.LineManager
                : $"{Resources.LineManager} - {Path.GetFileName(_file.Path)}{(hasChanges ? " *" : string.Empty)}";
            EnableButtons();
        }

        private void EnableButtons()
        {
            // tsbSave is null until ManageToolbarButtons has run. That method assigns all four
            // buttons before it calls this one.
            if (tsbSave == null)
            {
                return;
            }

            tsbSave.Enabled = tsbSaveAs.Enabled = tsbAdd.Enabled = _file != null;
            // Removing needs at least one row. This state is refreshed only when EnableButtons
            // runs, which SetHasChanges triggers after each add, remove and load.
            tsbRemove.Enabled = dgvLineTypes.Rows.Count > 0;
        }

        /// <summary>
        /// Asks only when there are unsaved changes. Without changes, no dialog is shown.
        /// </summary>
        private bool CanDiscardChanges()
            => !_hasChanges || ShowMessage(Resources.DiscardChangesObject, Resources.YouHaveChanges, MessageBoxButtons.YesNo) == DialogResult.Yes;

        private async void NewFile()
        {
            if (!CanDiscardChanges())
            {
                return;
            }

            // The save dialog proposes "LineTypes" as the name of the new file.
            using (var dialog = FileDialogs.LinSaveFileDialog("LineTypes"))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    await NewFileAsync(dialog.FileName);
                }
            }
        }

        private async void OpenFile()
        {
            if (!CanDiscardChanges())
            {
                return;
            }

            using (var dialog = FileDialogs.LinOpenFileDialog())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    await OpenFileAsync(dialog.FileName);
                }
            }
        }

        private async void SaveAs()
        {
            // The dialog proposes the current file's name without its extension.
            using (var dialog = FileDialogs.LinSaveFileDialog(Path.GetFileNameWithoutExtension(_file.Path)))
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    await SaveAsync(dialog.FileName);
                }
            }
        }

        private void AddLineType()
        {
            var names = _file.LineTypes.Select(t => t.Name).ToList();
            var number = 1;
            // Names are compared case-insensitively. With NEWLINE1 and newline2 already present,
            // the loop ends at 3 and the new name is NEWLINE3.
            while (names.Contains(NEW_NAME + number, StringComparer.OrdinalIgnoreCase))
            {
                number++;
            }

            var lineType = new LineType(NEW_NAME + number, "New line type", NEW_PATTERN);
            _file.Add(lineType);
            var row = AddRow(lineType);
            SetHasChanges(true);
            // Focuses the name cell of the new row and opens it for editing, so the user can type
            // a name at once.
            dgvLineTypes.CurrentCell = row.Cells[colName.Index];
            dgvLineTypes.BeginEdit(true);
        }

        private void RemoveLineType()
        {
            var row = dgvLineTypes.CurrentRow;
            // Nothing happens without a current row or when the user answers No.
            if (row != null && ShowMessage(Resources.RemoveConfirmation, Resources.Remove, MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                _file.Remove((LineType)row.Tag);
                dgvLineTypes.Rows.Remove(row);
                SetHasChanges(true);
            }
        }

        private void dgvLineTypes_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Writes made by code and the header row (index -1) are ignored.
            if (_filling || e.RowIndex < 0)
            {
                return;
            }

            var row = dgvLineTypes.Rows[e.RowIndex];
            var lineType = (LineType)row.Tag;
            // A null cell counts as empty, and the value is trimmed before any comparison or
            // assignment.
            var value = (row.Cells[e.ColumnIndex].Value as string ?? string.Empty).Trim();
            try
            {
                // A value equal to the current one falls through to the final else and returns, so
                // the changed mark is not set.
                if (e.ColumnIndex == colName.Index && value != lineType.Name)
                {
                    lineType.Name = value;
                }
                else if (e.ColumnIndex == colDescription.Index && value != lineType.Description)
                {
                    lineType.Description = value;
                }
                else if (e.ColumnIndex == colPattern.Index)
                {
                    // The "A," alignment field is written by the file itself.
                    if (value.StartsWith(PATTERN_START, StringComparison.OrdinalIgnoreCase))
                    {
                        // For example "A,.5,-.25" becomes ".5,-.25".
                        value = value.Substring(PATTERN_START.Length);
                    }

                    if (value == lineType.Pattern)
                    {
                        return;
                    }

                    lineType.Pattern = value;
                }
                else
                {
                    return;
                }

                SetHasChanges(true);
            }
            catch (BaseBusinessException ex)
            {
                // The refused value never reaches the LineType. Its message stays in LastRefusal.
                LastRefusal = ex.Message;
                // Once the grid has ended its edit: the row back to its value, then the message.
                BeginInvoke(new Action(() =>
                {
                    ShowRow(row);
                    ShowMessage(ex.Message);
                }));
                return;
            }

            // After an accepted edit, the row is redrawn from the LineType once the grid has ended
            // its edit. The cell then shows the trimmed value, and the pattern without "A,".
            BeginInvoke(new Action(() => ShowRow(row)));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Commits a pending cell edit, so it counts in _hasChanges before the question is
            // asked.
            dgvLineTypes.EndEdit();
            if (e.CloseReason == CloseReason.UserClosing && _hasChanges)
            {
                // The question is asked only when the user closes the window. A close for any
                // other reason goes ahead without asking.
                e.Cancel = ShowMessage(Resources.DiscardChanges, Resources.YouHaveChanges, MessageBoxButtons.YesNo) != DialogResult.Yes;
            }

            base.OnFormClosing(e);
        }
    }
}
