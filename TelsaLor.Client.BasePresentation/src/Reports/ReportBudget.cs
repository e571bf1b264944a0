/*
 * The printed budget: its header, then every chapter and article in the order of the tree, in the
 * columns of IExportReport.BindingArray (number, name, unit, quantity, price, total), and last the
 * budget's total, over as many pages as they need.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DevExpress.XtraReports.UI;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BusinessLayer.Model;
using TelsaLor.Client.DataLayer.Interfaces;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Metadata.Extensions;

namespace TelsaLor.Client.BasePresentation.Reports
{
    public class ReportBudget : XtraReport
    {
        private static readonly string[] Headers = { "No.", Resources.Name, "Unit", "Quantity", "Price", "Total" };

        // Each column's share of the page width.
        private static readonly float[] Widths = { 0.1f, 0.42f, 0.08f, 0.12f, 0.13f, 0.15f };

        private readonly Budget _budget;
        /// <summary>
        /// Rows are stored by reference: a HashSet of arrays compares identity, so only the exact
        /// arrays added here count as chapters.
        /// </summary>
        private readonly HashSet<string[]> _chapters = new HashSet<string[]>();
        private readonly Font _font = new Font(FontFamily.GenericSansSerif, 9);
        private readonly Font _bold = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Bold);
        private readonly Font _title = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold);
        /// <summary>
        /// The next row to print; it carries over from page to page and is reset on the first page,
        /// so a second print starts again at the top.
        /// </summary>
        private int _nextRow;

        /// <summary>
        /// The printed lines, each with the text of its six columns; the last one is the budget's total.
        /// </summary>
        public List<string[]> Rows { get; } = new List<string[]>();

        public ReportBudget(Budget budget)
        {
            _budget = budget;
            // Chapters come depth-first, each followed by its children, and the budget's own row
            // goes last as the total.
            AddRows(budget.BudgetFamiliesOrdered);
            Rows.Add(Cells(budget));
        }

        private void AddRows(IEnumerable<IChild> items)
        {
            foreach (var item in items)
            {
                var row = Cells(item);
                Rows.Add(row);
                if (item is IParentList parent)
                {
                    _chapters.Add(row);
                    AddRows(parent.Childs);
                }
            }
        }

        // The properties that BindingArray names; quantities as numbers, prices and totals as money.
        private static string[] Cells(IExportReport item)
        {
            var names = item.BindingArray();
            var cells = new string[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                // An empty name leaves a blank cell; any other name is read by reflection from the
                // item's own type.
                var value = string.IsNullOrEmpty(names[i]) ? null : item.GetType().GetProperty(names[i]).GetValue(item);
                // Column 3, the quantity, is a number; every other decimal is money. Both use
                // AppSettings.DecimalPlaces when the report is built.
                cells[i] = value is decimal d
                    ? (i == 3 ? d.ToNumber(AppSettings.DecimalPlaces) : d.ToCurrency(AppSettings.DecimalPlaces))
                    : value?.ToString() ?? string.Empty;
            }
            return cells;
        }

        protected override bool DrawPage(Graphics g, Rectangle bounds, int pageIndex)
        {
            // Row pitch: the font height plus 4 units of spacing.
            var line = _font.GetHeight(g) + 4;
            float y = bounds.Top;
            // Only the first page gets the title and address block; every page repeats the column
            // headers.
            if (pageIndex == 0)
            {
                _nextRow = 0;
                g.DrawString(Resources.Budget + " " + _budget.BudgetNumber + " - " + _budget.Name, _title, Brushes.Black, bounds.Left, y);
                y += _title.GetHeight(g) + 6;
                var place = string.Join(" ", new[] { _budget.BudgetCEP, _budget.BudgetCity, _budget.BudgetCountry }.Where(t => !string.IsNullOrEmpty(t)));
                foreach (var text in new[] { _budget.BudgetDate.ToShortDateString(), _budget.BudgetAddress1, place }.Where(t => !string.IsNullOrEmpty(t)))
                {
                    g.DrawString(text, _font, Brushes.Black, bounds.Left, y);
                    y += line;
                }
                y += line;
            }

            DrawRow(g, bounds, y, Headers, _bold);
            y += line;
            g.DrawLine(Pens.Black, bounds.Left, y - 2, bounds.Right, y - 2);
            for (; _nextRow < Rows.Count && y + 2 * line <= bounds.Bottom; _nextRow++)
            {
                var row = Rows[_nextRow];
                var total = _nextRow == Rows.Count - 1;
                if (total)
                {
                    g.DrawLine(Pens.Black, bounds.Left, y + 1, bounds.Right, y + 1);
                    // The total line keeps only column 5, the total, and puts its label in the
                    // name column.
                    row = new[] { string.Empty, "Total", string.Empty, string.Empty, string.Empty, row[5] };
                }
                // Contains works because row is the same array stored in _chapters. The rebuilt
                // total row is bold through the total flag instead.
                DrawRow(g, bounds, y + 3, row, total || _chapters.Contains(row) ? _bold : _font);
                y += line;
            }

            var page = (pageIndex + 1).ToString();
            g.DrawString(page, _font, Brushes.Black, bounds.Right - g.MeasureString(page, _font).Width, bounds.Bottom);
            // True while rows remain unprinted; the next page resumes at _nextRow.
            return _nextRow < Rows.Count;
        }

        private static void DrawRow(Graphics g, Rectangle bounds, float y, string[] cells, Font font)
        {
            float x = bounds.Left;
            for (int i = 0; i < cells.Length; i++)
            {
                // Each column's share of the page width, e.g. name 0.42 × 600 = 252. The last 4
                // units are left blank as a gap.
                var width = Widths[i] * bounds.Width;
                // From the quantity column on, text is right-aligned. Every cell stays on one line
                // and is cut with an ellipsis.
                using (var format = new StringFormat { Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap, Alignment = i >= 3 ? StringAlignment.Far : StringAlignment.Near })
                {
                    g.DrawString(cells[i], font, Brushes.Black, new RectangleF(x, y, width - 4, font.GetHeight(g) + 2), format);
                }
                x += width;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The report owns its three fonts and frees them with itself.
                _font.Dispose();
                _bold.Dispose();
                _title.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
