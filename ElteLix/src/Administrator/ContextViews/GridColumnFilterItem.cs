/*
 * Wraps a text and value filter entry so a grid column's filter list can sort it by its display
 * text and carry it through custom serialization. The protected constructor reads back the same
 * two keys, "Text" and "Value", that GetObjectData writes, so both must change together.
 */
using System;
using System.Runtime.Serialization;
using DevExpress.XtraGrid.Views.Grid;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// A grid column filter entry that can be sorted and serialized.
    /// </summary>
    [Serializable]
    public class GridColumnFilterItem : FilterItem, IComparable, ISerializable
    {
        public GridColumnFilterItem(string text, object value)
            : base(text, value)
        {
        }

        protected GridColumnFilterItem(SerializationInfo info, StreamingContext context)
            : base(info.GetString("Text"), info.GetValue("Value", typeof(object)))
        {
        }

        public int CompareTo(object obj)
        {
            GridColumnFilterItem other = obj as GridColumnFilterItem;
            // Anything that is not a GridColumnFilterItem, null included, sorts before this item.
            if (other == null)
                return 1;
            return string.Compare(Text, other.Text, StringComparison.CurrentCulture);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("Text", Text);
            info.AddValue("Value", Value);
        }
    }
}
