using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.Enum;
using TelsaLor.Client.BusinessLayer.Exceptions;

namespace TelsaLor.Client.View
{
    /// <summary>
    /// A new project from a drawing: the drawing, and optionally a project to copy parts from.
    /// </summary>
    public class DlgNewProject : Form
    {
        private readonly TextBox _drawing = new TextBox { Width = 360 };
        private readonly TextBox _source = new TextBox { Width = 360 };
        private readonly CheckBox _articles = new CheckBox { Text = "Articles and families", AutoSize = true };
        private readonly CheckBox _chapters = new CheckBox { Text = "Chapters", AutoSize = true };
        private readonly CheckBox _variables = new CheckBox { Text = "Variables", AutoSize = true };
        private readonly CheckBox _configurations = new CheckBox { Text = "Configurations", AutoSize = true };
        private readonly CheckBox _removeInvalid = new CheckBox { Text = "Drop configurations that match nothing in the drawing", AutoSize = true };

        public string DrawingFile => _drawing.Text;

        public string SourceProject => _source.Text;

        public ConfigurationCopyEnum CopyParts => string.IsNullOrEmpty(SourceProject) ? ConfigurationCopyEnum.None :
            (_articles.Checked ? ConfigurationCopyEnum.ArticlesFamilies : ConfigurationCopyEnum.None) | (_chapters.Checked ? ConfigurationCopyEnum.ConfigFam : ConfigurationCopyEnum.None) |
            (_variables.Checked ? ConfigurationCopyEnum.Variables : ConfigurationCopyEnum.None) | (_configurations.Checked ? ConfigurationCopyEnum.Configuration : ConfigurationCopyEnum.None);

        public bool RemoveInvalidComponents => _removeInvalid.Checked;

        public DlgNewProject()
        {
            Text = Resources.New;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;

            var layout = new TableLayoutPanel { ColumnCount = 3, AutoSize = true, Padding = new Padding(8) };
            AddFileRow(layout, "Drawing", _drawing, FileDialogs.CADOpenFileDialog);
            AddFileRow(layout, "Copy from project", _source, () => FileDialogs.TelsaLorOpenFileDialog());
            foreach (var check in new[] { _articles, _chapters, _variables, _configurations, _removeInvalid })
            {
                check.Checked = check != _removeInvalid;
                layout.Controls.Add(check, 1, layout.RowCount++);
            }
            var ok = new Button { Text = "OK" };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) => Accept();
            var buttons = new FlowLayoutPanel { AutoSize = true };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            layout.Controls.Add(buttons, 1, layout.RowCount++);
            Controls.Add(layout);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        private static void AddFileRow(TableLayoutPanel layout, string label, TextBox box, Func<FileDialog> dialog)
        {
            var browse = new Button { Text = "...", Width = 30 };
            browse.Click += (s, e) =>
            {
                using (var fileDialog = dialog())
                {
                    if (fileDialog.ShowDialog(layout.FindForm()) == DialogResult.OK)
                        box.Text = fileDialog.FileName;
                }
            };
            layout.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left }, 0, layout.RowCount);
            layout.Controls.Add(box, 1, layout.RowCount);
            layout.Controls.Add(browse, 2, layout.RowCount++);
        }

        private void Accept()
        {
            if (!File.Exists(DrawingFile) || (!string.IsNullOrEmpty(SourceProject) && !File.Exists(SourceProject)))
            {
                MessageBox.Show(this, Resources.OpenFileError, Resources.Error);
                return;
            }
            var project = Path.ChangeExtension(DrawingFile, BllTelsaLorFile.EXTENSION_TELSALOR);
            if (File.Exists(project) && MessageBox.Show(this, new FileTelsaLorExistsException(project).Message, Resources.Warning, MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            DialogResult = DialogResult.OK;
        }
    }
}
