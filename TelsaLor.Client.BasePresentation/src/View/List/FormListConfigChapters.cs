/*
 * Lists configuration families (chapters) in a read-only grid, sorted by their display number in
 * natural order. Data flows through BeginLoadData, GetData and EndLoadData, which binds and
 * refreshes the grid before resuming updates. In temp (picker) mode, editing is off, a row click
 * passes the row to NotifySelection, and the selection stored by SetSelectedObjectTmp is focused
 * once data exists. Excel import and export delegate to BllConfigFamily.
 */
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BasePresentation.Interfaces.List;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.Helpers;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.DataLayer.Model;
using System.Threading.Tasks;
using TelsaLor.Client.BasePresentation.Extensions;
using TelsaLor.Client.BasePresentation.Controls;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.DataLayer.Configuration;
using TelsaLor.Metadata;

namespace TelsaLor.Client.BasePresentation.View.List
{
    public partial class FormListConfigChapters : BaseListForm<ConfigFamily>, IFormList<ConfigFamily>, IImportExportExcel
    {
        /// <summary>
        /// Kept so EndLoadData can focus it after data loads; null means nothing to focus.
        /// </summary>
        private ConfigFamily _tmpSelection;

        internal FormListConfigChapters()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only in temp mode and with both selection and data present; rows match on Number, and
        /// the first match wins.
        /// </summary>
        private void SetTempSelect(ConfigFamily selection)
        {
            if (this.IsTemp)
            {
                if (selection != null && gStructure.DataSource != null)
                {
                    // Removes the filter so the target row is not hidden.
                    if (!string.IsNullOrEmpty(gvStructure.ActiveFilterString))
                        gvStructure.ClearColumnsFilter();

                    var selectedObject = (gStructure.DataSource as IEnumerable<ConfigFamily>).FirstOrDefault(t => t.Number == selection.Number);
                    if (selectedObject != null)
                        gvStructure.FocusedRowHandle = gvStructure.FindRow(selectedObject);
                }
            }
        }

        protected override void SetSelectedObjectTmp(object selectedObject)
        {
            // If the grid has no data yet, nothing is focused now; EndLoadData retries.
            this._tmpSelection = selectedObject as ConfigFamily;
            SetTempSelect(this._tmpSelection);
        }

        #region IFormList Members 

        public void Add()
        {
            base.OpenChildNew(FormWindowsEnum.ConfigChapter);
        }

        /// <summary>
        /// Inactive in temp mode. A double-click must also pass ValidateDoubleClick, while a
        /// non-double-click call skips the check. Editing needs exactly one selected row; zero or
        /// several show the message.
        /// </summary>
        public void Edit(bool isDoubleClick = false)
        {
            if (!this.IsTemp)
            {
                if (isDoubleClick && ValidateDoubleClick(gvStructure) || !isDoubleClick)
                {
                    if (gvStructure.GetSelectedRows().Count() == 1)
                        base.OpenChild(FormWindowsEnum.ConfigChapter, gvStructure.GetObjectInSelection<ConfigFamily>());
                    else
                        ShowMessage(global::TelsaLor.Client.BasePresentation.Properties.Resources.SelectOneAndOnlyOne, MessageBoxIcon.Hand);
                }
            }
        }

        public void BeginLoadData()
        {
            gStructure.BeginUpdate();
        }

        public Task<List<ConfigFamily>> GetData()
        {
            return BllConfigFamily.GetConfigFamilies();
        }

        public void EndLoadData(List<ConfigFamily> ob)
        {
            gStructure.DataSource = ob;
            gStructure.RefreshDataSource();
            // Closes the BeginUpdate from BeginLoadData, then reapplies the pending selection.
            gStructure.EndUpdate();

            SetTempSelect(_tmpSelection);
        }

        #endregion

        public Task<Tuple<List<OpenXMLExcel.SLExcelUtility.SLExcelError>, int>> ImportExcel(string filePath)
        {
            return BllConfigFamily.ImportExcel(filePath);
        }

        public Task<Tuple<List<OpenXMLExcel.SLExcelUtility.SLExcelError>, int>> ExportExcel(string filePath)
        {
            return BllConfigFamily.ExportExcel(filePath);
        }

        public string GetExportName()
        {
            return Resources.Structure;
        }

        private void gStructure_Load(object sender, EventArgs e)
        {
            // Column order is locked in picker mode.
            if (this.IsTemp)
                gvStructure.OptionsCustomization.AllowColumnMoving = false;
        }

        /// <summary>
        /// Compares NumberDisplay with the Windows logical string comparison, which reads digit
        /// runs as numbers. For example, "1.2" sorts before "1.10", where an ordinal comparison
        /// would put "1.10" first. If either row is not a ConfigFamily, e.Handled stays false and
        /// the grid sorts as usual.
        /// </summary>
        private void gvStructure_CustomColumnSort(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnSortEventArgs e)
        {
            if (e.Column == tColumnNumber)
            {
                ConfigFamily a = e.RowObject1 as ConfigFamily;
                ConfigFamily b= e.RowObject2 as ConfigFamily;
                if (a != null && b != null)
                {
                    e.Handled = true;
                    e.Result = SafeNativeMethods.StrCmpLogicalW(a.NumberDisplay, b.NumberDisplay);
                }
            }
        }

        private void gvStructure_DoubleClick(object sender, EventArgs e)
        {
            if (IsInRow(sender, e))
            {
                if (!this.IsTemp)
                    Edit(true);
            }
        }

        private void gvStructure_RowClick(object sender, DevExpress.XtraGrid.Views.Grid.RowClickEventArgs e)
        {
            if (this.IsTemp)
            {
                // The clicked row goes to NotifySelection, then is unselected so no row stays
                // selected.
                NotifySelection(gvStructure.GetRow(e.RowHandle));
                gvStructure.UnselectRow(e.RowHandle);
            }
        }

        private void gStructure_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape hides the temp window; Return runs Edit, which does nothing in temp mode.
            if (e.KeyCode == Keys.Escape)
                HideTempWindow();
            else if (e.KeyCode == Keys.Return)
                Edit();
        }

        private void gvStructure_MouseWheel(object sender, MouseEventArgs e)
        {
            // Closes any active in-place editor on each wheel turn.
            gvStructure.CloseEditor();
        }
    }
}
