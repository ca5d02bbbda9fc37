using System.Data;

namespace ElteLix.Administrator.ContextViews.Prompts
{
    /// <summary>
    /// A placeholder a prompt's text can name (%%group.id%%): a row of the prompt's placeholder list
    /// (PSComDBClient.Table.PlaceholdersForPrompt), which the prompt editor shows.
    /// </summary>
    public class Placeholder : DataObject
    {
        public Placeholder(DataRow dataRow) : base(dataRow)
        {
        }
    }
}
