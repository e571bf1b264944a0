/*
 * The main window: a menu that reaches every job of the program, and the windows it opens.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.View
{
    public class FormMain : Form
    {
        private readonly MenuStrip _menu = new MenuStrip();
        private readonly ToolStripMenuItem _fileMenu = new ToolStripMenuItem("&File");

        public FormMain()
        {
            Text = AssemblyInfo.PRODUCT_NAME;
            ClientSize = new Size(1024, 700);
            StartPosition = FormStartPosition.CenterScreen;
            IsMdiContainer = true;
            _fileMenu.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, (s, e) => Close()));
            _menu.Items.Add(_fileMenu);
            MainMenuStrip = _menu;
            Controls.Add(_menu);
        }
    }
}
