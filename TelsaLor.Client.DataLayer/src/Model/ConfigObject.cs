/*
 * The configuration of a kind of drawing object: the layer, type, colour, line type, block,
 * attribute, property and text values that an entity must match, and the article rows that each
 * matching entity adds to a generated budget. Rows removed from ConfigObjectArticles are kept
 * aside, so that a save can delete them.
 */
using TelsaLor.Client.DataLayer.Enum;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TelsaLor.Metadata.Helpers;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.DataLayer.Model
{
    public class ConfigObject : BaseModelNotification
    {
        private readonly List<ConfigObjectArticle> _removedChilds = new List<ConfigObjectArticle>();

        [Key]
        public int ConfigObjectId { get; set; }

        [StringLength(PropertyConstSizes.NAME)]
        public string Name { get; set; }

        [StringLength(PropertyConstSizes.NAME)]
        public string LayerName { get; set; }

        public CadObjectTypeEnum? Type { get; set; }

        [StringLength(PropertyConstSizes.NAME)]
        public string Shape { get; set; }

        [StringLength(PropertyConstSizes.NAME)]
        public string LineType { get; set; }

        [StringLength(PropertyConstSizes.NAME)]
        public string BlockName { get; set; }

        [StringLength(PropertyConstSizes.NAME)]
        public string Color { get; set; }

        [StringLength(PropertyConstSizes.DESCRIPTION)]
        public string Contents { get; set; }

        [StringLength(PropertyConstSizes.NAME)]
        public string Advanced1Name { get; set; }

        [StringLength(PropertyConstSizes.DESCRIPTION)]
        public string Advanced1 { get; set; }

        [StringLength(PropertyConstSizes.NAME)]
        public string Attribute1Name { get; set; }

        [StringLength(PropertyConstSizes.DESCRIPTION)]
        public string Attribute1 { get; set; }

        [StringLength(PropertyConstSizes.NAME)]
        public string Attribute2Name { get; set; }

        [StringLength(PropertyConstSizes.DESCRIPTION)]
        public string Attribute2 { get; set; }

        [NotMapped]
        public bool IsClone { get; set; }

        private ICollection<ConfigObjectArticle> _configObjectArticles;
        /// <summary>
        /// Always a RemovableBindingList, which the grid edits directly; what it removes is
        /// collected for GetRemovedChilds.
        /// </summary>
        public ICollection<ConfigObjectArticle> ConfigObjectArticles
        {
            get { return _configObjectArticles; }
            set
            {
                var list = value as RemovableBindingList<ConfigObjectArticle>;
                if (list == null && value != null)
                {
                    list = new RemovableBindingList<ConfigObjectArticle>();
                    foreach (var item in value) { list.Add(item); }
                }
                if (list != null) { list.BeforeRemove += t => _removedChilds.Add(t); }
                _configObjectArticles = list;
            }
        }

        public ConfigObject()
        {
            ConfigObjectArticles = new RemovableBindingList<ConfigObjectArticle>();
        }

        public IEnumerable<ConfigObjectArticle> GetRemovedChilds()
        {
            return _removedChilds;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
