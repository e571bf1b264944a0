/*
 * Holds one row of a generated budget: descriptive fields about a CAD object, its layer,
 * configuration family and component article, plus price and quantity figures that raise change
 * notifications. Setting Count or Multiplier recomputes QuantityAutomatic, and every numeric value
 * is rounded to AppSettings.DecimalPlaces. ToBudgetCompArticle turns the row into a
 * BudgetCompArticle entity linked to a budget family.
 */
using TelsaLor.Client.BusinessLayer.Model;
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Model;
using System.ComponentModel.DataAnnotations;
using System;

namespace TelsaLor.Client.DTO
{
    public class DTOGenerateBudget : BaseModelNotification
    {
        /// <summary>
        /// A null backing value means no figure has been entered; the setters round only non-null
        /// values.
        /// </summary>
        private decimal? _price;
        private decimal? _quantity;
        private decimal? _count;
        private decimal? _multiplier;

        #region Object Properties

        [StringLength(200)]
        public string LayerName { get; set; }

        public int CadLayerId { get; set; }

        public int CadObjectId { get; set; }

        [StringLength(200)]
        public string ConfigObjectName { get; set; }

        [StringLength(200)]
        public string CadObjectName { get; set; }

        [StringLength(20)]
        public string CadObjectColor { get; set; }

        public CadObjectTypeEnum? CadObjectType { get; set; }

        [StringLength(200)]
        public string CadObjectShape { get; set; }

        [StringLength(200)]
        public string CompArticleCode { get; set; }

        [StringLength(200)]
        public string CompArticleName { get; set; }

        [StringLength(20)]
        public string CompArticleUnit { get; set; }

        [StringLength(200)]
        public string ConfigFamilyName { get; set; }

        [StringLength(200)]
        public string ConfigFamilyNumber { get; set; }

        [StringLength(200)]
        public string ConfigFamilyNumberDisplay { get; internal set; }

        [StringLength(20)]
        public string Unity { get; set; }

        public ConfigObject Configuration { get; set; }

        #endregion Object Properties

        #region IN Budget

        public decimal? Price
        {
            get { return _price; }
            set
            {
                _price = value;

                // For example, with DecimalPlaces 2, a price of 3.456 is stored as 3.46, and null
                // is stored unchanged.
                if (_price.HasValue)
                    _price = Math.Round(_price.Value, AppSettings.DecimalPlaces);

                OnPropertyChanged(nameof(Price));
            }
        }

        public decimal? Multiplier
        {
            get { return _multiplier; }
            set
            {
                _multiplier = value;

                if (_multiplier.HasValue)
                    _multiplier = Math.Round(_multiplier.Value, AppSettings.DecimalPlaces);

                // The quantity is recomputed before Multiplier's own notification, and
                // QuantityAutomatic raises its own notification as it changes.
                UpdateQuantity();

                OnPropertyChanged(nameof(Multiplier));
            }
        }

        public decimal? Count
        {
            get { return _count; }
            set
            {
                _count = value;

                if (_count.HasValue)
                    _count = Math.Round(_count.Value, AppSettings.DecimalPlaces);

                UpdateQuantity();

                OnPropertyChanged(nameof(Count));
            }
        }

        public decimal? QuantityAutomatic
        {
            get { return _quantity; }
            set
            {
                _quantity = value;

                if (_quantity.HasValue)
                    _quantity = Math.Round(_quantity.Value, AppSettings.DecimalPlaces);

                OnPropertyChanged(nameof(QuantityAutomatic));
            }
        }

        #endregion IN Budget

        private void UpdateQuantity()
        {
            // Quantity is the multiplier times the count, or the multiplier alone when the count
            // is null. For example, Count 4 and Multiplier 2.5 give 10, and a null Multiplier
            // gives null.
            QuantityAutomatic = (_count != null) ? (_multiplier * _count) : _multiplier;

            if (QuantityAutomatic.HasValue)
                QuantityAutomatic = Math.Round(QuantityAutomatic.Value, AppSettings.DecimalPlaces);
        }

        /// <summary>
        /// Null price and quantity become 0. An unsaved family (id 0) is attached through the
        /// navigation property, a saved one is referenced only by BudgetFamilyId, and a null family
        /// leaves BudgetFamilyId at 0.
        /// </summary>
        public object ToBudgetCompArticle(BudgetFamily budgetFamily)
        {
            return new BudgetCompArticle()
            {
                CompArticleCode = CompArticleCode,
                Name = CompArticleName,
                UnityType = CompArticleUnit,
                QuantityAutomatic = QuantityAutomatic.GetValueOrDefault(0),
                Price = Price.GetValueOrDefault(0),
                BudgetFamily = (budgetFamily != null && budgetFamily.BudgetFamilyId == 0) ? budgetFamily : null,
                BudgetFamilyId = (budgetFamily != null && budgetFamily.BudgetFamilyId != 0) ? budgetFamily.BudgetFamilyId : 0,
                IsGenerated = true
            };
        }
    }
}
