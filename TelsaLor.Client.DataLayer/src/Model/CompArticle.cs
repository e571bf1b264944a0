/*
 * A catalog article keyed by Code, with a price and a unit, placed in an optional family and
 * subfamily. The navigation setters keep the id fields in step. The article can be turned into a
 * spreadsheet row and compared against a stored copy to decide whether an update is needed.
 * PrepareForSave and RestoreAfterSave detach and reattach the family references around a save.
 */
using TelsaLor.Client.DataLayer.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Xml.Serialization;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.DataLayer.Model
{
    public class CompArticle : BaseModelNotification, IImportExportExcelHelper, IStripOnSaving
    {
        private object[] _tmpSaveObjects;

        private string _code;
        [Key]
        [StringLength(PropertyConstSizes.SMALL_STRING)]
        public string Code { get { return _code; } set { _code = value; OnPropertyChanged("Code"); } }

        private int? _compArticleFamilyId;
        public int? CompArticleFamilyId { get { return _compArticleFamilyId; } set { _compArticleFamilyId = value; OnPropertyChanged("CompArticleFamilyId"); } }

        private int? _compArticleSubFamilyId;
        public int? CompArticleSubFamilyId { get { return _compArticleSubFamilyId; } set { _compArticleSubFamilyId = value; OnPropertyChanged("CompArticleSubFamilyId"); } }

        private string _name;
        [StringLength(PropertyConstSizes.NAME)]
        public string Name { get { return _name; } set { _name = value; OnPropertyChanged("Name"); } }

        private string _description;
        [StringLength(PropertyConstSizes.DESCRIPTION)]
        public string Description { get { return _description; } set { _description = value; OnPropertyChanged("Description"); } }

        private string _unitType;
        [StringLength(PropertyConstSizes.SMALL_STRING)]
        public string UnityType { get { return _unitType; } set { _unitType = value; OnPropertyChanged("UnityType"); } }

        private decimal _price;
        public decimal Price { get { return _price; } set { _price = value; OnPropertyChanged("Price"); } }

        private CompArticleFamily _compArticleFamily;
        /// <summary>
        /// Assigning a family copies its key into the id field, or clears the field on null. The
        /// field is written directly, so no CompArticleFamilyId change event fires.
        /// </summary>
        [ForeignKey("CompArticleFamilyId")]
        public CompArticleFamily CompArticleFamily { get { return _compArticleFamily; } set { _compArticleFamily = value; if (_compArticleFamily == null) { _compArticleFamilyId = null; } else { _compArticleFamilyId = _compArticleFamily.CompArticleFamilyId; } OnPropertyChanged("CompArticleFamily"); } }

        private CompArticleFamily _compArticleSubFamily;
        [ForeignKey("CompArticleSubFamilyId")]
        public CompArticleFamily CompArticleSubFamily { get { return _compArticleSubFamily; } set { _compArticleSubFamily = value; if (_compArticleSubFamily == null) { _compArticleSubFamilyId = null; } else { _compArticleSubFamilyId = _compArticleSubFamily.CompArticleFamilyId; } OnPropertyChanged("CompArticleSubFamily"); } }

        public override string ToString()
        {
            return $"{Code} - {Name}";
        }


        public object[] ExportToExcellRow()
        {
            // Column order is code, name, description, unit, price, family name, subfamily name;
            // missing families export as empty strings.
            return new object[] { this.Code,
                this.Name,
                this.Description,
                this.UnityType,
                this.Price,
                this.CompArticleFamily?.Name ?? string.Empty,
                this.CompArticleSubFamily?.Name ?? string.Empty
            };
        }


        public bool IsUpdatable(CompArticle oldItem)
        {

            // True when any of the seven compared fields differ; for example, records equal except
            // for Price 10 versus 12 give true. Families are compared by id, not by reference.
            return !(
                this.Code == oldItem.Code
                && this.CompArticleFamilyId == oldItem.CompArticleFamilyId
                && this.CompArticleSubFamilyId == oldItem.CompArticleSubFamilyId
                && this.Name == oldItem.Name
                && this.Description == oldItem.Description
                && this.UnityType == oldItem.UnityType
                && this.Price == oldItem.Price);
        }

        public string GetPrimaryKey()
        {
            return this.Code;
        }

        public void PrepareForSave(bool isNew)
        {
            // The references are stashed and nulled so the save sees only the id fields. The ids
            // themselves are left as they are, and no events fire.
            _tmpSaveObjects = new object[] { _compArticleFamily, _compArticleSubFamily };
            _compArticleFamily = null;
            _compArticleSubFamily = null;
        }

        public void RestoreAfterSave()
        {
            // Must follow PrepareForSave: before that call the stash is null and indexing it
            // throws.
            _compArticleFamily = _tmpSaveObjects[0] as CompArticleFamily;
            _compArticleSubFamily = _tmpSaveObjects[1] as CompArticleFamily;
        }
    }
}
