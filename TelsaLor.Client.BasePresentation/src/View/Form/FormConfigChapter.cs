/*
 * Edits a chapter of the budget structure: its dotted number (NumberDisplay, the key of the form:
 * typing an existing number loads that chapter), name and description. The internal key (Number)
 * stays as it is. A chapter that a configuration uses is not removed.
 */
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TelsaLor.Client.BasePresentation.Controls;
using TelsaLor.Client.BasePresentation.Interfaces.Form;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.BasePresentation.View.Form
{
    public class FormConfigChapter : BaseEditForm<ConfigFamily>, IFormRemove<ConfigFamily>,
        IFormKeyControlChanceForceLoading<string, ConfigFamily>
    {
        private Label lblNumber;
        private Label lblName;
        private Label lblDescription;
        private TextEdit txtNumber;
        private TextEdit txtName;
        private TextBox txtDescription;

        internal FormConfigChapter()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The typed number as the chapters keep it: dotted (a comma counts as a dot), trimmed.
        /// </summary>
        private static string NormalizeNumber(string text)
        {
            // With text " 1,2 ", the comma becomes the splitter and the spaces at the ends are
            // dropped, giving 1.2. A null text stays null.
            return text?.Replace(',', BllConfigFamily.CONFIG_NUMBER_SPLITER).Trim();
        }

        /// <summary>
        /// One to CONFIG_FAMILY_MAX_DEPTH levels, none empty nor holding spaces (1, 1.2, 1.2.3).
        /// </summary>
        private static bool IsValidNumber(string number)
        {
            // Split keeps empty entries, so "1..2" and "1." both contain an empty level and are
            // refused. "1. 2" is refused because a level holds whitespace. Spaces at the ends were
            // already trimmed by NormalizeNumber.
            var levels = number.Split(BllConfigFamily.CONFIG_NUMBER_SPLITER);
            return levels.Length <= BllConfigFamily.CONFIG_FAMILY_MAX_DEPTH
                && levels.All(t => t.Length > 0 && !t.Any(char.IsWhiteSpace));
        }

        /// <summary>
        /// The pickers list the chapters anew.
        /// </summary>
        protected override void OnSaveComplete(ConfigFamily ob)
        {
            SearchBoxInline.ResetCachedViews();
        }

        #region IForm implementation

        public void ApplyLengthRestrictions()
        {
            txtNumber.Properties.MaxLength = PropertyConstSizes.NAME;
            txtName.Properties.MaxLength = PropertyConstSizes.NAME;
            txtDescription.MaxLength = PropertyConstSizes.DESCRIPTION;
        }

        public bool ValidateView()
        {
            // The number is normalized once, so the checks see the same text that
            // WriteViewToObject stores.
            var number = NormalizeNumber(txtNumber.Text);
            var valid = true;
            if (string.IsNullOrEmpty(number))
            {
                AddMissing(txtNumber, lblNumber);
                valid = false;
            }
            if (string.IsNullOrWhiteSpace(txtName.Text))
            {
                AddMissing(txtName, lblName);
                valid = false;
            }
            // The lookup runs only when both required fields are filled in.
            if (valid)
            {
                // Another chapter with that number: the key field would have loaded it.
                var other = Task.Run(() => BllConfigFamily.GetConfigFamilyByKey(number)).Result;
                // Both the format and the key are checked here. A chapter found under the number
                // is accepted only when its internal Number equals that of the loaded DataSource,
                // as when a chapter is saved again with its own number. The lookup runs through
                // Task.Run and .Result waits for it, which keeps this check synchronous.
                if (!IsValidNumber(number) || (other != null && other.Number != DataSource.Number))
                {
                    AddInvalidValue(txtNumber, lblNumber);
                    valid = false;
                }
            }
            return valid;
        }

        public void WriteViewToObject(ConfigFamily ob)
        {
            // The normalized number is stored. The internal Number is not touched here.
            ob.NumberDisplay = NormalizeNumber(txtNumber.Text);
            ob.Name = txtName.Text.Trim();
            ob.Description = txtDescription.Text;
        }

        public void LoadObjectToView(ConfigFamily ob)
        {
            txtNumber.Text = ob.NumberDisplay;
            txtName.Text = ob.Name;
            txtDescription.Text = ob.Description;
        }

        public async Task<ConfigFamily> SaveData(ConfigFamily ob)
        {
            // IsNew is cleared on the returned chapter, so the next save of it counts as an
            // update.
            var saved = await BllConfigFamily.SaveConfigFamily(ob);
            saved.IsNew = false;
            return saved;
        }

        public Task<ConfigFamily> New()
        {
            return BllConfigFamily.GetNew();
        }

        #endregion

        #region IFormRemove implementation

        public Task Remove(ConfigFamily ob)
        {
            return BllConfigFamily.RemoveConfigFamily(ob);
        }

        public Task<string> CanRemove(ConfigFamily ob)
        {
            // Whether a chapter can be removed is decided by ValidateConfigFamily. Its string
            // result is passed on unchanged.
            return BllConfigFamily.ValidateConfigFamily(ob);
        }

        #endregion

        #region IFormKeyControlChanceForceLoading implementation

        public Control GetKeyControl()
        {
            // txtNumber is the key control: what is typed there goes to LoadFromKey.
            return txtNumber;
        }

        /// <summary>
        /// The stored chapter of that number; null for the one loaded.
        /// </summary>
        public Task<ConfigFamily> LoadFromKey(string key)
        {
            key = NormalizeNumber(key);
            // Returns null in two cases: an empty key, and the number of the stored chapter that
            // is already loaded. A new chapter that carries the same number still triggers the
            // lookup.
            if (string.IsNullOrEmpty(key) || (DataSource != null && !DataSource.IsNew && DataSource.NumberDisplay == key))
                return Task.FromResult<ConfigFamily>(null);
            return BllConfigFamily.GetConfigFamilyByKey(key);
        }

        public Task<ConfigFamily> LoadFromKey(object key)
        {
            // A key that is not a string becomes null, and the result is then null.
            return LoadFromKey(key as string);
        }

        /// <summary>
        /// A new chapter with that number; its internal key is a new one, as in every new chapter.
        /// </summary>
        public ConfigFamily NewFromKey(string key)
        {
            // Only IsNew and NumberDisplay are set. Every other property keeps its default.
            var chapter = new ConfigFamily { IsNew = true };
            chapter.NumberDisplay = NormalizeNumber(key);
            return chapter;
        }

        public ConfigFamily NewFromKey(object key)
        {
            return NewFromKey(key as string);
        }

        #endregion

        #region Designer

        private void InitializeComponent()
        {
            lblNumber = new Label { Name = "lblNumber", Text = "Number" };
            lblName = new Label { Name = "lblName", Text = Resources.Name };
            lblDescription = new Label { Name = "lblDescription", Text = "Description" };
            txtNumber = new TextEdit { Name = "txtNumber" };
            txtName = new TextEdit { Name = "txtName" };
            txtDescription = new TextBox { Name = "txtDescription", Multiline = true, ScrollBars = ScrollBars.Vertical };

            var panel = new Panel { Name = "pnlFields", Size = new Size(480, 200) };
            AddRow(panel, 0, lblNumber, txtNumber, 160);
            AddRow(panel, 1, lblName, txtName);
            AddRow(panel, 2, lblDescription, txtDescription);
            txtDescription.Height = panel.Height - txtDescription.Top - 12;
            txtDescription.Anchor |= AnchorStyles.Bottom;

            panel.Dock = DockStyle.Fill;
            SuspendLayout();
            Controls.Add(panel);
            panel.BringToFront();
            ClientSize = new Size(480, 200 + tbsDefault.Height);
            MinimumSize = new Size(360, 220);
            Name = "FormConfigChapter";
            Text = "Chapter";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
