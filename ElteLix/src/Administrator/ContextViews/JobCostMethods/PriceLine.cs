/*
 * Holds a price for a paper size and an attribute combination. The explicit DataRow operator looks
 * up the paper size by name in the attribute registry, reads the cost and starts with no
 * attributes. AddAttribute then appends attributes and rebuilds Key.
 */
using System.Data;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    public class PriceLine
    {
        public PriceLine(
            JobCostAttribute paperSize,
            JobCostAttributeCombination attributes,
            float cost)
        {
            this.PaperSize = paperSize;
            this.Attributes = attributes;
            this.Cost = cost;
        }

        public PriceLine(float cost)
        {
            this.Attributes = new JobCostAttributeCombination();
            this.Cost = cost;
        }

        public static explicit operator PriceLine(DataRow row)
        {
            JobCostAttribute paperSize = JobCostAttribute.GetAttribute((string)row[Constants.PaperSizeColumn]);
            JobCostAttributeCombination attributes = new JobCostAttributeCombination();
            // Unboxing requires the cost cell to hold a float exactly; a double or DBNull throws
            // InvalidCastException.
            float cost = (float)row[Constants.CostColumn];
            return new PriceLine(paperSize, attributes, cost);
        }

        private string key;

        private int priceId;

        public int Id
        {
            get { return priceId; }
            set { priceId = value; }
        }

        /// <summary>The id of the paper size; setting it looks the paper size up among the per-page attributes.</summary>
        public int PaperSizeRefId
        {
            get { return PaperSize == null ? 0 : PaperSize.AttributeId; }
            set { PaperSize = JobCostAttribute.GetJobCostAttributes(JobCostAttribute.Flag.PerPage).FirstOrDefault(a => a.AttributeId == value); }
        }

        private JobCostAttribute paperSize;

        public JobCostAttribute PaperSize
        {
            get { return paperSize; }
            private set { paperSize = value; }
        }

        private JobCostAttributeCombination attributes;

        public JobCostAttributeCombination Attributes
        {
            get { return attributes; }
            private set { attributes = value; }
        }

        private float cost;

        public float Cost
        {
            get { return cost; }
            private set { cost = value; }
        }

        /// <summary>What a page or job of the line costs in all.</summary>
        public float TotalCost
        {
            get { return Cost; }
        }

        public string Key
        {
            get { return key; }
        }

        public void AddAttribute(JobCostAttribute jobAttribute)
        {
            this.Attributes.Add(jobAttribute);
            // Key is null until the first AddAttribute call. With paper size A4 and attributes
            // Colour then Duplex it becomes "A4-Colour+Duplex"; without a paper size it starts
            // with '-'.
            key = string.Concat(PaperSize == null ? string.Empty : PaperSize.ToString(), "-", Attributes);
        }
    }
}
