/*
 * The general settings of a project, one row per project database.
 */
using TelsaLor.Client.DataLayer.Enum;
using System.ComponentModel.DataAnnotations;

namespace TelsaLor.Client.DataLayer.Model
{
    public class ApplicationSetting
    {
        [Key]
        public int ApplicationSettingId { get; set; }

        public int DecimalPlaces { get; set; }

        public bool IgnoreZAxis { get; set; }

        public bool CreateDebugLayer { get; set; }

        public LanguageEnum Language { get; set; }
    }
}
