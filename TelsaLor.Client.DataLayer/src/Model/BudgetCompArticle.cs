/*
 * A priced line item in a budget: quantity is the manual plus the automatic quantity, and total is
 * quantity times price. Its number is the owning family's display number plus its own Index.
 * Setting price or a quantity computes the difference from the stored total and pushes it through
 * IncrementTotal to the parent family, so family and budget totals follow every edit. RecalcTotals
 * instead recomputes from scratch without propagation, for a full rebuild started from the budget.
 */
using TelsaLor.Client.DataLayer.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using TelsaLor.Metadata.Interfaces;
using System.Runtime.Serialization;
using TelsaLor.Metadata.Helpers;
using TelsaLor.Metadata.Const;

namespace TelsaLor.Client.DataLayer.Model
{
    [DataContract]
    public class BudgetCompArticle : BaseModelNotification, IBudgetCompArticle, ICompArt, IAutoNumber, IChild, IExportReport
    {
        [Key]
        public int BudgetCompArticleId { get; set; }

        private string _name;
        [StringLength(PropertyConstSizes.NAME)]
        public string Name { get { return _name; } set { _name = value; OnPropertyChanged("Name"); } }

        private string _description;
        [StringLength(PropertyConstSizes.DESCRIPTION)]
        public string Description { get { return _description; } set { _description = value; OnPropertyChanged("Description"); } }

        private string _unityType;
        [StringLength(PropertyConstSizes.SMALL_STRING)]
        public string UnityType { get { return _unityType; } set { _unityType = value; OnPropertyChanged("UnityType"); } }

        private string _number;
        [StringLength(PropertyConstSizes.NUMBER_KEY)]
        public string Number
        {
            // Built lazily on first read. If the article has no family yet, BuildNumber leaves the
            // field null and the build is tried again on the next read.
            get { if (_number == null) { BuildNumber(true); } return _number; }
            set
            {
                _number = value;
                // Index is derived from the assigned text, and setting Index rebuilds _number from
                // the family path. Whenever a family is attached, the stored value therefore ends
                // up as the family number plus the derived index.
                Index = StringHelper.GetIndexFromNumber(_number);
                OnPropertyChanged("Number");
            }
        }

        private IParentList _parent;

        [StringLength(PropertyConstSizes.NUMBER_KEY)]
        public string NumberDisplay { get { return this.Number; } set { this.Number = value; this.OnPropertyChanged(nameof(this.NumberDisplay)); } }

        /// <summary>
        /// Starts at 1, so an article numbers as the first child before any index is assigned.
        /// </summary>
        private int _index = 1;
        public int Index { get { return _index; } set { _index = value; UpdateNumber(); OnPropertyChanged("Index"); } }

        private decimal _total;
        private decimal _price;
        public decimal Price { get { return _price; } set { _price = value; OnPropertyChanged("Price"); UpdateTotal(); } }

        private decimal _quantityAutomatic;
        /// <summary>
        /// Each quantity-part setter recomputes Quantity from both parts, and that in turn updates
        /// the total; for example, manual 2 then automatic 3 gives Quantity 5.
        /// </summary>
        public decimal QuantityAutomatic { get { return _quantityAutomatic; } set { _quantityAutomatic = value; Quantity = value + QuantityManual; OnPropertyChanged("QuantityAutomatic"); } }

        private decimal _quantityManual;
        public decimal QuantityManual { get { return _quantityManual; } set { _quantityManual = value; Quantity = value + QuantityAutomatic; OnPropertyChanged("QuantityManual"); } }

        private decimal _quantity;
        public decimal Quantity { get { return _quantity; } set { _quantity = value; OnPropertyChanged("Quantity"); UpdateTotal(); } }
        private bool _generated;
        public bool IsGenerated { get { return _generated; } set { _generated = value; OnPropertyChanged("IsGenerated"); } }

        public decimal Total { get { return _total; } set { _total = value; OnPropertyChanged("Total"); } }

        public int BudgetFamilyId { get; set; }

        [StringLength(PropertyConstSizes.SMALL_STRING)]
        public string CompArticleCode { get; set; }

        public Guid? BudgetId { get; set; }

        private BudgetFamily _budgetFamily;
        [ForeignKey("BudgetFamilyId")]
        public BudgetFamily BudgetFamily
        {
            get { return _budgetFamily; }
            set
            {
                // The family also becomes the Parent used for total propagation. The foreign key
                // is copied only when a family is given.
                _budgetFamily = value;
                _parent = _budgetFamily;
                if (_budgetFamily != null) { BudgetFamilyId = _budgetFamily.BudgetFamilyId; }
            }
        }

        [ForeignKey("CompArticleCode")]
        public CompArticle CompArticle { get; set; }

        private Budget _budget;
        [ForeignKey("BudgetId")]
        public Budget Budget
        {
            get
            {
                return _budget;
            }
            set
            {
                _budget = value;
                if(_budget != null)
                {
                    BudgetId = _budget.BudgetId;
                }
            }
        }

        [NotMapped]
        public IParentList Parent
        {
            get
            {
                return _parent;
            }
            private set
            {
                _parent = value;
                _parent.IncrementTotal(Total);
            }
        }

        public BudgetCompArticle()
        {

        }

        private void UpdateTotal()
        {
            // Only the change is applied. With quantity 2, price 5 and total 0 the difference is
            // 10; changing the price to 6 then adds 12 - 10 = 2, leaving the total at 12.
            decimal result = (_quantity * _price) - _total;
            if(result != 0) { IncrementTotal(result); }
        }

        private void BuildNumber(bool silenced = false)
        {
            // The number is built only when a family exists and its child collection is a HashSet;
            // for example, family 2.1 with Index 3 gives 2.1.3.
            if (this.BudgetFamily != null && this.BudgetFamily.ChildsBudgetCompArticle is HashSet<BudgetCompArticle>)
            {
                _number = $"{this.BudgetFamily.NumberDisplay}.{this.Index}";
            }
            if (silenced == false) { OnPropertyChanged(nameof(Number)); OnPropertyChanged(nameof(NumberDisplay)); }
        }

        public override string ToString()
        {
            return Name;
        }

        public void IncrementTotal(decimal diference)
        {
            // The parent gets the change before this article's own total does, so the whole chain
            // up to the budget moves by the same amount. Without a family, only this article's
            // total changes.
            if(Parent != null)
            {
                Parent.IncrementTotal(diference);
            }
            _total = _total + diference;
            OnPropertyChanged(nameof(Total));
        }

        public decimal RecalcTotals(bool silent = false)
        {
            // Fields are written directly, bypassing the setters, so nothing is propagated. For
            // example, manual 2 plus automatic 3 at price 4 gives 20, which the family adds to its
            // sum.
            _quantity = this.QuantityManual + this.QuantityAutomatic;
            _total = _quantity * _price;
            if (!silent) { OnPropertyChanged(nameof(Quantity)); OnPropertyChanged(nameof(Total)); }
            return _total;
        }

        public void UpdateNumber()
        {
            BuildNumber(false);
        }

        public string[] BindingArray()
        {
            return new string[] { nameof(Number), nameof(Name), nameof(UnityType), nameof(Quantity), nameof(Price), nameof(Total) };
        }

        public override void SetAsNew()
        {
            base.SetAsNew();
            // Zero resets the int key to its default, so the entity no longer carries its previous
            // id.
            BudgetCompArticleId = 0;
        }
    }
}
