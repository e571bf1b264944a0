/*
 * Generates a budget from the drawing: the rows that the configured objects give
 * (BllGenerateBudget), shown for review, then merged into the budget being edited
 * (TreeListBudgetSync.UpdateBudget). It opens as a dialog over the budget window, which refreshes
 * its toolbar when the dialog closes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using TelsaLor.Client.BasePresentation.Extensions;
using TelsaLor.Client.BasePresentation.Helpers;
using TelsaLor.Client.BasePresentation.Interfaces.Form;
using TelsaLor.Client.BasePresentation.Models;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BusinessLayer.Service;
using TelsaLor.Client.DTO;
using TelsaLor.Client.Model;
using TelsaLor.Metadata.Const;
using TelsaLor.Metadata.Enums;

namespace TelsaLor.Client.BasePresentation.View.Form
{
    public class FormBugetGenerator : BaseForm, IFormNewWithParams
    {
        private readonly GridControl _gcGeneration = new GridControl { Name = "gcGeneration", Dock = DockStyle.Fill };
        private readonly GridView _gvGeneration = new GridView { Name = "gvGeneration" };
        private readonly Label _lblStatus = new Label { Name = "lblStatus", Dock = DockStyle.Bottom, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
        private ToolStripButton _tsbGenerate;
        private ToolStripButton _tsbUpdateBudget;
        private TreeListBudgetSync _budgetSync;
        /// <summary>
        /// Null until a generation succeeds; it gates the update button and the licence check.
        /// </summary>
        private List<DTOGenerateBudget> _rows;

        internal FormBugetGenerator()
        {
            Text = Resources.BudgetGenerator;
            ClientSize = new Size(900, 420);
            MaximizeBox = true;
            StartPosition = FormStartPosition.CenterParent;

            _gcGeneration.MainView = _gvGeneration;
            _gvGeneration.OptionsBehavior.Editable = false;
            _gvGeneration.Columns.AddRange(new[]
            {
                Column("LayerName", "Layer", 80),
                Column("ConfigObjectName", Resources.Object, 120),
                Column("ConfigFamilyNumberDisplay", "No.", 40),
                Column("ConfigFamilyName", "Chapter", 120),
                Column("CompArticleCode", "Code", 60),
                Column("CompArticleName", "Article", 160),
                Column("CompArticleUnit", "Unit", 40),
                Column("Count", "In the drawing", 80),
                Column("Multiplier", "Multiplier", 70),
                Column("QuantityAutomatic", "Quantity", 70),
                Column("Price", "Price", 70)
            });
            // Counts and quantities show as numbers; Price, the last column, shows as money.
            foreach (var name in new[] { "Count", "Multiplier", "QuantityAutomatic" })
            {
                _gvGeneration.Columns.Single(c => c.FieldName == name).ApplyNumbersFormat();
            }
            _gvGeneration.Columns.Last().ApplyCurrencyFormat();

            Controls.Add(_gcGeneration);
            Controls.Add(_lblStatus);
            // WinForms docks the front control last, so the grid fills what the bottom-docked
            // label leaves.
            _gcGeneration.BringToFront();
        }

        private static GridColumn Column(string fieldName, string caption, int width)
        {
            return new GridColumn { Name = "gc" + fieldName, FieldName = fieldName, Caption = caption, Width = width };
        }

        protected override void ManageToolbarButtons()
        {
            // The buttons exist only from here on, so EnableButtons does nothing before this call.
            _tsbGenerate = AppendToolBarButton("tsbGenerate", Resources.Generate, Resources.GerarOrcamento32, (s, e) => Generate());
            _tsbUpdateBudget = AppendToolBarButton("tsbUpdateBudget", Resources.BudgetRefresher, Resources.Update32, (s, e) => UpdateBudget());
            tbsDefault.ForeColor = Color.Black;
            // Matches the buttons to a generation that may already have finished.
            EnableButtons(_rows != null);
        }

        /// <summary>
        /// Opens over the budget window whose tree parameter[0] (a TreeListBudgetSync) syncs, and
        /// generates the rows at once.
        /// </summary>
        public void ShowAndLoadNew(params object[] parameter)
        {
            // Without a TreeListBudgetSync argument, _budgetSync stays null and updating stays
            // disabled.
            _budgetSync = parameter?.FirstOrDefault() as TreeListBudgetSync;
            var budgetForm = BudgetForm();
            // Generation starts before the modal dialog opens, and its results arrive while it is
            // shown.
            Generate();
            // The owner is the budget window's MDI parent when it has one, else the budget window,
            // else none.
            ShowDialog(budgetForm?.MdiParent ?? budgetForm);
            // The next generation opens a new dialog (WindowManager makes one for a disposed window).
            Dispose();
        }

        private FormBudget BudgetForm()
        {
            // The open budget window whose TreeListBudget is _budgetSync.
            return Application.OpenForms.OfType<FormBudget>().FirstOrDefault(f => f.TreeListBudget == _budgetSync);
        }

        private void Generate()
        {
            // Clears the previous results and locks the buttons. The onFinally below unlocks them
            // even after a failure.
            _rows = null;
            _gcGeneration.DataSource = null;
            EnableButtons(false);
            _lblStatus.Text = Resources.Loading;
            Threads.RunAsync(() => BllGenerateBudget.GenerateAsync(ServiceBusiness.Instance), a =>
            {
                // The dialog may be closed and disposed before the work ends.
                if (IsDisposed)
                {
                    return;
                }
                _rows = a.Result;
                _gcGeneration.DataSource = _rows;
                _lblStatus.Text = IsOverLicenseLimit() ? Resources.DemoVersionIsLimited : Resources.LoadingComplete;
            }, () => EnableButtons(true));
        }

        private void EnableButtons(bool enable)
        {
            if (_tsbGenerate != null)
            {
                _tsbGenerate.Enabled = enable;
                // Updating needs rows, a budget to merge into, and a result within the licence
                // limit.
                _tsbUpdateBudget.Enabled = enable && _rows != null && _budgetSync != null && !IsOverLicenseLimit();
            }
        }

        // Without a paid licence a budget holds at most MAX_BUDGET_PRODUCTS articles: the lines that
        // the merge keeps (hand-made, or with a manual quantity) and those it adds.
        private bool IsOverLicenseLimit()
        {
            var license = SessionUser.LicenseType;
            // Pro and Subscription licences are never over the limit, and neither is a missing row
            // set or budget.
            if (_rows == null || _budgetSync?.Budget == null || license == LicenseTypeEnum.Pro || license == LicenseTypeEnum.Subscription)
            {
                return false;
            }
            // Example: 95 lines are kept and the rows give 7 distinct chapter-and-code pairs, 3 of
            // them already kept. That gives 95 + 4 = 99 against MAX_BUDGET_PRODUCTS.
            var kept = _budgetSync.Budget.BudgetCompArticles.Where(t => !t.IsGenerated || t.QuantityManual != 0).ToList();
            var added = _rows.Select(r => new { r.ConfigFamilyNumber, r.CompArticleCode }).Distinct()
                .Count(r => !kept.Any(t => t.CompArticleCode == r.CompArticleCode && t.BudgetFamily?.Number == r.ConfigFamilyNumber));
            return kept.Count + added > LicenseLimitations.MAX_BUDGET_PRODUCTS;
        }

        private void UpdateBudget()
        {
            // Rechecks the same conditions as the button, since a call here does not depend on its
            // state.
            if (_rows == null || _budgetSync == null || IsOverLicenseLimit())
            {
                return;
            }
            _budgetSync.UpdateBudget(_rows);
            var budgetForm = BudgetForm();
            if (budgetForm != null)
            {
                // Flags the budget window as having unsaved changes after the merge.
                budgetForm.HasChanges = true;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
