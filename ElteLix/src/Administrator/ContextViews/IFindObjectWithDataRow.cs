using System;
using System.Data;

namespace ElteLix.Administrator.ContextViews
{
    public interface IFindObjectWithDataRow
    {
        /// <summary>
        /// Used to find the correct data row.
        /// </summary>
        Func<DataRow, bool> GetObjectMatchFunction();
    }
}
