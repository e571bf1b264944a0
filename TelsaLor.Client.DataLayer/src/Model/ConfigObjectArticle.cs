/*
 * An article row of a ConfigObject: the chapter and article it adds to a budget, a quantity and a
 * variable whose value (Length) multiplies it. Length follows the variable, except for the manual
 * variable, whose value is typed on the row. As in CompArticle, the navigation setters keep the
 * key fields in step, and PrepareForSave and RestoreAfterSave detach and reattach them around a
 * save.
 */
using TelsaLor.Client.DataLayer.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.DataLayer.Model
{
    public class ConfigObjectArticle : BaseModelNotification, IStripOnSaving
    {
        private object[] _tmpSaveObjects;

        [Key]
        public int ConfigObjectArticleId { get; set; }

        public int ConfigObjectId { get; set; }

        private ConfigObject _configObject;
        [ForeignKey("ConfigObjectId")]
        public ConfigObject ConfigObject { get { return _configObject; } set { _configObject = value; if (value != null) { ConfigObjectId = value.ConfigObjectId; } } }

        [StringLength(PropertyConstSizes.NAME)]
        public string ConfigFamilyNumber { get; set; }

        private ConfigFamily _configFamily;
        [ForeignKey("ConfigFamilyNumber")]
        public ConfigFamily ConfigFamily { get { return _configFamily; } set { _configFamily = value; ConfigFamilyNumber = value?.Number; OnPropertyChanged("ConfigFamily"); } }

        [StringLength(PropertyConstSizes.SMALL_STRING)]
        public string CompArticleCode { get; set; }

        private CompArticle _compArticle;
        [ForeignKey("CompArticleCode")]
        public CompArticle CompArticle { get { return _compArticle; } set { _compArticle = value; CompArticleCode = value?.Code; OnPropertyChanged("CompArticle"); } }

        [StringLength(PropertyConstSizes.NAME)]
        public string ConfigVariableName { get; set; }

        private ConfigVariable _configVariable;
        [ForeignKey("ConfigVariableName")]
        public ConfigVariable ConfigVariable
        {
            get { return _configVariable; }
            set
            {
                _configVariable = value;
                ConfigVariableName = value?.Name;
                if (value != null && !value.ManualVariable) { Length = value.Value; }
                OnPropertyChanged("ConfigVariable");
            }
        }

        private decimal _quantity = 1;
        public decimal Quantity { get { return _quantity; } set { _quantity = value; OnPropertyChanged("Quantity"); OnPropertyChanged("Multiplier"); } }

        private decimal _length;
        public decimal Length { get { return _length; } set { _length = value; OnPropertyChanged("Length"); OnPropertyChanged("Multiplier"); } }

        [NotMapped]
        public decimal Multiplier => Quantity * Length;

        public void PrepareForSave(bool isNew)
        {
            _tmpSaveObjects = new object[] { _configObject, _configFamily, _compArticle, _configVariable };
            _configObject = null;
            _configFamily = null;
            _compArticle = null;
            _configVariable = null;
        }

        public void RestoreAfterSave()
        {
            _configObject = _tmpSaveObjects[0] as ConfigObject;
            _configFamily = _tmpSaveObjects[1] as ConfigFamily;
            _compArticle = _tmpSaveObjects[2] as CompArticle;
            _configVariable = _tmpSaveObjects[3] as ConfigVariable;
        }
    }
}
