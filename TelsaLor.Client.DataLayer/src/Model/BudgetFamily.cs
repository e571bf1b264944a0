/*
 * A node in the budget tree that holds either sub-families or articles and sums their totals.
 * Totals flow upward: a child calls IncrementTotal with a change, and each family forwards it to
 * its parent, or at the top to the budget, before adding it to itself. Display numbers are
 * hierarchical paths built from the parent's NumberDisplay and the family's Index, and
 * UpdateNumber pushes a change down through all descendants. RecalcTotals rebuilds all totals
 * bottom-up without propagation.
 */
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using TelsaLor.Metadata.Interfaces;
using System.Runtime.Serialization;
using TelsaLor.Metadata.Helpers;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.DataLayer.Model
{
    [DataContract]
    public class BudgetFamily : BaseModelNotification, IBudgetFamily, IConfig, IAutoNumber, IParentList, IChild, IExportReport
    {
        private string _number;
        [StringLength(PropertyConstSizes.NUMBER_KEY)]
        public string Number { get { return _number; } set { _number = value; OnPropertyChanged("Number"); } }

        private string _numberDisplay;
        [StringLength(PropertyConstSizes.NUMBER_KEY)]
        public string NumberDisplay
        {
            // Built lazily like the article number. Setting it derives Index from the text, and
            // setting Index rebuilds the stored path, so the stored path replaces the exact text
            // given.
            get { if (_numberDisplay == null) { BuildNumber(true); } return _numberDisplay; }
            set { _numberDisplay = value; Index = StringHelper.GetIndexFromNumber(_numberDisplay); OnPropertyChanged("NumberDisplay"); }
        }

        public int BudgetFamilyId { get; set; }
        [StringLength(PropertyConstSizes.NAME)]
        public string Name { get; set; }
        [StringLength(PropertyConstSizes.DESCRIPTION)]
        public string Description { get; set; }

        private decimal _total;
        /// <summary>
        /// Setting Total sends the difference upward through IncrementTotal, which also adds it to
        /// _total. Assigning value afterwards leaves _total equal to the new value.
        /// </summary>
        public decimal Total { get { return _total; } set { IncrementTotal(value - _total); _total = value; OnPropertyChanged("Total"); } }

        [StringLength(PropertyConstSizes.NAME)]
        public string ConfigFamilyNumber { get; set; }


        private int _index;

        public int? ParentBudgetFamilyId { get; set; }

        public Guid? BudgetId { get; set; }

        private bool _generated;
        public bool IsGenerated { get { return _generated; } set { _generated = value; OnPropertyChanged("IsGenerated"); } }
        private BudgetFamily _parentBudgetFamily;
        private IParentList _parent;
        private Budget _budget;

        [NotMapped]
        public BudgetChildTypeEnum BudgetChildType
        {
            get
            {
                // While the kind is NotDefined, it is inferred from the child collections, with
                // articles taking precedence. An empty family stays NotDefined and is inferred
                // again on the next read.
                if(_budgetChildType == BudgetChildTypeEnum.NotDefined)
                {
                    if(ChildsBudgetCompArticle.Count > 0)
                    {
                        _budgetChildType = BudgetChildTypeEnum.CompArticle;
                    }
                    else if(ChildsBudgetFamily.Count > 0)
                    {
                        _budgetChildType = BudgetChildTypeEnum.Family;
                    }
                    else
                    {
                        _budgetChildType = BudgetChildTypeEnum.NotDefined;
                    }
                }
                return _budgetChildType;
            }
            set { _budgetChildType = value; OnPropertyChanged(nameof(BudgetChildType)); }
        }


        public BudgetFamily()
        {
            // Number is a random unique string, separate from the hierarchical NumberDisplay.
            Number = Guid.NewGuid().ToString();
            ChildsBudgetFamily = new HashSet<BudgetFamily>();
            ChildsBudgetCompArticle = new HashSet<BudgetCompArticle>();
        }

        private void BuildNumber(bool silenced = false)
        {
            if (ParentBudgetFamily != null)
            {
                // For example, parent 2 with Index 1 gives 2.1; a top-level family is just its
                // Index.
                _numberDisplay = $"{ParentBudgetFamily.NumberDisplay}.{Index}";
            }
            else
            {
                _numberDisplay = Index.ToString();
            }
            if (silenced == false) { OnPropertyChanged(nameof(NumberDisplay)); }
        }

        [NotMapped]
        public int Index
        {
            get { return _index; }
            set
            {
                _index = value;
                UpdateNumber();
                OnPropertyChanged("Index");
            }
        }

        [ForeignKey("ParentBudgetFamilyId")]
        public BudgetFamily ParentBudgetFamily
        {
            get { return _parentBudgetFamily; }
            set
            {
                _parentBudgetFamily = value;
                _parent = value;
                // Also sets _parent, the target of total propagation. The foreign key is copied
                // only when a parent is given, whereas the Budget setter below also clears its key
                // on null.
                if (ParentBudgetFamily != null) { ParentBudgetFamilyId = ParentBudgetFamily.BudgetFamilyId; }
            }
        }


        [ForeignKey("BudgetId")]
        public Budget Budget
        {
            get { return _budget; }
            set
            {
                _budget = value;
                if(value != null) { BudgetId = value.BudgetId; }
                else { BudgetId = null; }
            }
        }

        [ForeignKey("ConfigFamilyNumber")]
        public ConfigFamily ConfigFamily { get; set; }

        public ICollection<BudgetFamily> ChildsBudgetFamily { get; set; }

        public ICollection<BudgetCompArticle> ChildsBudgetCompArticle { get; set; }

        [NotMapped]
        public IParentList Parent
        {
            get
            {
                return _parent;
            }
        }

        private BudgetChildTypeEnum _budgetChildType = BudgetChildTypeEnum.NotDefined;

        [NotMapped]
        public IEnumerable<IChild> Childs
        {
            get
            {
                // A family holds one kind of child: sub-families are returned if any exist,
                // otherwise articles, each ordered by Index.
                if (this.ChildsBudgetFamily.Count > 0)
                {
                    return this.ChildsBudgetFamily.OrderBy(v => v.Index);
                }
                return this.ChildsBudgetCompArticle.OrderBy(v => v.Index);
            }
        }

        private void ReorderIndex()
        {
            // Renumbers children 1..n in their current Index order and writes only the indices
            // that differ; for example, 2, 5 and 9 become 1, 2 and 3. Each write rebuilds that
            // child's number.
            int current = 0;
            foreach (var item in this.Childs.OfType<IAutoNumber>().OrderBy(v => v.Index))
            {
                current++;
                if (item.Index != current)
                {
                    item.Index = current;
                }
            }
        }

        internal void AddChild(object ob)
        {
            // Each child's existing total is captured and added through the Total setter, so it
            // climbs to the parent or the budget. For example, a family at 100 given a child at 30
            // sends 30 upward and ends at 130.
            decimal toSum = default(decimal);            
            if (ob is BudgetCompArticle)
            {
                
                BudgetCompArticle bca = ob as BudgetCompArticle;
                ChildsBudgetCompArticle.Add(bca);
                toSum = bca.Total;
                // Setting the back reference also makes this family the article's Parent, so later
                // price or quantity edits report here.
                bca.BudgetFamily = this;
                this.BudgetChildType = BudgetChildTypeEnum.CompArticle;
            }
            else if (ob is BudgetFamily)
            {
                BudgetFamily bf = ob as BudgetFamily;
                ChildsBudgetFamily.Add(bf);
                bf.ParentBudgetFamily = this;
                toSum = bf.Total;
                this.BudgetChildType = BudgetChildTypeEnum.Family;
            }
            if(toSum != 0)
            {
                this.Total = this.Total + toSum;
            }
        }

        internal void RemoveChild(object ob)
        {
            if (ob is BudgetCompArticle)
            {
                BudgetCompArticle bca = ob as BudgetCompArticle;
                // The child's total is subtracted upward before the child leaves the collection.
                this.IncrementTotal(-bca.Total);
                ChildsBudgetCompArticle.Remove(bca);
            }
            else if (ob is BudgetFamily)
            {
                BudgetFamily bf = ob as BudgetFamily;
                this.IncrementTotal(-bf.Total);
                ChildsBudgetFamily.Remove(bf);
            }
        }

        public string[] BindingArray()
        {
            return new string[] { nameof(NumberDisplay), nameof(Name), String.Empty, String.Empty, String.Empty, nameof(Total) };
        }

        public void IncrementTotal(decimal diference)
        {
            // Only one of parent or budget receives the change, so a nested family's change
            // reaches the budget exactly once, through its top-level ancestor.
            if (this.Parent != null)
            {
                this.Parent.IncrementTotal(diference);
            }
            else if(Budget != null)
            {
                Budget.IncrementTotal(diference);
            }
            _total = _total + diference;
            OnPropertyChanged(nameof(Total));
        }

        public void UpdateNumber()
        {
            BuildNumber(false);
            // Children are renumbered after this family because their numbers are built from its
            // new NumberDisplay; for example, moving from Index 2 to 3 turns child 2.1 into 3.1.
            foreach (BudgetFamily item in ChildsBudgetFamily)
            {
                item.UpdateNumber();
            }
            foreach (BudgetCompArticle item in ChildsBudgetCompArticle)
            {
                item.UpdateNumber();
            }
        }

        public decimal RecalcTotals(bool silent = false)
        {
            decimal result = default(decimal);
            // Recursive sum over Childs. The field is written directly, so no change propagates,
            // and the result is returned for the caller's own sum.
            foreach (IChild item in Childs)
            {
                result = result + item.RecalcTotals(silent);
            }
            _total = result;
            if (!silent) { OnPropertyChanged(nameof(Total)); }
            return Total;
        }

        public override void SetAsNew()
        {
            base.SetAsNew();
            // Resets the int key to its default.
            BudgetFamilyId = 0;
        }
    }
}
