using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Helpers;
using TelsaLor.Client.BasePresentation.Interfaces.Form;
using TelsaLor.Client.BasePresentation.Interfaces.List;
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BasePresentation.ViewDialog;
using TelsaLor.Client.BusinessLayer.Service;
using TelsaLor.Client.DataLayer.Interfaces;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace TelsaLor.Client.BasePresentation.View
{
    public partial class BaseListForm<T> : BaseForm where T : IHasStatusNew
    {
        #region Propiedades

        protected ToolStripButton tsbNew;
        protected ToolStripButton tsbEdit;
        protected ToolStripButton tsbUpdate;
        protected ToolStripButton tsbExcelExport;
        protected ToolStripButton tsbExcelImport;
        private bool _hasSelection;

        private IImportExportExcel FormAsImportExportExcel
        {
            get { return this as IImportExportExcel; }
        }

        private IFormList<T> FormAsFormList
        {
            get { return this as IFormList<T>; }
        }

        private string ExportFileName
        {
            get
            {
                string fileNameWithoutPath = Path.GetFileNameWithoutExtension(ServiceBusiness.WorkingFile.Name);
                if (FormAsImportExportExcel != null)
                    fileNameWithoutPath = string.Format("{0}_{1}", fileNameWithoutPath, FormAsImportExportExcel.GetExportName());
                return fileNameWithoutPath;
            }
        }

        public bool HasSelection
        {
            get { return _hasSelection; }
            protected set
            {
                _hasSelection = value;
                ChangedSelection(_hasSelection);
            }
        }

        #endregion Propiedades

        #region Constructores

        public BaseListForm()
            : base()
        {
            if (!DesignMode)
            {
                Load += (s, e) => LoadData();
                KeyDown += BaseListForm_KeyDown;
            }
        }

        #endregion Constructores

        #region Metodos

        /// <summary>
        /// Realiza la carga de los datos a utilizar en el list
        /// </summary>
        protected void LoadData()
        {
            FormAsFormList?.BeginLoadData();
            Threads.RunAsync(() => FormAsFormList?.GetData(),
                a => {
                    FormAsFormList?.EndLoadData(a.Result);
                    HasSelection = (a?.Result?.Count > 0);
                },
                null,
                null,
                null,
                false);
        }

        /// <summary>
        /// Enlaza los formularios con el objeto caller
        /// </summary>
        private void SetCaller(BaseForm baseForm)
        {
            baseForm.GetType().GetMethod("SetCaller")?.Invoke(baseForm, new object[] { this });
        }

        private void EnableExcelImportExportButtons(bool enable)
        {
            tsbExcelExport.Enabled = tsbExcelImport.Enabled = enable;
        }

        private void ChangedSelection(bool hasSelection)
        {
            if (tsbEdit != null) tsbEdit.Enabled = hasSelection;
        }

        protected void HideTempWindow()
        {
            if (IsTemp)
                Hide();
        }

        /// <summary>
        /// Configura la botonera principal del form
        /// </summary>
        protected override void ManageToolbarButtons()
        {
            if (FormAsFormList != null)
            {
                tsbNew = AppendToolBarButton("tsbNew", Resources.New, Resources.New32, (s, e) => FormAsFormList.Add());
                tsbEdit = AppendToolBarButton("tsbEdit", Resources.Edit, Resources.Edit32, (s, e) => FormAsFormList.Edit(false));
                tsbEdit.Enabled = false;
            }

            tsbUpdate = AppendToolBarButton("tsbUpdate", Resources.Refresh, Resources.Update32, (s, e) => RefreshData());
            
            if (this is IImportExportExcel)
            {
                tsbExcelImport = AppendToolBarButton("tsbImport", Resources.ImportExcel, Resources.import_excel_32px, (s, e) => ImportExcel());
                tsbExcelExport = AppendToolBarButton("tsbExport", Resources.ExportExcel, Resources.export_excel_32px, (s, e) => ExportExcel());
            }

            if (_isTemp)
                tbsDefault.Visible = false;
        }

        /// <summary>
        /// Valida que el doble click se ha realizado sobre una de las filas de la grid
        /// </summary>
        /// <param name="gv">Grid a validar</param>
        /// <returns>Retorna true si el doble click se ha realizado sobre una fila de la grid, en caso contrario retorna false</returns>
        protected bool ValidateDoubleClick(GridView gv)
        {
            var pt = gv.GridControl.PointToClient(System.Windows.Forms.Control.MousePosition);
            var info = gv.CalcHitInfo(pt);
            return (info.InRow || info.InRowCell);
        }

        /// <summary>
        /// Abre el formulario de edición seleccionado, cargado el objeto pasado como parámetro.
        /// </summary>
        /// <param name="form">Enumerador que representa el formulario a abrir.</param>
        /// <param name="ob">Objeto a cargar en el formulario.</param>
        protected virtual void OpenChild(FormWindowsEnum form, T ob)
        {
            var obFrm = WindowsInstance.Forms[form];
            SetCaller(obFrm);
            (obFrm as BaseEditForm<T>)?.ShowAndLoad(ob, false);
        }

        /// <summary>
        /// Abre el formulario de edición seleccionado, cargado un objeto nulo y con la opción de crear un nuevo elemento.
        /// </summary>
        /// <param name="form">Enumerador que representa el formulario a abrir.</param>
        protected virtual void OpenChildNew(FormWindowsEnum form)
        {
            var obFrm = WindowsInstance.Forms[form];
            SetCaller(obFrm);
            (obFrm as BaseEditForm<T>)?.ShowAndLoadNew();
        }

        /// <summary>
        /// Abre el formulario de edición seleccionado, cargado un objeto nulo y con la opción de crear un nuevo elemento.
        /// </summary>
        /// <param name="form">Enumerador que representa el formulario a abrir.</param>
        protected virtual void OpenChildNew(FormWindowsEnum form, params object[] parameter)
        {
            var obFrm = WindowsInstance.Forms[form];
            SetCaller(obFrm);
            (obFrm as IFormNewWithParams)?.ShowAndLoadNew(parameter);
        }

        /// <summary>
        /// Abre el formulario de edición seleccionado, cargado por clave.
        /// </summary>
        /// <param name="form">Enumerador que representa el formulario a abrir.</param>
        protected virtual void OpenChildFromKey<KEY>(FormWindowsEnum form, KEY key)
        {
            var obFrm = WindowsInstance.Forms[form];
            SetCaller(obFrm);
            (obFrm as BaseEditForm<T>)?.ShowAndLoadFromKey<KEY>(key);
        }

        protected virtual void RefreshData()
        {
            LoadData();
        }

        public virtual void UpdateSource()
        {
            LoadData();
        }

        public virtual void ExportExcel()
        {
            if (FormAsImportExportExcel != null)
            {
                using (var saveFileDlg = FileDialogs.ExcelSaveFileDialog(ExportFileName))
                {
                    if (saveFileDlg.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        EnableExcelImportExportButtons(false);
                        Threads.RunAsync(() => FormAsImportExportExcel.ExportExcel(saveFileDlg.FileName),
                            (a) =>         
                            {
                                if (a != null)
                                {
                                    var data = a.Result;
                                    if (data != null)
                                    {
                                        ShowImportExportErrorMessage(true, data);
                                    }
                                }
                            },
                            () => { EnableExcelImportExportButtons(true); },
                            null, this, false);
                    }
                }
            }
        }

        public virtual void ImportExcel()
        {
            if (FormAsImportExportExcel != null)
            {
                using (var openFileDialog = FileDialogs.ExcelOpenFileDialog())
                {
                    if (openFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                    {
                        EnableExcelImportExportButtons(false);
                        Threads.RunAsync(() => FormAsImportExportExcel.ImportExcel(openFileDialog.FileName),
                            (a) =>
                            {
                                if (a != null)
                                {
                                    var data = a.Result;
                                    if (data != null)
                                    {
                                        LoadData();
                                        ResetChacedData();
                                        ShowImportExportErrorMessage(false, data);
                                    }
                                }
                            },
                            () => { EnableExcelImportExportButtons(true); },
                            null, this, false);
                    }
                }
            }
        }

        private void ShowImportExportErrorMessage(bool isExporting, Tuple<List<OpenXMLExcel.SLExcelUtility.SLExcelError>, int> data)
        {
            DlgLoading.HideLoadingDialogAsync(this);
            DlgErrorsReport dlgReport = new DlgErrorsReport() { MdiParent = MdiParent };
            dlgReport.SetData(isExporting, data);
            dlgReport.Show();
        }

        /// <summary>
        /// Comprueba que hay un doble click sobre las filas de una grid
        /// </summary>
        /// <returns>Retorna verdadero si es un doble click, falso en caso contrario</returns>
        public bool IsInRow(Object sender, EventArgs e)
        {
            DXMouseEventArgs eventArg = e as DXMouseEventArgs;
            GridView gridView = sender as GridView;
            return gridView != null 
                && gridView.CalcHitInfo(eventArg.Location).InRow && eventArg.Clicks == 2 && eventArg.Button == System.Windows.Forms.MouseButtons.Left;
        }

        private void BaseListForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                HideTempWindow();
        }
        #endregion
    }
}
