namespace TelsaLor.Client.BasePresentation.View.List
{
    partial class FormListCompArticles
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

        #region Código generado por el Diseñador de componentes

        /// <summary> 
        /// Método necesario para admitir el Diseñador. No se puede modificar
        /// el contenido de este método con el editor de código.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormListCompArticles));
            this.barButtonEdit = new DevExpress.XtraBars.BarButtonItem();
            this.gControlCompArticle = new DevExpress.XtraGrid.GridControl();
            this.gViewCompArticle = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gColumnCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnUnity = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnPrice = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnFamily = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnSubFamily = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gColumnId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTreeListLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTreeListLookUpEdit();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            ((System.ComponentModel.ISupportInitialize)(this.gControlCompArticle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gViewCompArticle)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTreeListLookUpEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            this.SuspendLayout();
            // 
            // barButtonEdit
            // 
            resources.ApplyResources(this.barButtonEdit, "barButtonEdit");
            this.barButtonEdit.CategoryGuid = new System.Guid("6ffddb2b-9015-4d97-a4c1-91613e0ef537");
            this.barButtonEdit.Glyph = global::TelsaLor.Client.BasePresentation.Properties.Resources.Edit32;
            this.barButtonEdit.Id = 140;
            this.barButtonEdit.Name = "barButtonEdit";
            this.barButtonEdit.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            // 
            // gControlCompArticle
            // 
            this.gControlCompArticle.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.gControlCompArticle, "gControlCompArticle");
            this.gControlCompArticle.MainView = this.gViewCompArticle;
            this.gControlCompArticle.Name = "gControlCompArticle";
            this.gControlCompArticle.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTreeListLookUpEdit1});
            this.gControlCompArticle.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gViewCompArticle});
            this.gControlCompArticle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.gControlCompArticle_KeyDown);
            // 
            // gViewCompArticle
            // 
            this.gViewCompArticle.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gColumnCode,
            this.gColumnName,
            this.gColumnDescription,
            this.gColumnUnity,
            this.gColumnPrice,
            this.gColumnFamily,
            this.gColumnSubFamily,
            this.gColumnId});
            this.gViewCompArticle.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFullFocus;
            this.gViewCompArticle.GridControl = this.gControlCompArticle;
            this.gViewCompArticle.Name = "gViewCompArticle";
            this.gViewCompArticle.OptionsBehavior.Editable = false;
            this.gViewCompArticle.OptionsView.ShowAutoFilterRow = true;
            this.gViewCompArticle.OptionsView.ShowGroupPanel = false;
            this.gViewCompArticle.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.gColumnCode, DevExpress.Data.ColumnSortOrder.Ascending)});
            this.gViewCompArticle.RowClick += new DevExpress.XtraGrid.Views.Grid.RowClickEventHandler(this.gViewCompArticle_RowClick);
            this.gViewCompArticle.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.gViewCompArticle_MouseWheel);
            this.gViewCompArticle.DoubleClick += new System.EventHandler(this.gViewCompArticle_DoubleClick);
            // 
            // gColumnCode
            // 
            resources.ApplyResources(this.gColumnCode, "gColumnCode");
            this.gColumnCode.FieldName = "Code";
            this.gColumnCode.Name = "gColumnCode";
            this.gColumnCode.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            // 
            // gColumnName
            // 
            resources.ApplyResources(this.gColumnName, "gColumnName");
            this.gColumnName.FieldName = "Name";
            this.gColumnName.Name = "gColumnName";
            this.gColumnName.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.gColumnName.UnboundType = DevExpress.Data.UnboundColumnType.Object;
            // 
            // gColumnDescription
            // 
            resources.ApplyResources(this.gColumnDescription, "gColumnDescription");
            this.gColumnDescription.FieldName = "Description";
            this.gColumnDescription.Name = "gColumnDescription";
            this.gColumnDescription.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            // 
            // gColumnUnity
            // 
            resources.ApplyResources(this.gColumnUnity, "gColumnUnity");
            this.gColumnUnity.FieldName = "UnityType";
            this.gColumnUnity.Name = "gColumnUnity";
            this.gColumnUnity.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            // 
            // gColumnPrice
            // 
            this.gColumnPrice.AppearanceCell.Options.UseTextOptions = true;
            this.gColumnPrice.AppearanceCell.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            resources.ApplyResources(this.gColumnPrice, "gColumnPrice");
            this.gColumnPrice.FieldName = "Price";
            this.gColumnPrice.Name = "gColumnPrice";
            this.gColumnPrice.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            // 
            // gColumnFamily
            // 
            resources.ApplyResources(this.gColumnFamily, "gColumnFamily");
            this.gColumnFamily.FieldName = "CompArticleFamily";
            this.gColumnFamily.Name = "gColumnFamily";
            this.gColumnFamily.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.gColumnFamily.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // gColumnSubFamily
            // 
            resources.ApplyResources(this.gColumnSubFamily, "gColumnSubFamily");
            this.gColumnSubFamily.FieldName = "CompArticleSubFamily";
            this.gColumnSubFamily.Name = "gColumnSubFamily";
            this.gColumnSubFamily.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            this.gColumnSubFamily.ShowButtonMode = DevExpress.XtraGrid.Views.Base.ShowButtonModeEnum.ShowAlways;
            // 
            // gColumnId
            // 
            resources.ApplyResources(this.gColumnId, "gColumnId");
            this.gColumnId.FieldName = "CompArticleId";
            this.gColumnId.Name = "gColumnId";
            this.gColumnId.OptionsFilter.AutoFilterCondition = DevExpress.XtraGrid.Columns.AutoFilterCondition.Contains;
            // 
            // repositoryItemTreeListLookUpEdit1
            // 
            resources.ApplyResources(this.repositoryItemTreeListLookUpEdit1, "repositoryItemTreeListLookUpEdit1");
            this.repositoryItemTreeListLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemTreeListLookUpEdit1.Buttons"))))});
            this.repositoryItemTreeListLookUpEdit1.Name = "repositoryItemTreeListLookUpEdit1";
            this.repositoryItemTreeListLookUpEdit1.TreeList = this.treeList1;
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.EnableFiltering = true;
            this.treeList1.OptionsView.ShowIndentAsRowStyle = true;
            // 
            // FormListCompArticles
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gControlCompArticle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Name = "FormListCompArticles";
            this.Load += new System.EventHandler(this.FormListCompArticles_Load);
            this.Controls.SetChildIndex(this.gControlCompArticle, 0);
            ((System.ComponentModel.ISupportInitialize)(this.gControlCompArticle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gViewCompArticle)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTreeListLookUpEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraBars.BarButtonItem barButtonEdit;
        private DevExpress.XtraGrid.GridControl gControlCompArticle;
        private DevExpress.XtraGrid.Views.Grid.GridView gViewCompArticle;
        private DevExpress.XtraGrid.Columns.GridColumn gColumnCode;
        private DevExpress.XtraGrid.Columns.GridColumn gColumnName;
        private DevExpress.XtraGrid.Columns.GridColumn gColumnDescription;
        private DevExpress.XtraGrid.Columns.GridColumn gColumnUnity;
        private DevExpress.XtraGrid.Columns.GridColumn gColumnPrice;
        private DevExpress.XtraGrid.Columns.GridColumn gColumnFamily;
        private DevExpress.XtraGrid.Columns.GridColumn gColumnId;
        private DevExpress.XtraEditors.Repository.RepositoryItemTreeListLookUpEdit repositoryItemTreeListLookUpEdit1;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraGrid.Columns.GridColumn gColumnSubFamily;
    }
}
