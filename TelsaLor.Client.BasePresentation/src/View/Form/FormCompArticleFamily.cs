/*
 * Edits an article family (its name) or, in the subfamily mode, a subfamily (its name and its
 * parent family, picked from the families). Opened from the family and subfamily pickers of the
 * article window, which set ParentFamilyId for a new subfamily. A family that articles or
 * subfamilies use is not removed.
 */
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TelsaLor.Client.BasePresentation.Controls;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Interfaces.Form;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.BasePresentation.View.Form
{
    public class FormCompArticleFamily : BaseEditForm<CompArticleFamily>, IFormRemove<CompArticleFamily>
    {
        private Label lblName;
        private Label lblParent;
        private TextEdit txtName;
        private SearchBoxInline sbiParent;

        public FormFamilyDisplayEnum Display { get; }

        /// <summary>
        /// The family that a new subfamily goes under (0: none chosen).
        /// </summary>
        public int ParentFamilyId { get; set; }

        internal FormCompArticleFamily(FormFamilyDisplayEnum display)
        {
            // Display has to be set before InitializeComponent, which reads it to show or hide the
            // parent row and to size the window. If it were set afterwards, the window would be
            // laid out for the default value of Display.
            Display = display;
            InitializeComponent();
            // Picking another parent sets HasChanges, just as an edit of the name would.
            sbiParent.OnContextChanged += ob => HasChanges = true;
        }

        /// <summary>
        /// The pickers list the families anew.
        /// </summary>
        protected override void OnSaveComplete(CompArticleFamily ob)
        {
            // Static call that drops the cached list views of every search box. The next picker to
            // open lists the families again and so includes this saved one.
            SearchBoxInline.ResetCachedViews();
        }

        #region IForm implementation

        public void ApplyLengthRestrictions()
        {
            txtName.Properties.MaxLength = PropertyConstSizes.NAME;
        }

        public bool ValidateView()
        {
            // Both checks run even when the first one fails, so every missing field is marked in
            // one pass.
            var valid = true;
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                AddMissing(txtName, lblName);
                valid = false;
            }
            // The parent is required only in the subfamily mode. In the family mode the hidden
            // picker is not checked.
            if (Display == FormFamilyDisplayEnum.SubFamily && sbiParent.ObjectContext == null)
            {
                AddMissing(sbiParent, lblParent);
                valid = false;
            }
            return valid;
        }

        public void WriteViewToObject(CompArticleFamily ob)
        {
            ob.Name = txtName.Text.Trim();
            // In the family mode ParentCompArticleFamily is not written, so the object keeps
            // whatever parent it was loaded with.
            if (Display == FormFamilyDisplayEnum.SubFamily)
                ob.ParentCompArticleFamily = sbiParent.ObjectContext as CompArticleFamily;
        }

        public void LoadObjectToView(CompArticleFamily ob)
        {
            txtName.Text = ob.Name;
            // The picker is filled in both modes, but it is visible only in the subfamily mode.
            sbiParent.ObjectContext = ob.ParentCompArticleFamily;
        }

        public Task<CompArticleFamily> SaveData(CompArticleFamily ob)
        {
            // The save here returns the object directly, so it is wrapped in an already completed
            // task. Clearing IsNew on the returned object makes later saves treat it as an
            // existing family.
            var saved = BllCompArticleFamily.SaveCompArticleFamily(ob);
            saved.IsNew = false;
            return Task.FromResult(saved);
        }

        /// <summary>
        /// A new family; a new subfamily goes under ParentFamilyId when one is set.
        /// </summary>
        public async Task<CompArticleFamily> New()
        {
            var family = await BllCompArticleFamily.GetNew();
            // A ParentFamilyId of 0 means no parent was chosen, so the new subfamily starts
            // without a parent. The family mode ignores ParentFamilyId.
            if (Display == FormFamilyDisplayEnum.SubFamily && ParentFamilyId != 0)
                family.ParentCompArticleFamily = await BllCompArticleFamily.GetCompArticleFamilyById(ParentFamilyId);
            return family;
        }

        #endregion

        #region IFormRemove implementation

        public Task Remove(CompArticleFamily ob)
        {
            return BllCompArticleFamily.RemoveCompArticleFamily(ob);
        }

        public Task<string> CanRemove(CompArticleFamily ob)
        {
            return BllCompArticleFamily.CanRemoveCompArticleFamily(ob);
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            var isSubFamily = Display == FormFamilyDisplayEnum.SubFamily;
            lblName = new Label { Name = "lblName", Text = Resources.Name };
            lblParent = new Label { Name = "lblParent", Text = Resources.Family, Visible = isSubFamily };
            txtName = new TextEdit { Name = "txtName" };
            sbiParent = new SearchBoxInline
            {
                Name = "sbiParent",
                Visible = isSubFamily,
                TargetListWindows = ListWindowsEnum.CompArticleParentFamilies,
                TargetFormWindows = FormWindowsEnum.CompArticleFamily
            };

            var panel = new Panel { Name = "pnlFields", Size = new Size(420, isSubFamily ? 72 : 44) };
            AddRow(panel, 0, lblName, txtName);
            AddRow(panel, 1, lblParent, sbiParent);

            panel.Dock = DockStyle.Fill;
            SuspendLayout();
            Controls.Add(panel);
            panel.BringToFront();
            ClientSize = new Size(420, (isSubFamily ? 72 : 44) + tbsDefault.Height);
            MinimumSize = new Size(360, (isSubFamily ? 140 : 112));
            Name = "FormCompArticleFamily";
            Text = isSubFamily ? Resources.SubFamily : Resources.Family;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
