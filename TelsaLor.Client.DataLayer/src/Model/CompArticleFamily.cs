/*
 * A catalog family that may sit under a parent family, forming the family and subfamily levels
 * that CompArticle refers to. As in CompArticle, the parent reference keeps its id field in step,
 * is detached before a save and is reattached after it.
 */
using TelsaLor.Client.DataLayer.Interfaces;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.DataLayer.Model
{
    public class CompArticleFamily : BaseModelNotification, IStripOnSaving
    {
        private object[] _tmpSaveObjects;

        public const int MAX_DEPTH = 2;
        private int _compArticleFamilyId;
        [Key]
        public int CompArticleFamilyId { get { return _compArticleFamilyId; } set { _compArticleFamilyId = value; OnPropertyChanged("CompArticleFamilyId"); } }

        private string _name;
        [Required]
        [StringLength(PropertyConstSizes.NAME)]
        public string Name { get { return _name; } set { _name = value; OnPropertyChanged("Name"); } }

        private int? _parentCompArticleFamilyId;
        public int? ParentCompArticleFamilyId { get { return _parentCompArticleFamilyId; } set { _parentCompArticleFamilyId = value; OnPropertyChanged("ParentCompArticleFamilyId"); } }

        private CompArticleFamily _parentCompArticleFamily;

        /// <summary>
        /// Setting the parent copies its key, or null, into ParentCompArticleFamilyId through the
        /// field, so only the ParentCompArticleFamily change is announced.
        /// </summary>
        [ForeignKey("ParentCompArticleFamilyId")]
        public CompArticleFamily ParentCompArticleFamily { get { return _parentCompArticleFamily; } set { _parentCompArticleFamily = value; if (_parentCompArticleFamily == null) { _parentCompArticleFamilyId = null; } else { _parentCompArticleFamilyId = _parentCompArticleFamily.CompArticleFamilyId; } OnPropertyChanged("ParentCompArticleFamily"); } }

        public override string ToString()
        {
            return Name;
        }

        public void PrepareForSave(bool isNew)
        {
            _tmpSaveObjects = new object[] { _parentCompArticleFamily };
            _parentCompArticleFamily = null;
        }

        public void RestoreAfterSave()
        {
            // Valid only after PrepareForSave, which fills the stash with the parent reference.
            _parentCompArticleFamily = _tmpSaveObjects[0] as CompArticleFamily;
        }
    }
}
