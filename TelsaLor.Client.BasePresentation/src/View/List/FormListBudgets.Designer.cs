namespace TelsaLor.Client.BasePresentation.View.List
{
    using TelsaLor.Client.BasePresentation.Interfaces.List;

    using DevExpress.Data;
    using DevExpress.Utils;
    using DevExpress.XtraBars;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraPrinting;

    partial class FormListBudgets
    {
        /// <summary>
        /// Variable del diseñador requerida.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Declaración

        private DevExpress.XtraGrid.GridControl gControlLoadBudget;
        private DevExpress.XtraGrid.Views.Grid.GridView gViewLoadBudget;
        private GridColumn gColumnGuid;
        private GridColumn gColumnName;
        private GridColumn gColumnDate;
        private GridColumn gColumnFile;
        private GridColumn gColumnFileGuid;
        private GridColumn gCreateDate;

        #endregion

        #region InitializeComponent

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(FormListBudgets));
            
            this.gControlLoadBudget = new DevExpress.XtraGrid.GridControl();
            this.gViewLoadBudget = new DevExpress.XtraGrid.Views.Grid.GridView();

            this.gColumnGuid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnFile = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnFileGuid = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gCreateDate = new DevExpress.XtraGrid.Columns.GridColumn();

            ((System.ComponentModel.ISupportInitialize)(this.gControlLoadBudget)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gViewLoadBudget)).BeginInit();
            this.SuspendLayout();
            // 
            // gControlLoadBudget
            // 
            resources.ApplyResources(this.gControlLoadBudget, "gControlLoadBudget");
            this.gControlLoadBudget.MainView = this.gViewLoadBudget;
            this.gControlLoadBudget.Name = "gControlLoadBudget";
            this.gControlLoadBudget.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gViewLoadBudget});

            // 
            // gViewLoadBudget
            // 

            this.gViewLoadBudget.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {this.gColumnGuid, this.gColumnName, this.gColumnFile, this.gColumnFileGuid, this.gColumnDate, this.gCreateDate});

            this.gColumnGuid.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.gColumnName.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.gColumnFile.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.gColumnFileGuid.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.gColumnDate.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            
            this.gViewLoadBudget.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
            this.gViewLoadBudget.GridControl = this.gControlLoadBudget;
            this.gViewLoadBudget.Name = "gViewLoadBudget";
            this.gViewLoadBudget.OptionsBehavior.Editable = false;
            this.gViewLoadBudget.OptionsView.ShowAutoFilterRow = true;
            this.gViewLoadBudget.OptionsView.ShowGroupPanel = false;
            this.gViewLoadBudget.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gCreateDate, DevExpress.Data.ColumnSortOrder.Descending)});
            this.gViewLoadBudget.RowClick += new DevExpress.XtraGrid.Views.Grid.RowClickEventHandler(this.gViewLoadBudget_RowClick);
            this.gViewLoadBudget.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gViewLoadBudget_KeyDown);
            this.gViewLoadBudget.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.gViewLoadBudget_MouseWheel);
            this.gViewLoadBudget.DoubleClick += new System.EventHandler(this.gViewLoadBudget_DoubleClick);
            // 
            // gColumnGuid
            // 
            resources.ApplyResources(this.gColumnGuid, "gColumnGuid");
            this.gColumnGuid.FieldName = "BudgetNumber";
            this.gColumnGuid.Name = "gColumnGuid";

            // 
            // gColumnName
            // 
            resources.ApplyResources(this.gColumnName, "gColumnName");
            this.gColumnName.FieldName = "Name";
            this.gColumnName.Name = "gColumnName";

            
            // 
            // gColumnFile
            // 
            resources.ApplyResources(this.gColumnFile, "gColumnFile");
            this.gColumnFile.FieldName = "CadFile.Name";
            this.gColumnFile.Name = "gColumnFile";

            // 
            // gColumnFileGuid
            // 
            resources.ApplyResources(this.gColumnFileGuid, "gColumnFileGuid");
            this.gColumnFileGuid.FieldName = "BudgetFileGuid";
            this.gColumnFileGuid.Name = "gColumnFileGuid";

            // 
            // gColumnDate
            // 
            resources.ApplyResources(this.gColumnDate, "gColumnDate");
            this.gColumnDate.DisplayFormat.FormatString = "d";
            this.gColumnDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gColumnDate.FieldName = "BudgetDate";
            this.gColumnDate.Name = "gColumnDate";

            // 
            // gCreateDate
            // 
            resources.ApplyResources(this.gCreateDate, "gCreateDate");
            this.gCreateDate.DisplayFormat.FormatString = "g";
            this.gCreateDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.gCreateDate.FieldName = "CreateDate";
            this.gCreateDate.Name = "gCreateDate";

            // 
            // FormListBudgets
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;

            this.Controls.Add(this.gControlLoadBudget);
            this.Name = "FormListBudgets";
            this.Load += new System.EventHandler(this.FormListBudgets_Load);
            this.Controls.SetChildIndex(this.gControlLoadBudget, 0);

            ((System.ComponentModel.ISupportInitialize)(this.gControlLoadBudget)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gViewLoadBudget)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
