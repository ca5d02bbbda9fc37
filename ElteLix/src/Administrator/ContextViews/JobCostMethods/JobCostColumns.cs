/*
 * The column names and codes of the job cost tables that the job cost editors read and filter.
 */
namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    /// <summary>The kinds of column the styled banded grid sets up.</summary>
    public enum HPSColumnType
    {
        Display,
        Character,
        Integer,
        LargeInt,
        Float,
        Currency,
        Logical,
        DateTime,
        Time,
        SelectOne,
        BooleanDropDown,
        MultiDropDown,
        UpObjectDropDown,
        AccountDropDown,
        ClientDropDown,
        TemplateDropDown,
        WallPlugDropDown
    }

    /// <summary>The columns of the cost elements (price lines and attribute costs).</summary>
    public static class DataCostElement
    {
        public const string Cost = "Cost";
        public const string JobCostPaperSizeId = "JobCostPaperSizeId";
        public const string JobCostAttributeCombinationId = "JobCostAttributeCombinationId";
        public const string JobCostAttributeUsage = "JobCostAttributeUsage";
        public const string JobCostAttributeConfigurationUsage = "JobCostAttributeConfigurationUsage";
        /// <summary>The id and name of the attribute a row of the per-page editor's table stands for.</summary>
        public const string JobCostAttributeId = "JobCostAttributeId";
        public const string JobCostAttributeName = "JobCostAttributeName";
        /// <summary>Whether a line of the per-page editor's table is one of the method's price lines (its attributes checked).</summary>
        public const string Shared = "Shared";
        public const int JobCostAttributeDefaultPriceLine = 0;
    }

    /// <summary>The key column of a referenced type: a column is named by the type's name and this (JobCostAttributeCombinationId).</summary>
    public sealed class Column
    {
        public static readonly Column ID = new Column("Id");

        private Column(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    /// <summary>The kinds of job cost attribute: a document's (per-job) attributes.</summary>
    public enum JobCostAttributeType
    {
        Document = (int)JobCostAttribute.Flag.PerJob
    }

    /// <summary>The columns of a job cost method.</summary>
    public static class DataCostMethod
    {
        public const string Id = "Id";
        public const string Name = "Name";
        public const string TimeStamp = "TimeStamp";
        public const string CostingTypeRefId = "CostingTypeRefId";
    }

    /// <summary>What a job cost attribute is used for, as stored in its usage column.</summary>
    public sealed class JobCostAttributeUsage
    {
        public static readonly JobCostAttributeUsage PaperSize = new JobCostAttributeUsage(1);
        public static readonly JobCostAttributeUsage CopyLine = new JobCostAttributeUsage(2);

        private JobCostAttributeUsage(int value)
        {
            Value = value;
        }

        public int Value { get; private set; }
    }

    /// <summary>How a job cost attribute is configured, as stored in its configuration-usage column.</summary>
    public sealed class JobCostAttributeConfigurationUsage
    {
        public static readonly JobCostAttributeConfigurationUsage Overridable = new JobCostAttributeConfigurationUsage(1);

        private JobCostAttributeConfigurationUsage(int value)
        {
            Value = value;
        }

        public int Value { get; private set; }
    }

    public static class MultiPurposeConstants
    {
        /// <summary>The comparison of a DataTable.Select filter.</summary>
        public const string EqualsSign = " = ";
    }
}
