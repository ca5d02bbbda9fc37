/*
 * Names the aggregate functions a column can apply: count, min, max, sum and average.
 */
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.Properties;

namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    public enum Aggregate
    {
        /// <summary>
        /// None is zero and so the default.
        /// </summary>
        None,
        Count,
        Min,
        Max,
        Sum,
        Avg,
    }
}
