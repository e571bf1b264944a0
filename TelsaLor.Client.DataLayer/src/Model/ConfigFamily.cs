/*
 * A chapter of the budget structure, keyed by Number, shown by its dotted NumberDisplay (1, 1.2,
 * 1.2.3). Configured articles point to a chapter, and a generated budget turns each chapter into
 * a BudgetFamily.
 */
using TelsaLor.Client.DataLayer.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.DataLayer.Model
{
    public class ConfigFamily : BaseModelNotification, IImportExportExcelHelper
    {
        private string _number;
        [Key]
        [StringLength(PropertyConstSizes.NAME)]
        public string Number { get { return _number; } set { _number = value; OnPropertyChanged("Number"); } }

        private string _numberDisplay;
        [StringLength(PropertyConstSizes.NAME)]
        public string NumberDisplay { get { return _numberDisplay; } set { _numberDisplay = value; OnPropertyChanged("NumberDisplay"); } }

        private string _name;
        [Required]
        [StringLength(PropertyConstSizes.NAME)]
        public string Name { get { return _name; } set { _name = value; OnPropertyChanged("Name"); } }

        private string _description;
        [StringLength(PropertyConstSizes.DESCRIPTION)]
        public string Description { get { return _description; } set { _description = value; OnPropertyChanged("Description"); } }

        public ConfigFamily()
        {
            // As in BudgetFamily, Number is a random unique string, separate from NumberDisplay.
            Number = Guid.NewGuid().ToString();
        }

        public override string ToString()
        {
            return $"{NumberDisplay} - {Name}";
        }

        public BudgetFamily ToBudgetFamily()
        {
            return new BudgetFamily
            {
                Number = Number,
                NumberDisplay = NumberDisplay,
                ConfigFamilyNumber = Number,
                Name = Name,
                Description = Description
            };
        }

        public object[] ExportToExcellRow()
        {
            return new object[] { this.NumberDisplay, this.Name, this.Description };
        }

        public string GetPrimaryKey()
        {
            return this.NumberDisplay;
        }
    }
}
