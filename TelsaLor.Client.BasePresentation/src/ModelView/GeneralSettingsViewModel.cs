/*
 * Copies the Z-axis, debug layer and decimal places settings from AppSettings into editable
 * properties when constructed; Save writes them back and persists them.
 */
namespace TelsaLor.Client.BasePresentation.ModelView
{
    using TelsaLor.Client.BusinessLayer.Model;
    using TelsaLor.Client.DataLayer.Model;

    public class GeneralSettingsViewModel : BaseModelNotification
    {
        public bool IgnoreZAxis { get; set; }
        public bool UseDebugLayer { get; set; }
        public int DecimalPlaces { get; set; }

        public GeneralSettingsViewModel()
        {
            IgnoreZAxis = AppSettings.IgnoreZAxis;
            UseDebugLayer = AppSettings.CreateDebugLayer;
            DecimalPlaces = AppSettings.DecimalPlaces;
        }

        public void Save()
        {
            AppSettings.IgnoreZAxis = IgnoreZAxis;
            // The debug layer flag is stored under AppSettings.CreateDebugLayer.
            AppSettings.CreateDebugLayer = UseDebugLayer;
            AppSettings.DecimalPlaces = DecimalPlaces;

            AppSettings.Save();
        }
    }
}
