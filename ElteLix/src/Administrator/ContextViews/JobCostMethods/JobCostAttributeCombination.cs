/*
 * Represents a set of job cost attributes and builds every subset of a list of them.
 * GetAllCombinations sorts the list by id and walks the integers from 0 to 2^n − 1, where each bit
 * decides whether the matching attribute is included. ToString joins attribute names with '+' and
 * caches the result until Add clears it, and comparison uses that text.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.JobCostMethods
{
    public partial class JobCostAttributeCombination : IEnumerable<JobCostAttribute>, IComparable<JobCostAttributeCombination>
    {
        /// <summary>
        /// Cached joined names; null means the text must be rebuilt.
        /// </summary>
        private string toString;

        private List<JobCostAttribute> attributeList = new List<JobCostAttribute>();

        public JobCostAttributeCombination()
        {
        }

        public void Add(JobCostAttribute attribute)
        {
            this.attributeList.Add(attribute);
            // Clearing the cache keeps ToString in step with the list.
            this.toString = null;
        }

        public static JobCostAttributeCombination[] GetAllCombinations(List<JobCostAttribute> jobAttributes)
        {
            List<JobCostAttributeCombination> jobCostCombinations = new List<JobCostAttributeCombination>();

            if (jobAttributes != null && jobAttributes.Count > 0)
            {
                // Sorts the caller's list in place, so bit j always maps to the jth attribute by
                // id.
                jobAttributes.Sort(); //ensure attributes are in consistent id order.

                // The empty combination is added once up front; i = 0 also yields an empty set but
                // is dropped below. For attributes A and B in id order, the result is {}, A, B,
                // A+B.
                jobCostCombinations.Add(new JobCostAttributeCombination());
                //now create all possible combinations of job attributes
                for (int i = 0; i < (int)Math.Pow(2, jobAttributes.Count); i++)
                {
                    JobCostAttributeCombination jcac = new JobCostAttributeCombination();
                    int j = 0;
                    int newValue = i;
                    int remainder;
                    // Takes bits from lowest to highest, so i = 5 (binary 101) picks attributes 0
                    // and 2.
                    while (newValue != 0)
                    {
                        remainder = newValue % 2;
                        newValue = newValue / 2;

                        if (remainder == 1)
                            jcac.Add(jobAttributes[j]);

                        j++;
                    }
                    if (jcac.attributeList.Count>0)
                        jobCostCombinations.Add(jcac);
                } // for all attribute combinations.
            }
            //if no job attributes specified, return the only valid combination => empty list of combinations.


            return jobCostCombinations.ToArray();
        }
        
        public override string ToString()
        {
            if (this.toString == null)
            {
                this.toString = string.Join("+", this.attributeList.Select(attr => attr.ToString()).ToArray());
            }
            return this.toString;
        }

        #region IComparable implementation
        public int CompareTo(JobCostAttributeCombination other)
        {
            // Compares the joined names with string.CompareTo, which is culture-sensitive; a null
            // argument sorts after this instance.
            return other != null ? this.ToString().CompareTo(other.ToString()) : -1;
        }
        #endregion

        #region IEnumerable implementation
        public IEnumerator<JobCostAttribute> GetEnumerator()
        {
            return this.attributeList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.attributeList.GetEnumerator();
        }
        #endregion
    }
}
