/*
 * Lists ConfigVariable records in a read-only grid sorted by name, with add, edit and Excel import
 * and export routed to BllConfigVariable. Loading is split across BeginLoadData, GetData and
 * EndLoadData. The first freezes the grid and the last binds the fetched list and unfreezes it, so
 * they must run as a pair around GetData. When IsTemp is set, a row click reports the record
 * through NotifySelection instead of opening an editor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Interfaces.List;
using TelsaLor.Client.BasePresentation.Managers;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.BasePresentation.Extensions;
using TelsaLor.Client.DataLayer.Model;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using OpenXMLExcel.SLExcelUtility;

namespace TelsaLor.Client.BasePresentation.View.List
{
    public partial class FormListVariables : BaseListForm<ConfigVariable>, IFormList<ConfigVariable>, IImportExportExcel
    {
        #region Constructores

        internal FormListVariables()
        {
            InitializeComponent();
            // The ApplyNumbersFormat extension is applied once to the value column, which the
            // designer declares as a decimal column.
            gColumnValue.ApplyNumbersFormat();
        }

        #endregion

        #region Métodos

        public void Add()
        {
            OpenChildNew(FormWindowsEnum.ConfigVariable);
        }

        /// <summary>
        /// Opens the editor only in normal mode and only when exactly one row is selected. A
        /// double-click must also pass ValidateDoubleClick, while the Enter key path, with
        /// isDoubleClick false, skips that check.
        /// </summary>
        public void Edit(bool isDoubleClick = false)
        {
            if (!IsTemp)
            {
                if (isDoubleClick && ValidateDoubleClick(gViewVariables) || !isDoubleClick)
                {
                    if (gViewVariables.SelectedRowsCount == 1)
                    {
                        OpenChild(FormWindowsEnum.ConfigVariable, gViewVariables.GetRow(gViewVariables.GetSelectedRows()[0]) as ConfigVariable);
                    }
                    else
                    {
                        ShowMessage(Resources.SelectOneAndOnlyOne, MessageBoxIcon.Hand);
                    }
                }
            }
        }

        #endregion

        #region Datos de formulario

        public void BeginLoadData()
        {
            gcVariables.BeginUpdate();
        }

        public async System.Threading.Tasks.Task<List<ConfigVariable>> GetData()
        {
            return await BllConfigVariable.GetVariables();
        }

        /// <summary>
        /// Assigning the list replaces any earlier data. EndUpdate here closes the BeginUpdate made
        /// in BeginLoadData.
        /// </summary>
        public void EndLoadData(List<ConfigVariable> ob)
        {
            gcVariables.DataSource = ob;
            gcVariables.RefreshDataSource();
            gcVariables.EndUpdate();
        }

        #endregion

        #region Funciones de importar/exportar Excel

        /// <summary>
        /// Both Excel calls pass BllConfigVariable's result through unchanged: a list of
        /// SLExcelError entries paired with an int.
        /// </summary>
        public async System.Threading.Tasks.Task<Tuple<List<SLExcelError>, int>> ImportExcel(string filePath)
        {
            return await BllConfigVariable.ImportExcel(filePath);
        }

        public async System.Threading.Tasks.Task<Tuple<List<SLExcelError>, int>> ExportExcel(string filePath)
        {
            return await BllConfigVariable.ExportExcel(filePath);
        }

        public string GetExportName()
        {
            return Resources.Variables;
        }

        #endregion

        #region Eventos

        private void FormListVariables_Load(object sender, EventArgs e)
        {
            if (IsTemp)
            {
                gViewVariables.OptionsCustomization.AllowColumnMoving = false;
            }
        }

        private void gViewVariables_DoubleClick(object sender, EventArgs e)
        {
            if (IsInRow(sender, e) && !IsTemp)
            {
                Edit(true);
            }
        }

        private void gViewVariables_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                Edit();
        }

        /// <summary>
        /// In temp mode the clicked row is reported through NotifySelection and then unselected.
        /// </summary>
        private void gViewVariables_RowClick(object sender, DevExpress.XtraGrid.Views.Grid.RowClickEventArgs e)
        {
            if (IsTemp)
            {
                NotifySelection(gViewVariables.GetRow(e.RowHandle));
                gViewVariables.UnselectRow(e.RowHandle);
            }
        }

        /// <summary>
        /// Closes any open cell editor when the wheel scrolls the grid.
        /// </summary>
        private void gViewVariables_MouseWheel(object sender, MouseEventArgs e)
        {
            gViewVariables.CloseEditor();
        }

        #endregion
    }
}
