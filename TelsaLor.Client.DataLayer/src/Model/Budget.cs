/*
 * Root of an estimate tree: a budget holds a flat set of all its families and articles, while the
 * nesting lives on BudgetFamily. AddChild and RemoveChild route each change through the parent
 * family, so the change in total climbs up into BudgetTotal. Removed items are collected for later
 * deletion and handed out by GetChildsToRemove. RecalcTotals rebuilds the total from the top-level
 * families.
 */
using TelsaLor.Client.DataLayer.Interfaces;
using TelsaLor.Metadata.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.DataLayer.Model
{
    public class Budget : BaseModelNotification, IBudget, IExportReport
    {
        private Guid _budgetId;
        [Key]
        public Guid BudgetId
        {
            // The key is created on first read when empty, so a new budget has an id before it is
            // saved and before children copy it into their BudgetId.
            get { if (_budgetId == Guid.Empty) { BuildBudgetId(); } return _budgetId; }
            set { _budgetId = value; }
        }

        private string _name;
        [StringLength(PropertyConstSizes.NAME)]
        public string Name { get { return _name; } set { _name = value; OnPropertyChanged("Name"); } }

        [StringLength(PropertyConstSizes.NUMBER)]
        public string BudgetNumber { get; set; }

        public DateTime BudgetDate { get; set; }

        [StringLength(PropertyConstSizes.NAME)]
        public string BudgetAddress1 { get; set; }

        [StringLength(PropertyConstSizes.CEP)]
        public string BudgetCEP { get; set; }
        
        [StringLength(PropertyConstSizes.COUNTRY)]
        public string BudgetCountry { get; set; }

        [StringLength(PropertyConstSizes.HALF_NAME)]
        public string BudgetCity { get; set; }

        private decimal _budgetTotal;

        public decimal BudgetTotal
        {
            get { return _budgetTotal; }
            private set { _budgetTotal = value; OnPropertyChanged("BudgetTotal"); }
        }

        private IEnumerable<BudgetFamily> _budgetFamiliesOrdered;
        private bool _isDirtyBudgetFamiliesOrdered = true;

        /// <summary>
        /// Families and articles removed through RemoveChild are kept here so the caller can delete
        /// them from the store; nothing here ever clears the lists.
        /// </summary>
        private readonly Tuple<List<BudgetFamily>,List<BudgetCompArticle>> _removeElements = new Tuple<List<BudgetFamily>, List<BudgetCompArticle>>(new List<BudgetFamily>(),new List<BudgetCompArticle>());

        public Budget()
        {
            BudgetCompArticles = new HashSet<BudgetCompArticle>();
            BudgetFamilies = new HashSet<BudgetFamily>();
        }

        public ICollection<BudgetCompArticle> BudgetCompArticles { get; set; }
        public ICollection<BudgetFamily> BudgetFamilies { get; set; }

        [NotMapped]
        public IEnumerable<BudgetFamily> BudgetFamiliesOrdered
        {
            get
            {                
                // The query is lazy LINQ over BudgetFamilies, so it reflects the set's contents
                // when enumerated. It keeps only top-level families (no ParentBudgetFamilyId),
                // ordered by Index.
                if (_isDirtyBudgetFamiliesOrdered)
                {
                    _budgetFamiliesOrdered = BudgetFamilies.OrderBy(v => v.Index).Where(t => t.ParentBudgetFamilyId == null);
                }
                return _budgetFamiliesOrdered;
            }
        }
        private void BuildBudgetId()
        {
            _budgetId = Guid.NewGuid();
        }

        internal void IncrementTotal(decimal diference)
        {
            BudgetTotal = BudgetTotal + diference;
        }

        public override string ToString()
        {
            return this.Name;
        }

        /// <summary>
        /// Registers the child in the budget's flat collections and sets its Budget back reference.
        /// With a non-null parent, parent.AddChild then links it into the tree and adds its total,
        /// which climbs up to BudgetTotal. With a null parent no total is added here.
        /// </summary>
        public void AddChild(object child, BudgetFamily parent = null)
        {
            if(child is BudgetCompArticle)
            {
                BudgetCompArticle article = child as BudgetCompArticle;
                BudgetCompArticles.Add(article);
                article.Budget = this;
            }
            else if(child is BudgetFamily)
            {
                BudgetFamily family = child as BudgetFamily;
                _isDirtyBudgetFamiliesOrdered = true;
                family.Budget = this;
                BudgetFamilies.Add(family);
            }
            if (parent != null)
            {
                parent.AddChild(child);
            }
        }

        public void RemoveChild(object ob)
        {
            if(ob is BudgetCompArticle)
            {
                BudgetCompArticle article = ob as BudgetCompArticle;
                BudgetCompArticles.Remove(article);
                // An article inside a family is subtracted through the family, whose
                // IncrementTotal forwards the change up to this budget; a loose article was never
                // added to the budget's total, so nothing comes off it.
                if (article.BudgetFamily != null)
                {
                    article.BudgetFamily.RemoveChild(article);
                }
                _removeElements.Item2.Add(article);
            }
            else if (ob is BudgetFamily)
            {
                BudgetFamily family = ob as BudgetFamily;
                BudgetFamilies.Remove(family);
                // Families follow the same split: a nested family is detached from its parent,
                // which passes the negative total upward, while a top-level family's total comes
                // straight off BudgetTotal.
                if (family.ParentBudgetFamily != null)
                {
                    family.ParentBudgetFamily.RemoveChild(family);
                }
                else
                {
                    IncrementTotal(-family.Total);
                }
                _removeElements.Item1.Add(family);
            }
        }

        public override void SetAsNew()
        {
            base.SetAsNew();
            // Besides the cleared creation date, the budget gets a fresh key distinct from its
            // previous one.
            BudgetId = Guid.NewGuid();
        }

        public Tuple<List<BudgetFamily>,List<BudgetCompArticle>> GetChildsToRemove()
        {
            return _removeElements;
        }

        public void RecalcTotals(bool silent = false)
        {
            decimal result = default(decimal);
            // Sums the recursive recalculation of each top-level family and writes the field
            // directly, so nothing goes through IncrementTotal. With silent true no event fires
            // either.
            foreach (BudgetFamily item in BudgetFamilies.Where(t => t.Parent == null))
            {
                result = result + item.RecalcTotals(silent);
            }            
            _budgetTotal = result;
            if(silent == false) { OnPropertyChanged(nameof(BudgetTotal)); }
        }

        public string[] BindingArray()
        {
            // Six report columns matching BudgetCompArticle's layout (number, name, unit,
            // quantity, price, total); a budget row fills only the total.
            return new string[] { null, null, null, null, null, nameof(BudgetTotal) };
        }
    }
}
