/*
 * The duplicate check of a rate break: its first unit lies in the range and is held by no other break of its rate.
 * The check reads the rate's loaded breaks, so its read-only transaction holds no connection.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.DiscountRates
{
    public partial class DiscountRateBreak
    {
        private TransactionDispatcher Dispatcher
        {
            get { return new TransactionDispatcher(); }
        }

        /// <summary>Marks the property in error with the message.</summary>
        private void Error(string propertyName, string message)
        {
            this.SetInformationMessage(propertyName, InformationReason.Error, message);
        }
    }

    public partial class DiscountRate
    {
        private static DiscountRate dummyItem;

        /// <summary>The item that stands for "no discount rate".</summary>
        public static DiscountRate DummyItem
        {
            get { return dummyItem ?? (dummyItem = new DiscountRate()); }
        }

        /// <summary>The rate's breaks, in ascending order of their first unit.</summary>
        [Browsable(false)]
        public IEnumerable<DiscountRateBreak> RateBreakThresholds
        {
            get { return (this.Rates ?? new DiscountRateBreakCollection()).Cast<DiscountRateBreak>(); }
        }

        [Browsable(false)]
        public int ObjectIdentifier
        {
            get { return this.Id; }
            set { this.Id = value; }
        }

        /// <summary>Whether another break of this rate starts at the break's first unit.</summary>
        public bool CheckDuplicateChildren(DiscountRateBreak child)
        {
            return child.DiscountRate != null && child.DiscountRate.Id == this.Id
                && child.DiscountRate.RateBreakThresholds.Any(b => !ReferenceEquals(b, child) && b.RateBreak == child.RateBreak);
        }
    }

    /// <summary>The whole numbers of a range that, while the condition holds, are none of the excluded ones.</summary>
    internal class ConditionalIntegerRange : IRange
    {
        private readonly int minimum;
        private readonly int maximum;
        private readonly bool condition;
        private readonly List<int?> excluded;

        public ConditionalIntegerRange(int minimum, int maximum, bool condition, IEnumerable<int?> excluded)
        {
            this.minimum = minimum;
            this.maximum = maximum;
            this.condition = condition;
            this.excluded = excluded.ToList();
        }

        public bool Contains(object value)
        {
            int number = Convert.ToInt32(value);
            return number >= this.minimum && number <= this.maximum && !(this.condition && this.excluded.Contains(number));
        }
    }

    internal enum TransactionState
    {
        ReadOnly,
        ReadWrite
    }

    internal class TransactionDispatcher
    {
        public Transaction OpenTransaction(TransactionState state)
        {
            return new Transaction(state);
        }
    }

    internal class Transaction : IDisposable
    {
        public Transaction(TransactionState state)
        {
            this.State = state;
        }

        public TransactionState State { get; private set; }

        public void Dispose()
        {
        }
    }

    internal static class SRResources
    {
        public static string GetString(string key)
        {
            return SR.GetString(key);
        }
    }

    /// <summary>The string keys of the messages, by the resource key of the object they tell of.</summary>
    internal static class StringResourceMap
    {
        public static readonly Dictionary<string, string> DuplicateObjectResourceKeyMap = new Dictionary<string, string>
        {
            { ResourceObjects.DiscountRates.ResourceKey, "DiscountRateBreak.Duplicate" }
        };
    }
}
