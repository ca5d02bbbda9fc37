using System.Collections.Generic;
using System.Linq;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.Transactions
{
    /// <summary>
    /// The columns an archive writes for one transaction type: those kept in the client's cache under
    /// "name_type_ArchiveColumnProperties", else every column, visible, as wide as its name.
    /// </summary>
    public static class ArchiveUtils
    {
        public static IList<ArchiveColumnFormat> GetArchiveColumnFormats(PSComDBClient dbClient, string name, string[] columns, int transactionType)
        {
            string key = name + "_" + transactionType + "_ArchiveColumnProperties";
            IDictionary<string, object> cache = dbClient.ConfigurationLocalCache.Metadata;
            object formats;
            if (!cache.TryGetValue(key, out formats) || !(formats is IList<ArchiveColumnFormat>))
            {
                formats = columns.Select((column, index) => new ArchiveColumnFormat
                {
                    TransactionType = transactionType,
                    DBColumn = column,
                    Title = column,
                    Format = string.Empty,
                    Index = index,
                    Visible = true,
                    Width = column.Length
                }).ToList();
                cache[key] = formats;
            }
            return (IList<ArchiveColumnFormat>)formats;
        }
    }
}
