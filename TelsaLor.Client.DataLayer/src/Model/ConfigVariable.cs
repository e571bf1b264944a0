/*
 * A named value that multiplies the quantity of a configured article (a length, a height, ...).
 * The manual variable is the one whose value is typed on each article row instead.
 */
using TelsaLor.Client.DataLayer.Interfaces;
using System.ComponentModel.DataAnnotations;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.DataLayer.Model
{
    public class ConfigVariable : BaseModelNotification, IImportExportExcelHelper
    {
        private string _name;
        [Key]
        [StringLength(PropertyConstSizes.NAME)]
        public string Name { get { return _name; } set { _name = value; OnPropertyChanged("Name"); } }

        private decimal _value;
        public decimal Value { get { return _value; } set { _value = value; OnPropertyChanged("Value"); } }

        private bool _manualVariable;
        public bool ManualVariable { get { return _manualVariable; } set { _manualVariable = value; OnPropertyChanged("ManualVariable"); } }

        public override string ToString()
        {
            return Name;
        }

        public object[] ExportToExcellRow()
        {
            return new object[] { this.Name, this.Value };
        }

        public string GetPrimaryKey()
        {
            return this.Name;
        }
    }
}
