namespace TelsaLor.Client.BasePresentation.View.List
{
    partial class FormListConfigChapters
    {
        /// <summary> 
        /// Variable del diseñador necesaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Limpiar los recursos que se estén utilizando.
        /// </summary>
        /// <param name="disposing">true si los recursos administrados se deben eliminar; false en caso contrario, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormListConfigChapters));
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.gStructure = new DevExpress.XtraGrid.GridControl();
            this.gvStructure = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.tColumnNumber = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tColumnDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gStructure)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvStructure)).BeginInit();
            this.SuspendLayout();
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.LookAndFeel.SkinName = "Office 2013";
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // gStructure
            // 
            resources.ApplyResources(this.gStructure, "gStructure");
            this.gStructure.MainView = this.gvStructure;
            this.gStructure.Name = "gStructure";
            this.gStructure.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvStructure});
            this.gStructure.Load += new System.EventHandler(this.gStructure_Load);
            this.gStructure.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gStructure_KeyDown);
            // 
            // gvStructure
            // 
            this.gvStructure.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.tColumnNumber,
            this.tColumnName,
            this.tColumnDescription});
            this.gvStructure.GridControl = this.gStructure;
            this.gvStructure.Name = "gvStructure";
            this.gvStructure.OptionsBehavior.Editable = false;
            this.gvStructure.OptionsView.ShowGroupPanel = false;
            this.gvStructure.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.tColumnNumber, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gvStructure.RowClick += new DevExpress.XtraGrid.Views.Grid.RowClickEventHandler(this.gvStructure_RowClick);
            this.gvStructure.CustomColumnSort += new DevExpress.XtraGrid.Views.Base.CustomColumnSortEventHandler(this.gvStructure_CustomColumnSort);
            this.gvStructure.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.gvStructure_MouseWheel);
            this.gvStructure.DoubleClick += new System.EventHandler(this.gvStructure_DoubleClick);
            // 
            // tColumnNumber
            // 
            resources.ApplyResources(this.tColumnNumber, "tColumnNumber");
            this.tColumnNumber.FieldName = "NumberDisplay";
            this.tColumnNumber.Name = "tColumnNumber";
            this.tColumnNumber.SortMode = DevExpress.XtraGrid.ColumnSortMode.Custom;
            // 
            // tColumnName
            // 
            resources.ApplyResources(this.tColumnName, "tColumnName");
            this.tColumnName.FieldName = "Name";
            this.tColumnName.Name = "tColumnName";
            // 
            // tColumnDescription
            // 
            resources.ApplyResources(this.tColumnDescription, "tColumnDescription");
            this.tColumnDescription.FieldName = "Description";
            this.tColumnDescription.Name = "tColumnDescription";
            // 
            // FormListConfigChapters
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gStructure);
            this.Name = "FormListConfigChapters";
            this.Controls.SetChildIndex(this.gStructure, 0);
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gStructure)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvStructure)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraGrid.GridControl gStructure;
        private DevExpress.XtraGrid.Views.Grid.GridView gvStructure;
        private DevExpress.XtraGrid.Columns.GridColumn tColumnNumber;
        private DevExpress.XtraGrid.Columns.GridColumn tColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn tColumnDescription;
    }
}
