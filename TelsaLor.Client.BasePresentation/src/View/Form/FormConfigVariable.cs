/*
 * Edits a variable: its name (the key: typing an existing name loads that variable) and its value.
 * A variable that a configuration uses is not removed, and the manual variable is not edited here.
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
using TelsaLor.Client.BasePresentation.Model;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BasePresentation.View.List;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.BasePresentation.View.Form
{
    public class FormConfigVariable : BaseEditForm<ConfigVariable>, IFormRemove<ConfigVariable>,
        IFormKeyControlChanceForceLoading<string, ConfigVariable>
    {
        /// <summary>
        /// Sets the bounds of the value editor, from -MAX_VALUE to MAX_VALUE.
        /// </summary>
        private const decimal MAX_VALUE = 9999999999M;

        private Label lblName;
        private Label lblValue;
        private TextEdit txtName;
        private SpinEdit spinValue;

        internal FormConfigVariable()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The pickers and the configuration window (when open) list the variables anew.
        /// </summary>
        protected override void OnSaveComplete(ConfigVariable ob)
        {
            // The reload runs only when a configuration components list window is registered in
            // WindowsInstance.Lists and is not disposed. If the registered window is of another
            // type, the cast yields null and the reload is skipped.
            if (WindowsInstance.Lists.TryGetValue(ListWindowsEnum.ConfigComponents, out var window) && !window.IsDisposed)
                (window as FormListConfigComponents)?.ReloadVariables();
            SearchBoxInline.ResetCachedViews();
        }

        #region IForm implementation

        public void ApplyLengthRestrictions()
        {
            txtName.Properties.MaxLength = PropertyConstSizes.NAME;
        }

        public bool ValidateView()
        {
            // The name is checked trimmed, the same way WriteViewToObject stores it.
            var name = txtName.Text.Trim();
            if (string.IsNullOrEmpty(name))
            {
                AddMissing(txtName, lblName);
                // Each failed check returns at once, so at most one field is marked per
                // validation.
                return false;
            }
            // A name that belongs to the manual variable is refused, whether the variable being
            // edited is new or stored.
            if (BllConfigVariable.GetVariable(name)?.ManualVariable == true)
            {
                AddInvalidValue(txtName, lblName);
                return false;
            }
            return true;
        }

        public void WriteViewToObject(ConfigVariable ob)
        {
            ob.Name = txtName.Text.Trim();
            // The spin editor's value is converted to decimal for storage.
            ob.Value = Convert.ToDecimal(spinValue.EditValue);
        }

        public void LoadObjectToView(ConfigVariable ob)
        {
            txtName.Text = ob.Name;
            // Dropping the stored scale (8 decimals), so the editor shows the decimals the value has.
            spinValue.EditValue = ob.Value / 1.000000000000000000000000000000000M;
        }

        public async Task<ConfigVariable> SaveData(ConfigVariable ob)
        {
            // IsNew is cleared on the returned variable, so later saves count as updates.
            var saved = await BllConfigVariable.Save(ob);
            saved.IsNew = false;
            return saved;
        }

        public Task<ConfigVariable> New()
        {
            return BllConfigVariable.GetNew();
        }

        #endregion

        #region IFormRemove implementation

        public Task Remove(ConfigVariable ob)
        {
            return BllConfigVariable.Remove(ob);
        }

        public Task<string> CanRemove(ConfigVariable ob)
        {
            // The removal check is made by the variable's name.
            return BllConfigVariable.CanRemove(ob.Name);
        }

        #endregion

        #region IFormKeyControlChanceForceLoading implementation

        public Control GetKeyControl()
        {
            return txtName;
        }

        /// <summary>
        /// The stored variable of that name; null for the loaded one and for the manual variable.
        /// </summary>
        public async Task<ConfigVariable> LoadFromKey(string key)
        {
            key = key?.Trim();
            // Returns null for an empty key and for the name of the stored variable that is
            // already loaded. A new variable with that name still triggers the lookup.
            if (string.IsNullOrEmpty(key) || (DataSource != null && !DataSource.IsNew && DataSource.Name == key))
                return null;
            var variable = await BllConfigVariable.LoadByCode(key);
            // Returning null for the manual variable means typing its name never loads it into
            // this form.
            return variable?.ManualVariable == true ? null : variable;
        }

        public Task<ConfigVariable> LoadFromKey(object key)
        {
            // A key that is not a string becomes null, and LoadFromKey then returns null.
            return LoadFromKey(key as string);
        }

        public ConfigVariable NewFromKey(string key)
        {
            return BllConfigVariable.GetNewFromKey(key);
        }

        public ConfigVariable NewFromKey(object key)
        {
            return NewFromKey(key as string);
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            lblName = new Label { Name = "lblName", Text = Resources.Name };
            lblValue = new Label { Name = "lblValue", Text = "Value" };
            txtName = new TextEdit { Name = "txtName" };
            spinValue = new SpinEdit { Name = "spinValue" };
            var spinValueProperties = (RepositoryItemSpinEdit)spinValue.Properties;
            spinValueProperties.MinValue = -MAX_VALUE;
            spinValueProperties.MaxValue = MAX_VALUE;
            spinValue.Properties.EditFormat.FormatType = FormatType.Custom;
            spinValue.Properties.EditFormat.FormatString = NumbersFormExtension.GetCustomFormat();

            var panel = new Panel { Name = "pnlFields", Size = new Size(420, 72) };
            AddRow(panel, 0, lblName, txtName);
            AddRow(panel, 1, lblValue, spinValue, 160);

            panel.Dock = DockStyle.Fill;
            SuspendLayout();
            Controls.Add(panel);
            panel.BringToFront();
            ClientSize = new Size(420, 72 + tbsDefault.Height);
            MinimumSize = new Size(360, 140);
            Name = "FormConfigVariable";
            Text = "Variable";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
