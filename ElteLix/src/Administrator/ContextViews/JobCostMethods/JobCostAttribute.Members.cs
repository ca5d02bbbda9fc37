/*
 * The job cost attribute as the cost editors see it: made from a row of the per-page editor's table (a paper size
 * or attribute of the method's price lines) or from an id and a name, shown by its name, and found in the table's
 * price lines by the column of the type that references it (JobCostAttributeCombinationId).
 */
using System;
using System.Data;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    public partial class JobCostAttribute
    {
        /// <summary>The per-page attribute a row of the per-page editor's table stands for.</summary>
        public JobCostAttribute(DataRow row)
            : this((int)row[DataCostElement.JobCostAttributeId], (string)row[DataCostElement.JobCostAttributeName], Flag.PerPage)
        {
        }

        /// <summary>A per-job attribute of this id and name.</summary>
        public JobCostAttribute(int attributeId, string attributeName)
            : this(attributeId, attributeName, Flag.PerJob)
        {
        }

        public int ID
        {
            get { return AttributeId; }
        }

        public string DisplayName
        {
            get { return AttributeName; }
        }

        /// <summary>The type whose column holds the attributes of a price line: the attribute combination.</summary>
        public Type ReferenceType
        {
            get { return typeof(JobCostAttributeCombination); }
        }
    }
}
