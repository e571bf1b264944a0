/*
 * Holds the project settings in static properties shared by the whole process, for example
 * CreateDebugLayer, which GenerateAsync reads. LoadFromDatabase fills them from the stored row and
 * Save writes the current values back. Until LoadFromDatabase runs, they keep their initializers
 * and type defaults.
 */
using System.Globalization;
using System.Threading.Tasks;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Model;

namespace TelsaLor.Client.BusinessLayer.Model
{
    /// <summary>
    /// The general settings of the open project, kept in its ApplicationSetting row.
    /// </summary>
    public static class AppSettings
    {
        private const int DEFAULT_DECIMAL_PLACES = 2;

        /// <summary>
        /// Two places until a project is loaded.
        /// </summary>
        public static int DecimalPlaces { get; set; } = DEFAULT_DECIMAL_PLACES;

        public static bool IgnoreZAxis { get; set; }

        public static bool CreateDebugLayer { get; set; }

        public static LanguageEnum Language { get; set; }

        /// <summary>
        /// A new culture is built on every read, and any language without a case, including the
        /// enum's default, maps to pt-PT.
        /// </summary>
        public static CultureInfo LanguageAsCultureInfo
        {
            get
            {
                switch (Language)
                {
                    case LanguageEnum.ENGB: return new CultureInfo("en-GB");
                    case LanguageEnum.ESES: return new CultureInfo("es-ES");
                    case LanguageEnum.FRFR: return new CultureInfo("fr-FR");
                    default: return new CultureInfo("pt-PT");
                }
            }
        }

        /// <summary>
        /// Reads the settings of the open project; a project without them gets the defaults.
        /// </summary>
        public static async Task LoadFromDatabase()
        {
            // When no row is stored, a fresh ApplicationSetting with two decimal places is used,
            // and the other properties take whatever values it gets when constructed.
            var setting = await BllSettings.Load() ?? new ApplicationSetting { DecimalPlaces = DEFAULT_DECIMAL_PLACES };
            DecimalPlaces = setting.DecimalPlaces;
            IgnoreZAxis = setting.IgnoreZAxis;
            CreateDebugLayer = setting.CreateDebugLayer;
            Language = setting.Language;
        }

        public static void Save()
        {
            // Builds a new row from the current static values instead of changing a loaded one.
            BllSettings.SaveSettings(new ApplicationSetting
            {
                DecimalPlaces = DecimalPlaces,
                IgnoreZAxis = IgnoreZAxis,
                CreateDebugLayer = CreateDebugLayer,
                Language = Language
            });
        }
    }
}
