/*
 * Shows budgets in a read-only DevExpress grid and opens the budget window to create or edit them.
 * Loading happens in steps: BeginLoadData suspends grid updates, GetData fetches the budgets
 * asynchronously, and EndLoadData binds the list and resumes updates. When IsTemp is set, the form
 * acts as a picker: row clicks report the clicked budget through NotifySelection, and editing is
 * turned off.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Extensions;
using TelsaLor.Client.BasePresentation.Interfaces.List;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.DataLayer.Model;

using DevExpress.XtraBars;
using DevExpress.XtraGrid.Views.Grid;

namespace TelsaLor.Client.BasePresentation.View.List
{
    public partial class FormListBudgets : BaseListForm<Budget>, IFormList<Budget>
    {
        /// <summary>
        /// Constructor
        /// </summary>

        internal FormListBudgets()
        {
            InitializeComponent();
            Text = Resources.Budgets;
        }

        #region IBaseListPage<Budget> Members
        public void Add()
        {
            OpenChildNew(FormWindowsEnum.Budget);
        }

        public void Edit(bool isDoubleClick = false)
        {
            if (!IsTemp)
            {
                // A double-click must also pass ValidateDoubleClick. A call with isDoubleClick
                // false, such as from the Enter key, skips that check.
                if ((isDoubleClick && ValidateDoubleClick(gViewLoadBudget)) || !isDoubleClick)
                {
                    var model = gViewLoadBudget.GetObjectInSelection<Budget>();
                    // A null result means no single row is selected, so the user is told to pick
                    // exactly one.
                    if (model != null)
                    {
                        OpenChildFromKey<Guid>(FormWindowsEnum.Budget, model.BudgetId);
                    }
                    else
                    {
                        ShowMessage(Resources.SelectOneAndOnlyOne, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        public void BeginLoadData()
        {
            // This must be paired with the EndUpdate in EndLoadData, or the grid stays frozen.
            gControlLoadBudget.BeginUpdate();
        }

        public Task<List<Budget>> GetData()
        {
            return BllBudget.GetBudgetsAsync();
        }

        public void EndLoadData(List<Budget> ob)
        {
            gControlLoadBudget.DataSource = ob;
            // Calling RefreshDataSource makes the grid reread the list even when a list was bound
            // before.
            gControlLoadBudget.RefreshDataSource();
            gControlLoadBudget.EndUpdate();

            // Creating and updating budgets need a CAD file in the working file. Nothing here
            // turns the two buttons back on.
            if (!BusinessLayer.Service.ServiceBusiness.WorkingFile.HasCADFile)
            {
                tsbNew.Enabled = false;
                tsbUpdate.Enabled = false;
            }
            
        }        
        #endregion

        #region Eventos
        private void FormListBudgets_Load(object sender, EventArgs e)
        {
            if (IsTemp)
            {
                gViewLoadBudget.OptionsCustomization.AllowColumnMoving = false;
            }
        }

        private void gViewLoadBudget_DoubleClick(object sender, EventArgs e)
        {
            if (IsInRow(sender, e))
            {
                if (!IsTemp) Edit(true);
            }
        }

        private void gViewLoadBudget_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                Edit();
            }
        }

        private void gViewLoadBudget_RowClick(object sender, RowClickEventArgs e)
        {
            if (IsTemp)
            {
                NotifySelection(this.gViewLoadBudget.GetRow(e.RowHandle));
                // The row is deselected after it is reported, so it does not stay highlighted in
                // picker mode.
                this.gViewLoadBudget.UnselectRow(e.RowHandle);
            }
        }

        private void gViewLoadBudget_MouseWheel(object sender, MouseEventArgs e)
        {
            gViewLoadBudget.CloseEditor();
        }
        #endregion
    }
}
