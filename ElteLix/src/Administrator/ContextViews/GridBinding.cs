/*
 * Builds grid columns, in descriptor order, from the properties of a data object type that carry
 * DataObjectGridColumnAttribute, and takes each column's alignment from that attribute. For
 * ResourceUsage this gives a Resource column and a far-aligned NumUnits column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using ElteLix.Administrator.Security;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews
{
  public class GridBinding
  {
    public static void AddColumns(GridControl dataGrid, Type dataObjectType)
    {
      AddColumns(dataGrid, TypeDescriptor.GetProperties(dataObjectType).OfType<PropertyDescriptor>());
    }

    public static void AddColumns(GridControl dataGrid, IEnumerable<PropertyDescriptor> propertyDescriptors)
    {
      IEnumerable<PropertyDescriptor> includePropertyHasColumn =
        from pd in propertyDescriptors
        where pd.Attributes.OfType<DataObjectGridColumnAttribute>().Any()
        select pd;

      foreach (PropertyDescriptor propertyDescriptor in includePropertyHasColumn)
      {
        // The column takes its type from the same-named property of IDataObjectCollection, so
        // every marked property needs a match there.
        PropertyDescriptor columnDescriptor = TypeDescriptor.GetProperties(typeof(IDataObjectCollection)).Find(propertyDescriptor.Name, false);

        DataObjectGridColumnAttribute dataObjectGridColumnAttribute =
            propertyDescriptor.Attributes.OfType<DataObjectGridColumnAttribute>().Single();

        dataGrid.Columns.Add(new AutoFilterGridColumn(columnDescriptor.ComponentType, columnDescriptor.Name, dataObjectGridColumnAttribute.Alignment));
      }
    }
  }
}
