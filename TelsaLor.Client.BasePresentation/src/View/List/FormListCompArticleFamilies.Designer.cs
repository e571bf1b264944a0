namespace TelsaLor.Client.BasePresentation.View.List
{
    partial class FormListCompArticleFamilies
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormListCompArticleFamilies));
            this.tListAllCompArticleFamily = new DevExpress.XtraTreeList.TreeList();
            this.tLColumnName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.tListAllCompArticleFamily)).BeginInit();
            this.SuspendLayout();
            // 
            // tListAllCompArticleFamily
            // 
            this.tListAllCompArticleFamily.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tLColumnName});
            resources.ApplyResources(this.tListAllCompArticleFamily, "tListAllCompArticleFamily");
            this.tListAllCompArticleFamily.KeyFieldName = "CompArticleFamilyId";
            this.tListAllCompArticleFamily.Name = "tListAllCompArticleFamily";
            this.tListAllCompArticleFamily.OptionsBehavior.EnableFiltering = true;
            this.tListAllCompArticleFamily.OptionsFilter.FilterMode = DevExpress.XtraTreeList.FilterMode.Smart;
            this.tListAllCompArticleFamily.OptionsView.ShowAutoFilterRow = true;
            this.tListAllCompArticleFamily.ParentFieldName = "ParentCompArticleFamilyId";
            this.tListAllCompArticleFamily.Click += new System.EventHandler(this.tListAllCompArticleFamily_Click);
            this.tListAllCompArticleFamily.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tListAllCompArticleFamily_KeyDown);
            // 
            // tLColumnName
            // 
            resources.ApplyResources(this.tLColumnName, "tLColumnName");
            this.tLColumnName.FieldName = "Name";
            this.tLColumnName.Name = "tLColumnName";
            this.tLColumnName.OptionsColumn.AllowMove = false;
            this.tLColumnName.OptionsColumn.AllowSort = false;
            // 
            // FormListCompArticleFamilies
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tListAllCompArticleFamily);
            this.Name = "FormListCompArticleFamilies";
            this.Load += new System.EventHandler(this.FormListCompArticleFamilies_Load);
            this.Controls.SetChildIndex(this.tListAllCompArticleFamily, 0);
            ((System.ComponentModel.ISupportInitialize)(this.tListAllCompArticleFamily)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraTreeList.TreeList tListAllCompArticleFamily;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tLColumnName;
    }
}
