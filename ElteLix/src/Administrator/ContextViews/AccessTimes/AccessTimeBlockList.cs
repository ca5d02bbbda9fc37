using System;
using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews.TypeConverters;
using System.Drawing.Design;
using System.ComponentModel;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using System.Windows.Forms;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Com;
using ElteLix.Administrator.ContextViews.AccessTimes;

namespace ElteLix.Administrator.ContextViews.AccessTimes
{
    /// <summary>
    /// Represents a collection of <see cref="AccessTimeBlock"/> objects.
    /// </summary>
    [Editor(typeof(AccessTimeEditor), typeof(UITypeEditor))]
    [TypeConverter(typeof(AccessTimeBlockListConverter))]
    public class AccessTimeBlockList : List<AccessTimeBlock>
    {
        /// <summary>
        /// Creates a new instance of <see cref="AccessTimeBlockList"/> and initializes it
        /// with values loaded from the Uniprint database.
        /// </summary>
        public AccessTimeBlockList(PSComDBClient dbClient, int availabilityId)
        {
            using (PSComTable dtAccess = dbClient.NewMenuLookup_AccessTime(availabilityId))
            {
                while (dtAccess.Next())
                {
                    int dayStart = Convert.ToInt32(PSCom.COL(dtAccess, "accesstime_startday")) - 1;
                    int start = Convert.ToInt32(PSCom.COL(dtAccess, "accesstime_start"));
                    int end = Convert.ToInt32(PSCom.COL(dtAccess, "accesstime_end"));
                    Add(new AccessTimeBlock(dayStart, start, end));
                }
            }
            Sort();
        }

        public AccessTimeBlockList(List<AccessTimeBlock> blocks)
        {
            AddRange(blocks);
        }

        /// <summary>The single block that a row without a TimeTable text holds in TimeTableDay/Start/End (none when they are null).</summary>
        public static AccessTimeBlockList Parse(System.Data.DataRow dataRow)
        {
            AccessTimeBlockList list = new AccessTimeBlockList(new List<AccessTimeBlock>());
            if (dataRow.Table.Columns.Contains("TimeTableDay") && dataRow["TimeTableDay"] != DBNull.Value)
                list.Add(new AccessTimeBlock(Convert.ToInt32(dataRow["TimeTableDay"]), Convert.ToInt32(dataRow["TimeTableStart"]), Convert.ToInt32(dataRow["TimeTableEnd"])));
            return list;
        }

        public bool IsEqual(AccessTimeBlockList that)
        {
            if (this.Count != that.Count)
                return false;

            foreach (AccessTimeBlock thisBlock in this)
            {
                if (!that.Any(b => b.Equals(thisBlock)))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Provides a simple string representation of the list.
        /// </summary>
        public override string ToString()
        {
            return ((AccessTimeBlockListConverter)new AccessTimeBlockListConverter().UseString()).Formatter(this);
        }
    }
}
