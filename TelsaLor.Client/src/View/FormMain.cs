/*
 * The main window: a menu that reaches every job of the program, and the windows it opens as its
 * MDI children. The project's windows are enabled once a project is open.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BasePresentation.View;
using TelsaLor.Client.BusinessLayer;
using TelsaLor.Client.BusinessLayer.Service;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.View
{
    public class FormMain : Form
    {
        private readonly MenuStrip _menu = new MenuStrip();
        private readonly ToolStripMenuItem _recentMenu = new ToolStripMenuItem("Recent projects");
        private readonly ToolStripMenuItem _projectMenu = new ToolStripMenuItem("Project");
        private readonly ToolStripMenuItem _reopenDrawing;
        private readonly ToolStripMenuItem _settings;

        public FormMain()
        {
            Text = AssemblyInfo.PRODUCT_NAME;
            Icon = Resources.AppLogoIcon;
            ClientSize = new Size(1100, 720);
            StartPosition = FormStartPosition.CenterScreen;
            IsMdiContainer = true;

            var fileMenu = new ToolStripMenuItem(Resources.File);
            _reopenDrawing = new ToolStripMenuItem("Reopen drawing", Resources.Update16, (s, e) => Run(() => { ServiceBusiness.ReOpenFile(); return Task.CompletedTask; }));
            fileMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                new ToolStripMenuItem(Resources.New + "...", Resources.New32, (s, e) => NewProject()),
                new ToolStripMenuItem(Resources.Open + "...", Resources.Load32, (s, e) => OpenProject(FileDialogs.UseOpenDialogGetFileName(this))),
                _recentMenu,
                _reopenDrawing,
                new ToolStripSeparator(),
                _settings = new ToolStripMenuItem(Resources.Settings + "...", null, (s, e) => ShowSettings()),
                new ToolStripSeparator(),
                new ToolStripMenuItem(Resources.Exit, Resources.Exit32, (s, e) => Close())
            });
            fileMenu.DropDownOpening += (s, e) => FillRecentFiles();

            _projectMenu.DropDownItems.AddRange(new ToolStripItem[]
            {
                ListItem(Resources.Budgets, ListWindowsEnum.BudgetsAll),
                new ToolStripMenuItem(Resources.Budget, null, (s, e) => (WindowsInstance.Forms[FormWindowsEnum.Budget] as BaseEditForm)?.ShowAndLoadNew()),
                new ToolStripSeparator(),
                ListItem(Resources.Articles, ListWindowsEnum.CompArticles),
                ListItem(Resources.Families, ListWindowsEnum.CompArticleFamilies),
                ListItem(Resources.Structure, ListWindowsEnum.ConfigChapters),
                ListItem(Resources.Variables, ListWindowsEnum.ConfigVariables),
                new ToolStripSeparator(),
                ListItem(Resources.Components, ListWindowsEnum.ConfigComponents),
                new ToolStripMenuItem(Resources.CopyComponentLayer, Resources.CopyComponentLayers32, (s, e) => WindowsInstance.Forms[FormWindowsEnum.CloneLayer].Show())
            });
            var toolsMenu = new ToolStripMenuItem(Resources.Tools);
            toolsMenu.DropDownItems.Add(ListItem(Resources.LineManager, ListWindowsEnum.LinesManager));

            _menu.Items.AddRange(new ToolStripItem[] { fileMenu, _projectMenu, toolsMenu });
            MainMenuStrip = _menu;
            Controls.Add(_menu);
            EnableProjectWindows();
        }

        private static ToolStripMenuItem ListItem(string text, ListWindowsEnum list)
        {
            return new ToolStripMenuItem(text, null, (s, e) => WindowsInstance.Lists[list].Show());
        }

        private void ShowSettings()
        {
            using (var dialog = new DlgSettings())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (var child in MdiChildren)
                        child.Refresh();
                }
            }
        }

        private void FillRecentFiles()
        {
            _recentMenu.DropDownItems.Clear();
            foreach (var file in ServiceBusiness.GetRecentFiles())
                _recentMenu.DropDownItems.Add(new ToolStripMenuItem(file, null, (s, e) => OpenProject(file)));
            _recentMenu.Enabled = _recentMenu.DropDownItems.Count > 0;
        }

        private void NewProject()
        {
            using (var dialog = new DlgNewProject())
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    Run(() => ServiceBusiness.CreateFile(dialog.DrawingFile, dialog.SourceProject, dialog.CopyParts, dialog.RemoveInvalidComponents));
            }
        }

        internal void OpenProject(string file)
        {
            if (!string.IsNullOrEmpty(file))
                Run(() => ServiceBusiness.OpenFile(file));
        }

        /// <summary>
        /// Opens or creates a project: the windows of the previous one are closed first.
        /// </summary>
        private async void Run(Func<Task> action)
        {
            foreach (var child in MdiChildren.OfType<BaseForm>().ToList())
                child.Destroy();
            UseWaitCursor = true;
            try
            {
                await action();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            UseWaitCursor = false;
            EnableProjectWindows();
        }

        private void EnableProjectWindows()
        {
            var file = ServiceBusiness.Initialized ? ServiceBusiness.WorkingFile : null;
            _projectMenu.Enabled = _settings.Enabled = file != null;
            _reopenDrawing.Enabled = file?.HasCADFile ?? false;
            Text = file == null ? AssemblyInfo.PRODUCT_NAME : $"{AssemblyInfo.PRODUCT_NAME} - {Path.Combine(file.Directory, file.Name)}";
        }

        internal static void ShowException(Exception ex)
        {
            BllException.LogException(ex);
            MessageBox.Show(ex.Message, Resources.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
