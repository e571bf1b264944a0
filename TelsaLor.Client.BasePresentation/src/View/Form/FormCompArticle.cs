/*
 * Edits an article: code (the key: typing an existing code loads that article), name, description,
 * unit, price, and its family and subfamily, picked from their lists (the subfamilies of the chosen
 * family only). An article that a configuration or a budget uses is not removed.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using TelsaLor.Client.BasePresentation.Controls;
using TelsaLor.Client.BasePresentation.Enum;
using TelsaLor.Client.BasePresentation.Extensions;
using TelsaLor.Client.BasePresentation.Interfaces.Form;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.BasePresentation.View.Form
{
    public class FormCompArticle : BaseEditForm<CompArticle>, IFormRemove<CompArticle>,
        IFormKeyControlChanceForceLoading<string, CompArticle>
    {
        /// <summary>
        /// Upper bound of the price editor; its lower bound is 0.
        /// </summary>
        private const decimal MAX_PRICE = 9999999999M;

        private Label lblCode;
        private Label lblName;
        private Label lblDescription;
        private Label lblUnit;
        private Label lblPrice;
        private Label lblFamily;
        private Label lblSubFamily;
        private TextEdit txtCode;
        private TextEdit txtName;
        private TextBox txtDescription;
        private TextEdit txtUnit;
        private SpinEdit spinPrice;
        private SearchBoxInline sbiFamily;
        private SearchBoxInline sbiSubFamily;

        internal FormCompArticle()
        {
            InitializeComponent();
            // Picking a family also refilters the subfamily list; picking a subfamily only marks
            // the form changed.
            sbiFamily.OnContextChanged += FamilyChanged;
            sbiSubFamily.OnContextChanged += ob => HasChanges = true;
        }

        /// <summary>
        /// A family picked: its subfamilies are offered, and a subfamily of another family is dropped.
        /// </summary>
        private void FamilyChanged(object selectedObject)
        {
            var family = selectedObject as CompArticleFamily;
            // Filters the subfamily picker by the family's id, or by null when no family is
            // picked.
            sbiSubFamily.TargetListValue = family?.CompArticleFamilyId;
            // Example: with subfamily S under family A, picking family B clears S, while picking A
            // again keeps it.
            if ((sbiSubFamily.ObjectContext as CompArticleFamily)?.ParentCompArticleFamilyId != family?.CompArticleFamilyId)
                sbiSubFamily.ObjectContext = null;
            HasChanges = true;
        }

        /// <summary>
        /// The pickers list the articles anew.
        /// </summary>
        protected override void OnSaveComplete(CompArticle ob)
        {
            // Clears the cached list views of every search box, not only this form's.
            SearchBoxInline.ResetCachedViews();
        }

        #region IForm implementation

        public void ApplyLengthRestrictions()
        {
            txtCode.Properties.MaxLength = PropertyConstSizes.SMALL_STRING;
            txtName.Properties.MaxLength = PropertyConstSizes.NAME;
            txtDescription.MaxLength = PropertyConstSizes.DESCRIPTION;
            txtUnit.Properties.MaxLength = PropertyConstSizes.SMALL_STRING;
        }

        public bool ValidateView()
        {
            var valid = true;
            // Every empty required field is marked, not only the first.
            if (string.IsNullOrWhiteSpace(txtCode.Text))
            {
                AddMissing(txtCode, lblCode);
                valid = false;
            }
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                AddMissing(txtName, lblName);
                valid = false;
            }
            return valid;
        }

        public void WriteViewToObject(CompArticle ob)
        {
            // Code, name and unit are trimmed; the description is kept exactly as typed.
            ob.Code = txtCode.Text.Trim();
            ob.Name = txtName.Text.Trim();
            ob.Description = txtDescription.Text;
            ob.UnityType = txtUnit.Text.Trim();
            // Convert.ToDecimal turns a null EditValue into 0.
            ob.Price = Convert.ToDecimal(spinPrice.EditValue);
            ob.CompArticleFamily = sbiFamily.ObjectContext as CompArticleFamily;
            // A subfamily is stored only together with a family.
            ob.CompArticleSubFamily = ob.CompArticleFamily == null ? null : sbiSubFamily.ObjectContext as CompArticleFamily;
        }

        public void LoadObjectToView(CompArticle ob)
        {
            txtCode.Text = ob.Code;
            txtName.Text = ob.Name;
            txtDescription.Text = ob.Description;
            txtUnit.Text = ob.UnityType;
            // Dropping the stored scale (8 decimals), so the editor shows the decimals the value has.
            spinPrice.EditValue = ob.Price / 1.000000000000000000000000000000000M;
            sbiFamily.ObjectContext = ob.CompArticleFamily;
            // The filter and the subfamily come after the family, so a FamilyChanged raised by
            // setting the family cannot undo them.
            sbiSubFamily.TargetListValue = ob.CompArticleFamily?.CompArticleFamilyId;
            sbiSubFamily.ObjectContext = ob.CompArticleSubFamily;
        }

        public Task<CompArticle> SaveData(CompArticle ob)
        {
            return BllCompArticle.Save(ob);
        }

        public Task<CompArticle> New()
        {
            return BllCompArticle.GetNew();
        }

        #endregion

        #region IFormRemove implementation

        public Task Remove(CompArticle ob)
        {
            return BllCompArticle.Remove(ob);
        }

        public Task<string> CanRemove(CompArticle ob)
        {
            // The check goes by code, not by the object.
            return BllCompArticle.CanRemove(ob.Code);
        }

        #endregion

        #region IFormKeyControlChanceForceLoading implementation

        public Control GetKeyControl()
        {
            return txtCode;
        }

        /// <summary>
        /// The stored article of that code; null for the one loaded.
        /// </summary>
        public Task<CompArticle> LoadFromKey(string key)
        {
            key = key?.Trim();
            // Null when the key is empty, or equal to the code of the stored article already
            // loaded; e.g. retyping "A1" over loaded "A1" loads nothing.
            if (string.IsNullOrEmpty(key) || (DataSource != null && !DataSource.IsNew && DataSource.Code == key))
                return Task.FromResult<CompArticle>(null);
            return BllCompArticle.LoadByCode(key);
        }

        public Task<CompArticle> LoadFromKey(object key)
        {
            // A key that is not a string is treated as null, so nothing loads.
            return LoadFromKey(key as string);
        }

        public CompArticle NewFromKey(string key)
        {
            return BllCompArticle.GetNewFromKey(key);
        }

        public CompArticle NewFromKey(object key)
        {
            // A key that is not a string reaches GetNewFromKey as null.
            return NewFromKey(key as string);
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            lblCode = new Label { Name = "lblCode", Text = "Code" };
            lblName = new Label { Name = "lblName", Text = Resources.Name };
            lblUnit = new Label { Name = "lblUnit", Text = "Unit" };
            lblPrice = new Label { Name = "lblPrice", Text = "Price" };
            lblFamily = new Label { Name = "lblFamily", Text = Resources.Family };
            lblSubFamily = new Label { Name = "lblSubFamily", Text = Resources.SubFamily };
            lblDescription = new Label { Name = "lblDescription", Text = "Description" };
            txtCode = new TextEdit { Name = "txtCode" };
            txtName = new TextEdit { Name = "txtName" };
            txtUnit = new TextEdit { Name = "txtUnit" };
            spinPrice = new SpinEdit { Name = "spinPrice" };
            var spinPriceProperties = (RepositoryItemSpinEdit)spinPrice.Properties;
            spinPriceProperties.MinValue = 0;
            spinPriceProperties.MaxValue = MAX_PRICE;
            spinPrice.Properties.EditFormat.FormatType = FormatType.Custom;
            spinPrice.Properties.EditFormat.FormatString = NumbersFormExtension.GetCustomFormat();
            sbiFamily = new SearchBoxInline
            {
                Name = "sbiFamily",
                TargetListWindows = ListWindowsEnum.CompArticleParentFamilies,
                TargetFormWindows = FormWindowsEnum.CompArticleFamily
            };
            sbiSubFamily = new SearchBoxInline
            {
                Name = "sbiSubFamily",
                TargetListWindows = ListWindowsEnum.CompArticleSubFamilies,
                TargetFormWindows = FormWindowsEnum.CompArticleSubFamily,
                TargetListPropertyName = nameof(FormCompArticleFamily.ParentFamilyId),
                IsSecondarySelector = true
            };
            txtDescription = new TextBox { Name = "txtDescription", Multiline = true, ScrollBars = ScrollBars.Vertical };

            var panel = new Panel { Name = "pnlFields", Size = new Size(520, 300) };
            AddRow(panel, 0, lblCode, txtCode, 160);
            AddRow(panel, 1, lblName, txtName);
            AddRow(panel, 2, lblUnit, txtUnit, 160);
            AddRow(panel, 3, lblPrice, spinPrice, 160);
            AddRow(panel, 4, lblFamily, sbiFamily);
            AddRow(panel, 5, lblSubFamily, sbiSubFamily);
            AddRow(panel, 6, lblDescription, txtDescription);
            txtDescription.Height = panel.Height - txtDescription.Top - 12;
            txtDescription.Anchor |= AnchorStyles.Bottom;

            panel.Dock = DockStyle.Fill;
            SuspendLayout();
            Controls.Add(panel);
            panel.BringToFront();
            ClientSize = new Size(520, 300 + tbsDefault.Height);
            MinimumSize = new Size(360, 320);
            Name = "FormCompArticle";
            Text = "Article";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
