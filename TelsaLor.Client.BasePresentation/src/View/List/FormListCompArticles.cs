/*
 * Lists comp articles in a read-only grid, sorted by code, with a text-contains filter row.
 * Loading goes through BeginLoadData, which suspends grid updates, then GetData, which returns the
 * business-layer task, then EndLoadData, which binds the list and resumes updates. That order
 * matters because EndUpdate must match the earlier BeginUpdate. In temp (picker) mode, editing is
 * off, a row click hands the row to NotifySelection, and a selection stored by
 * SetSelectedObjectTmp is focused once data exists. Excel import and export pass straight to
 * BllCompArticle.
 */
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BasePresentation.Interfaces.List;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.Helpers;
using TelsaLor.Client.BusinessLayer.Business;
using DevExpress.XtraEditors.Repository;
using TelsaLor.Client.DataLayer.Model;
using System.Threading.Tasks;
using TelsaLor.Client.BasePresentation.Extensions;
using TelsaLor.Client.BasePresentation.Controls;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Metadata;
using DevExpress.XtraGrid.Columns;

namespace TelsaLor.Client.BasePresentation.View.List
{
    public partial class FormListCompArticles : BaseListForm<TelsaLor.Client.DataLayer.Model.CompArticle>, IFormList<CompArticle>, IImportExportExcel
    {
        /// <summary>
        /// Created in ManageToolbarButtons; opens the comp article families list.
        /// </summary>
        protected ToolStripButton tsbCompFamilies;
        /// <summary>
        /// Selection kept from SetSelectedObjectTmp so EndLoadData can focus it again once data
        /// arrives; null means nothing to focus.
        /// </summary>
        private CompArticle _tmpSelection;

        internal FormListCompArticles()
        {

            InitializeComponent();

            #region Format
            gColumnPrice.ApplyCurrencyFormat();
            #endregion
        }

        /// <summary>
        /// Does nothing outside temp mode or when the selection or data source is null. Rows are
        /// matched by Code, not by reference, so an object from another load still finds its row.
        /// </summary>
        private void SetTempSelect(CompArticle selection)
        {
            if (this.IsTemp)
            {
                if (selection != null && gControlCompArticle.DataSource != null)
                {
                    // Clears the auto-filter first so the target row is not hidden when it is
                    // focused.
                    if (!string.IsNullOrEmpty(gViewCompArticle.ActiveFilterString))
                        gViewCompArticle.ClearColumnsFilter();

                    // With duplicate codes, the first match in list order wins.
                    var selectedObject = (gControlCompArticle.DataSource as IEnumerable<CompArticle>).FirstOrDefault(t => t.Code == selection.Code);
                    if (selectedObject != null)
                        gViewCompArticle.FocusedRowHandle = gViewCompArticle.FindRow(selectedObject);
                }
            }
        }

        protected override void ManageToolbarButtons()
        {
            base.ManageToolbarButtons();
            // Appended after the base buttons; the click shows the families list window with a
            // null argument.
            tsbCompFamilies = this.AppendToolBarButton("tsbCompFamilies", Resources.Families, Resources.ArticleFamily32, new EventHandler((s, e) => { Model.WindowsInstance.Lists[ListWindowsEnum.CompArticleFamilies].Show(null); }), null);
        }

        #region IFormList Members 

        public void Add()
        {
            base.OpenChildNew(FormWindowsEnum.CompArticle);
        }

        /// <summary>
        /// Does nothing in temp mode. Because &amp;&amp; binds tighter than ||, a double-click must
        /// also pass ValidateDoubleClick, while calls from the Enter key skip that check.
        /// </summary>
        public void Edit(bool isDoubleClick = false)
        {
            if (!this.IsTemp)
            {
                if (isDoubleClick && ValidateDoubleClick(gViewCompArticle) || !isDoubleClick)
                {
                    var obj = gViewCompArticle.GetObjectInSelection<CompArticle>();
                    if (obj != null)
                    {
                        base.OpenChild(FormWindowsEnum.CompArticle, obj); 
                    }
                    else
                    {
                        // Reached when the selection yields no object.
                        ShowMessage(global::TelsaLor.Client.BasePresentation.Properties.Resources.SelectOneAndOnlyOne, MessageBoxIcon.Hand); 
                    }
                }
            }
        }

        public void BeginLoadData()
        {
            gControlCompArticle.BeginUpdate();
        }

        public Task<List<CompArticle>> GetData()
        {
            return TelsaLor.Client.BusinessLayer.Business.BllCompArticle.GetAllCompArticle();
        }

        /// <summary>
        /// EndUpdate closes the BeginUpdate from BeginLoadData. The selection is then applied
        /// again, since SetSelectedObjectTmp may have run before any data was bound.
        /// </summary>
        public void EndLoadData(List<CompArticle> ob)
        {
            gControlCompArticle.DataSource = ob;
            gControlCompArticle.EndUpdate();

            SetTempSelect(_tmpSelection);
        }

        #endregion

        /// <summary>
        /// Unit and price columns are hidden before the base class shows the form as a picker.
        /// </summary>
        public override void ShowAsTempDialog(Controls.SearchBoxInline returnSearchBoxInline, bool insideContainer = false, object selectedObject = null)
        {
            gColumnUnity.Visible = false;
            gColumnPrice.Visible = false;

            base.ShowAsTempDialog(returnSearchBoxInline, insideContainer, selectedObject);
        }

        /// <summary>
        /// If data is not loaded yet, SetTempSelect does nothing, and EndLoadData retries with the
        /// stored value.
        /// </summary>
        protected override void SetSelectedObjectTmp(object selectedObject)
        {
            this._tmpSelection = selectedObject as CompArticle;
            SetTempSelect(this._tmpSelection);
        }

        public Task<Tuple<List<OpenXMLExcel.SLExcelUtility.SLExcelError>, int>> ImportExcel(string filePath)
        {
            return BllCompArticle.ImportExcel(filePath);
        }

        public Task<Tuple<List<OpenXMLExcel.SLExcelUtility.SLExcelError>, int>> ExportExcel(string filePath)
        {
            return BllCompArticle.ExportExcel(filePath);
        }

        public string GetExportName()
        {
            return Resources.Articles;
        }

        private void FormListCompArticles_Load(object sender, EventArgs e)
        {
            // Column order is locked in picker mode.
            if (IsTemp)
                gViewCompArticle.OptionsCustomization.AllowColumnMoving = false;
        }
        private void gViewCompArticle_DoubleClick(object sender, EventArgs e)
        {
            if (IsInRow(sender, e))
            {
                if (!this.IsTemp)
                    Edit(true);
            }
        }

        private void gViewCompArticle_RowClick(object sender, DevExpress.XtraGrid.Views.Grid.RowClickEventArgs e)
        {
            // The clicked row is passed to NotifySelection and then unselected, so no row stays
            // selected afterwards.
            if (this.IsTemp)
            {
                NotifySelection(gViewCompArticle.GetRow(e.RowHandle));
                gViewCompArticle.UnselectRow(e.RowHandle);
            }
        }

        private void gControlCompArticle_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape hides the temp window and Enter runs Edit; Edit itself ignores temp mode.
            if (e.KeyCode == Keys.Escape)
            {
                HideTempWindow();
            }
            else if (e.KeyCode == Keys.Enter)
            {
                Edit();
            }
        }

        private void gViewCompArticle_MouseWheel(object sender, MouseEventArgs e)
        {
            // Closes any active in-place editor whenever the wheel turns.
            gViewCompArticle.CloseEditor();
        }
    }
}
