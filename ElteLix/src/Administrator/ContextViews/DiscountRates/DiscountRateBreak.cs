/*
 * Models one rate break of a discount rate: a quantity threshold and a discount per unit, with
 * validation rules registered at construction and a duplicate check against the sibling breaks of
 * the parent DiscountRate. Every constructor chains into the two-value one, so every instance
 * carries its key, uniqueness and range rules. DiscountRateBreakCreate is the insert variant and
 * takes its parent from the current selection.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Library.Utility;

namespace ElteLix.Administrator.ContextViews.DiscountRates
{
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public partial class DiscountRateBreak : DataObject, IDuplicateDataObjectCheck
    {
        private int? _rateBreak;
        private float? _discountPerUnit;

        /// <summary>
        /// RateBreak is registered as both primary key and unique, with a range of 1 to 999999999.
        /// DiscountPerUnit is limited to 0.01 and upward.
        /// </summary>
        public DiscountRateBreak(int? rateBreak, float? discountPerUnit)
        {
            this.RateBreak = rateBreak;
            this.DiscountPerUnit = discountPerUnit;

            this.HasPrimaryKey(GetPropertyInfoExpression(p => p.RateBreak), true);
            this.IsUnique(GetPropertyInfoExpression(p => p.RateBreak), true);
            this.Add(GetPropertyInfoExpression(p => p.RateBreak), new Int32Range(1, 999999999));
            this.Add(GetPropertyInfoExpression(p => p.DiscountPerUnit), new SingleRange(0.01f, Single.MaxValue));
        }

        /// <summary>
        /// RateBreak starts empty so that one has to be entered, and the discount starts at its
        /// minimum of 0.01.
        /// </summary>
        public DiscountRateBreak()
            : this(null, 0.01f)
        {
        }

        /// <summary>
        /// Also copies the parent DiscountRate reference, which the two-value constructor leaves
        /// unset.
        /// </summary>
        public DiscountRateBreak(DiscountRateBreak discountRateBreak)
            : this(discountRateBreak.RateBreak, discountRateBreak.DiscountPerUnit)
        {
            this.DiscountRate = discountRateBreak.DiscountRate;
        }

        /// <summary>
        /// Parses positional text fields: { "5", "0.25" } gives RateBreak 5 and DiscountPerUnit
        /// 0.25. A shorter array keeps the defaults of 1 and 0.01 for the fields it lacks.
        /// </summary>
        public DiscountRateBreak(string[] rateBreakDown)
            : this(1, 0.01f)
        {
            if (rateBreakDown.Length >= 1)
                this.RateBreak = rateBreakDown[0].Convert<int>();

            if (rateBreakDown.Length >= 2)
                this.DiscountPerUnit = rateBreakDown[1].Convert<float>();

            this.IsUnique(GetPropertyInfoExpression(p => p.RateBreak), true);
        }

        /// <summary>
        /// Reads nothing from the row; values arrive only through the constructors and the setters.
        /// </summary>
        public override void Populate(DataRow dataRow)
        {
        }

        /// <summary>
        /// Input is limited to digits, up to 10 characters, and each keystroke must be a single
        /// digit.
        /// </summary>
        [SRCategory("DiscountRateBreak.Category.General")]
        [DataObjectEntry(Length = 10, ValidInputPattern = @"^\d*$", KeySetPattern = "^[\\d]$")]
        [PropertySortOrder(1)]
        public int? RateBreak
        {
            get
            {
                return this._rateBreak;
            }
            set
            {
                this._rateBreak = value;
            }
        }

        /// <summary>
        /// Accepts an optional sign and at most two decimals within 7 characters, so 12.50 passes
        /// and 1.234 does not.
        /// </summary>
        [SRCategory("DiscountRateBreak.Category.General")]
        [DataObjectEntry(Length = 7, ValidInputPattern = @"^[+-]?\d*\.?\d{0,2}$", KeySetPattern = "^[+-.\\d]$")]
        [PropertySortOrder(2)]
        public float? DiscountPerUnit
        {
            get
            {
                return this._discountPerUnit;
            }
            set
            {
                this._discountPerUnit = value;
            }
        }

        [Browsable(false)]
        public DiscountRate DiscountRate
        {
            get;
            set;
        }

        /// <summary>
        /// Supplies a tooltip for RateBreak only. Every other property and reason falls back to the
        /// base message.
        /// </summary>
        public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
        {
            if (reason == InformationReason.WidgetTooltip)
            {
                if (propertyName == GetPropertyInfo(o => o.RateBreak).Name)
                {
                    return new InformationMessage()
                    {
                        Text = "If you have created your rate breaks from 1 then only enter the top rate break here.",
                        Title = "Rate Break",
                        Link = "http://google.com/"
                    };
                }
            }

            return base.GetInformationMessage(propertyName, reason);
        }

        /// <summary>
        /// Grants every privilege, whatever its name.
        /// </summary>
        public override bool HasPermission(string privilege)
        {
            return true;
        }

        public override ResourceObject GetResourceObject()
        {
            return ResourceObjects.DiscountRates;
        }

        /// <summary>
        /// Requires DiscountRate to be set, since it is dereferenced for the sibling thresholds.
        /// The range rule receives the rate breaks of the other thresholds, with this instance's
        /// own value excluded. The child check then runs in a read-only transaction against a fresh
        /// DiscountRate that carries only the parent's identifier.
        /// </summary>
        public void IsDuplicateDataObject()
        {
            this.Add(GetPropertyInfoExpression(p => p.RateBreak), new ConditionalIntegerRange(1, 999999999, (DataObjectDetails.CurrentOperation == DataObjectCurrentOperation.Inserting) || 
                (DataObjectDetails.CurrentOperation == DataObjectCurrentOperation.Updating && this.RateBreak != this.DiscountRate.RateBreakThresholds.Select(p => p.RateBreak).First()) ||
                (DataObjectDetails.CurrentOperation == DataObjectCurrentOperation.Updating && this.RateBreak == this.DiscountRate.RateBreakThresholds.Select(p => p.RateBreak).First()) ||
                (DataObjectDetails.CurrentOperation == DataObjectCurrentOperation.Deleting), this.DiscountRate.RateBreakThresholds.Select(p => p.RateBreak).Where(p => p != this.RateBreak)));

            using (Transaction transaction = this.Dispatcher.OpenTransaction(TransactionState.ReadOnly))
            {
                if (new DiscountRate() { ObjectIdentifier = this.DiscountRate.ObjectIdentifier }.CheckDuplicateChildren(this))
                {
                    // The error is attached to RateBreak through DuplicatePropertyName, with its
                    // message looked up under the DiscountRates resource key.
                    this.Error(this.DuplicatePropertyName, SRResources.GetString(StringResourceMap.DuplicateObjectResourceKeyMap[ResourceObjects.DiscountRates.ResourceKey]));
                }
            }
        }

        protected override string DuplicatePropertyName
        {
            get
            {
                return GetPropertyInfo(o => o.RateBreak).Name;
            }
        }
    }

    [SRDisplayName("DiscountRateBreak.Insert.DisplayName")]
    public class DiscountRateBreakCreate : DiscountRateBreak
    {
        /// <summary>
        /// Takes the first selected object as the parent. A first item that is not a DiscountRate
        /// leaves DiscountRate null, and an empty selection throws from ElementAt.
        /// </summary>
        public DiscountRateBreakCreate(System.Collections.Generic.IEnumerable<DataObject> selectedObjects)
            : base()
        {
            this.IsUnique(GetPropertyInfoExpression(p => p.RateBreak), true);
            this.DiscountRate = selectedObjects.ElementAt(0) as DiscountRate;
        }

        /// <summary>
        /// Resolves string resources under the base class's full name, so this subclass shares
        /// DiscountRateBreak's resource keys.
        /// </summary>
        public override string SRRootName
        {
            get
            {
                return GetType().BaseType.FullName;
            }
        }
    }
}
