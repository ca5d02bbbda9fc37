/*
 * Keeps a static registry of job cost attributes keyed by name, each with a database id and a
 * per-job or per-page flag. InitializeRepository must run first: it loads per-page and then
 * per-job attributes from the database client into the registry. GetAttribute and
 * GetJobCostAttributes only read from it. Attributes compare, hash and sort by id, so two
 * instances with the same id are equal.
 */
using System;
using System.Collections.Generic;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    public partial class JobCostAttribute : IComparable<JobCostAttribute>
    {
        /// <summary>
        /// GetJobCostAttributes tests these values with bitwise AND, though each attribute gets
        /// exactly one of them.
        /// </summary>
        public enum Flag
        {
            PerJob = 1,
            PerPage = 2
        }

        private JobCostAttribute(int attributeId, string attributeName, JobCostAttribute.Flag attributeFlag)
        {
            this.AttributeId = attributeId;
            this.AttributeName = attributeName;
            this.AttributeFlag = attributeFlag;
        }
        /// <summary>
        /// Shared by all callers, keyed by attribute name, and never cleared.
        /// </summary>
        private static Dictionary<string, JobCostAttribute> attributes = new Dictionary<string, JobCostAttribute>();

        private int attributeId;

        public int AttributeId
        {
            get { return attributeId; }
            private set { attributeId = value; }
        }

        private string attributeName;

        public string AttributeName
        {
            get { return attributeName; }
            private set { attributeName = value; }
        }

        private JobCostAttribute.Flag attributeFlag;

        public JobCostAttribute.Flag AttributeFlag
        {
            get { return attributeFlag; }
            private set { attributeFlag = value; }
        }

        private static void DownloadAttributes(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient, Flag flag)
        {
            foreach (System.Data.DataRow row in
                    dbClient.GetJobCostMethodAttributes(flag).Data.Rows)
            {
                string attributeName = (string)row[Constants.NameColumn];
                int attributeId = (int)row[Constants.IdColumn];
                // The flags column holds a boolean: true makes the attribute PerJob (1) and false
                // makes it PerPage (2).
                bool attributeFlag = (bool)row[Constants.FlagsColumn];

                Flag flags = 0;
                if (attributeFlag)
                    flags |= (Flag.PerJob); //per job = 1
                else flags |= (Flag.PerPage); //per page = 2

                // Dictionary.Add throws ArgumentException on a name already loaded. The repository
                // can therefore be filled only once, and names must be unique across both flag
                // kinds.
                attributes.Add(attributeName,
                                    new JobCostAttribute(
                                            attributeId,
                                            attributeName,
                                            flags));
            }
        }

        public static JobCostAttribute GetAttribute(string name)
        {
            // An unknown name throws KeyNotFoundException.
            return JobCostAttribute.attributes[name];
        }

        public static void InitializeRepository(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            DownloadAttributes(dbClient, JobCostAttribute.Flag.PerPage);
            DownloadAttributes(dbClient, JobCostAttribute.Flag.PerJob);
        }

        public static IList<JobCostAttribute> GetJobCostAttributes(Flag flag)
        {
            List<JobCostAttribute> jobCostAttributes = new List<JobCostAttribute>();
            foreach (KeyValuePair<string, JobCostAttribute> kvp in attributes)
            {
                // An attribute matches when it has every bit of the requested flag. Results follow
                // the dictionary's enumeration order, not id order.
                if ((kvp.Value.AttributeFlag & flag) == flag)
                    jobCostAttributes.Add(kvp.Value);
            }
            return jobCostAttributes;
        }
        public override string ToString()
        {
            return this.attributeName;
        }

        #region IComparable implementation

        public static bool operator ==(JobCostAttribute a1, JobCostAttribute a2)
        {
            // Casting to object makes these null checks use reference comparison instead of
            // recursing into this operator.
            if ((object)a1 == null && (object)a2 == null) return true;
            if ((object)a2 != null && (object)a1 == null) return false;
            if ((object)a1 != null && (object)a2 == null) return false;
            // Only the id counts; names and flags are ignored.
            return a1.AttributeId == a2.AttributeId;
        }

        public static bool operator !=(JobCostAttribute a1, JobCostAttribute a2)
        {
            return !(a1 == a2);
        }

        public override bool Equals(object obj)
        {
            // An argument that is null or not a JobCostAttribute gives false.
            return (obj is JobCostAttribute ? this == (JobCostAttribute)obj : false);
        }

        public override int GetHashCode()
        {
            return this.AttributeId.GetHashCode();
        }

        public int CompareTo(JobCostAttribute other)
        {
            // A null argument gives -1, so this instance sorts before null.
            return other != null ? this.AttributeId.CompareTo(other.AttributeId) : -1;
        }

       

        #endregion
    }
}
