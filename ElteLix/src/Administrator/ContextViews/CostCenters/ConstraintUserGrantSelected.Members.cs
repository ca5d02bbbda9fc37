/*
 * The user values that a selected grant user carries besides the list columns: what UpdateTempTable sends
 * back to the server (General_Update) for the temporary table, and the grant columns as dynamic properties.
 */
using System;
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    /// <summary>The kinds of card a user's card id can be.</summary>
    public enum CardTypes
    {
        None,
        Magnetic,
        Proximity,
        Barcode
    }

    public partial class ConstraintUserGrantSelected
    {
        private readonly System.Collections.Hashtable _metadata = new System.Collections.Hashtable();

        [Browsable(false)]
        public bool Archived { get; set; }

        [Browsable(false)]
        public string CostCenter { get; set; }

        [Browsable(false)]
        public bool IsGroup { get; set; }

        [Browsable(false)]
        public string Password { get; set; }

        /// <summary>The id of the row above this one (its group); null for none.</summary>
        [Browsable(false)]
        public int? Parent { get; set; }

        /// <summary>The name of the user's card type (CardTypes).</summary>
        [Browsable(false)]
        public string CardType { get; set; } = CardTypes.None.ToString();

        [Browsable(false)]
        public bool Visible { get; set; } = true;

        /// <summary>The values the server returns beside the row (its timestamp).</summary>
        [Browsable(false)]
        public System.Collections.Hashtable Metadata
        {
            get { return _metadata; }
        }

        /// <summary>A property of the given name and value, shown beside the class's own.</summary>
        private PropertyDescriptor CreateDynamicPropertyDescriptors(string name, object value)
        {
            return new DataObjectCustomPropertyDescriptor(new DataObjectCustomProperty(name, value), false, false, new Attribute[0]);
        }
    }
}
