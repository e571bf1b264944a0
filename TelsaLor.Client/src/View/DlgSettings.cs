using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.ModelView;
using TelsaLor.Client.BasePresentation.Properties;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.View
{
    /// <summary>
    /// The general settings of the open project.
    /// </summary>
    public class DlgSettings : Form
    {
        private readonly GeneralSettingsViewModel _settings = new GeneralSettingsViewModel();
        private readonly NumericUpDown _decimalPlaces = new NumericUpDown { Maximum = PropertyConstSizes.MAX_DECIMAL_PLACES };
        private readonly CheckBox _ignoreZAxis = new CheckBox { Text = "Ignore the Z axis", AutoSize = true };
        private readonly CheckBox _debugLayer = new CheckBox { Text = "Create a debug layer when generating a budget", AutoSize = true };

        public DlgSettings()
        {
            Text = Resources.GeneralConfigs;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;

            _decimalPlaces.Value = _settings.DecimalPlaces;
            _ignoreZAxis.Checked = _settings.IgnoreZAxis;
            _debugLayer.Checked = _settings.UseDebugLayer;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var layout = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(8) };
            layout.Controls.AddRange(new Control[] { new Label { Text = "Decimal places", AutoSize = true }, _decimalPlaces, _ignoreZAxis, _debugLayer, ok, cancel });
            Controls.Add(layout);
            AcceptButton = ok;
            CancelButton = cancel;
            FormClosed += (s, e) =>
            {
                if (DialogResult == DialogResult.OK)
                {
                    _settings.DecimalPlaces = (int)_decimalPlaces.Value;
                    _settings.IgnoreZAxis = _ignoreZAxis.Checked;
                    _settings.UseDebugLayer = _debugLayer.Checked;
                    _settings.Save();
                }
            };
        }
    }
}
