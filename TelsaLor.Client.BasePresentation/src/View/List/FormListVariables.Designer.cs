namespace TelsaLor.Client.BasePresentation.View.List
{
    partial class FormListVariables
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormListVariables));
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcVariables = new DevExpress.XtraGrid.GridControl();
            this.gViewVariables = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnValue = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridViewClientLevel1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gColumnBudget = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnBudgetName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnBudgetDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnBudgetTotal = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcVariables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gViewVariables)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewClientLevel1)).BeginInit();
            this.SuspendLayout();
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn4});
            this.gridView1.GridControl = this.gcVariables;
            this.gridView1.LevelIndent = 0;
            this.gridView1.Name = "gridView1";
            this.gridView1.PreviewIndent = 0;
            // 
            // gridColumn1
            // 
            resources.ApplyResources(this.gridColumn1, "gridColumn1");
            this.gridColumn1.FieldName = "Address1";
            this.gridColumn1.Name = "gridColumn1";
            // 
            // gridColumn2
            // 
            resources.ApplyResources(this.gridColumn2, "gridColumn2");
            this.gridColumn2.Name = "gridColumn2";
            // 
            // gridColumn3
            // 
            resources.ApplyResources(this.gridColumn3, "gridColumn3");
            this.gridColumn3.Name = "gridColumn3";
            // 
            // gridColumn4
            // 
            resources.ApplyResources(this.gridColumn4, "gridColumn4");
            this.gridColumn4.Name = "gridColumn4";
            // 
            // gcVariables
            // 
            this.gcVariables.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.gcVariables, "gcVariables");
            this.gcVariables.MainView = this.gViewVariables;
            this.gcVariables.Name = "gcVariables";
            this.gcVariables.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gViewVariables,
            this.gridViewClientLevel1,
            this.gridView1});
            // 
            // gViewVariables
            // 
            this.gViewVariables.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gColumnName,
            this.gColumnValue});
            this.gViewVariables.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
            this.gViewVariables.GridControl = this.gcVariables;
            this.gViewVariables.Name = "gViewVariables";
            this.gViewVariables.OptionsBehavior.Editable = false;
            this.gViewVariables.OptionsFilter.DefaultFilterEditorView = DevExpress.XtraEditors.FilterEditorViewMode.TextAndVisual;
            this.gViewVariables.OptionsFilter.ShowAllTableValuesInFilterPopup = true;
            this.gViewVariables.OptionsFilter.UseNewCustomFilterDialog = true;
            this.gViewVariables.OptionsFind.SearchInPreview = true;
            this.gViewVariables.OptionsView.ShowAutoFilterRow = true;
            this.gViewVariables.OptionsView.ShowGroupPanel = false;
            this.gViewVariables.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gColumnName, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gViewVariables.RowClick += new DevExpress.XtraGrid.Views.Grid.RowClickEventHandler(this.gViewVariables_RowClick);
            this.gViewVariables.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gViewVariables_KeyDown);
            this.gViewVariables.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.gViewVariables_MouseWheel);
            this.gViewVariables.DoubleClick += new System.EventHandler(this.gViewVariables_DoubleClick);
            // 
            // gColumnName
            // 
            resources.ApplyResources(this.gColumnName, "gColumnName");
            this.gColumnName.FieldName = "Name";
            this.gColumnName.Name = "gColumnName";
            this.gColumnName.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            // 
            // gColumnValue
            // 
            resources.ApplyResources(this.gColumnValue, "gColumnValue");
            this.gColumnValue.FieldName = "Value";
            this.gColumnValue.Name = "gColumnValue";
            this.gColumnValue.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.gColumnValue.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            // 
            // gridViewClientLevel1
            // 
            this.gridViewClientLevel1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gColumnBudget,
            this.gColumnBudgetName,
            this.gColumnBudgetDate,
            this.gColumnBudgetTotal});
            this.gridViewClientLevel1.GridControl = this.gcVariables;
            this.gridViewClientLevel1.Name = "gridViewClientLevel1";
            this.gridViewClientLevel1.OptionsView.ShowGroupPanel = false;
            // 
            // gColumnBudget
            // 
            resources.ApplyResources(this.gColumnBudget, "gColumnBudget");
            this.gColumnBudget.Name = "gColumnBudget";
            // 
            // gColumnBudgetName
            // 
            resources.ApplyResources(this.gColumnBudgetName, "gColumnBudgetName");
            this.gColumnBudgetName.Name = "gColumnBudgetName";
            // 
            // gColumnBudgetDate
            // 
            resources.ApplyResources(this.gColumnBudgetDate, "gColumnBudgetDate");
            this.gColumnBudgetDate.Name = "gColumnBudgetDate";
            // 
            // gColumnBudgetTotal
            // 
            resources.ApplyResources(this.gColumnBudgetTotal, "gColumnBudgetTotal");
            this.gColumnBudgetTotal.FieldName = "gColumnBudgets";
            this.gColumnBudgetTotal.Name = "gColumnBudgetTotal";
            // 
            // FormListVariables
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gcVariables);
            this.Name = "FormListVariables";
            this.Load += new System.EventHandler(this.FormListVariables_Load);
            this.Controls.SetChildIndex(this.gcVariables, 0);
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gcVariables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gViewVariables)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewClientLevel1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraGrid.GridControl gcVariables;
        private DevExpress.XtraGrid.Views.Grid.GridView gViewVariables;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewClientLevel1;
        private DevExpress.XtraGrid.Columns.GridColumn gColumnBudget;
        private DevExpress.XtraGrid.Columns.GridColumn gColumnBudgetName;
        private DevExpress.XtraGrid.Columns.GridColumn gColumnBudgetDate;
        private DevExpress.XtraGrid.Columns.GridColumn gColumnBudgetTotal;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraGrid.Columns.GridColumn gColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn gColumnValue;
    }
}
