// Stand-in for DevExpress reporting (DevExpress.XtraReports.UI and DevExpress.XtraPrinting, not
// served here): a report draws its own pages; the preview shows them as images (a print
// preview of Windows Forms needs an installed printer, which these machines lack) and prints
// them on the default printer when asked.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace DevExpress.XtraReports.UI
{
    // A report is a subclass that overrides DrawPage.
    public class XtraReport : Component
    {
        internal List<Image> Pages { get; } = new List<Image>();

        // Draws the pages for the preview: A4 in hundredths of an inch, one-inch margins.
        public void CreateDocument()
        {
            ClearPages();
            var more = true;
            for (var index = 0; more && index < 1000; index++)
            {
                var page = new Bitmap(827, 1169);
                page.SetResolution(100, 100);
                using (var graphics = Graphics.FromImage(page))
                {
                    graphics.Clear(Color.White);
                    more = DrawPage(graphics, new Rectangle(100, 100, 627, 969), index);
                }
                Pages.Add(page);
            }
        }

        // Draws page pageIndex (0 on) within bounds, in hundredths of an inch; returns whether another page follows.
        protected virtual bool DrawPage(Graphics graphics, Rectangle bounds, int pageIndex) => false;

        internal void Print()
        {
            using (var document = new PrintDocument { DocumentName = GetType().Name })
            {
                var index = 0;
                document.PrintPage += (s, e) => e.HasMorePages = DrawPage(e.Graphics, e.MarginBounds, index++);
                document.Print();
            }
        }

        private void ClearPages()
        {
            Pages.ForEach(p => p.Dispose());
            Pages.Clear();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ClearPages();
            base.Dispose(disposing);
        }
    }

    public class ReportPrintTool : IDisposable
    {
        private readonly XtraReport _report;
        private readonly Form _preview = new Form { WindowState = FormWindowState.Maximized, ShowInTaskbar = false, Text = "Preview" };

        public ReportPrintTool(XtraReport report)
        {
            _report = report;
        }

        public Form PreviewRibbonForm => _preview;

        public void ShowRibbonPreviewDialog()
        {
            if (_report.Pages.Count == 0)
                _report.CreateDocument();
            var pages = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true, FlowDirection = FlowDirection.TopDown, WrapContents = false, BackColor = Color.Gray };
            foreach (var page in _report.Pages)
                pages.Controls.Add(new PictureBox { Image = page, SizeMode = PictureBoxSizeMode.AutoSize, Margin = new Padding(20) });
            var print = new ToolStripButton("Print");
            print.Click += (s, e) =>
            {
                try
                {
                    _report.Print();
                }
                catch (Exception ex) when (ex is InvalidPrinterException || ex is Win32Exception)
                {
                    MessageBox.Show(_preview, ex.Message, _preview.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            };
            _preview.Controls.Add(pages);
            _preview.Controls.Add(new ToolStrip(print));
            _preview.ShowDialog();
        }

        public void Dispose() => _preview.Dispose();
    }
}

namespace DevExpress.XtraPrinting
{
    // FormListBudgets.Designer.cs imports this namespace and uses nothing of it; a report may give its page orientation with this.
    public enum PageOrientation { Portrait, Landscape }
}
