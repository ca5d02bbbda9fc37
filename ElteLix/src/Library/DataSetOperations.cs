using System;
using System.Collections;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;

namespace ElteLix.Library
{
  /// <summary>
  /// Provides static methods for common operations such as comparisons, value lists and wildcard filters.
  /// </summary>
  public sealed class DataSetOperations
  {
    // Only static methods so prevent .Net from making
    // default accessible constructor
    private DataSetOperations()
    {}

    /// <summary>
    /// Compares the specified data sets.
    /// </summary>
    /// <param name="setA">The set A.</param>
    /// <param name="setB">The set B.</param>
    public static bool Compare(DataSet setA, DataSet setB)
    {
      return CompareDataSets(setA, setB);
    }

    /// <summary>
    /// Compares the specified data sets, given their file names.
    /// </summary>
    /// <param name="filenameA">The filename A.</param>
    /// <param name="filenameB">The filename B.</param>
    public static bool Compare(string filenameA, string filenameB)
    {
      DataSet setA = new DataSet();
      setA.ReadXml(filenameA);

      DataSet setB = new DataSet();
      setB.ReadXml(filenameB);

      return CompareDataSets(setA, setB);
    }

    private static bool CompareDataSets(DataSet setA, DataSet setB)
    {
      if(setA.Tables.Count != setB.Tables.Count) 
      {
        return false;
      }

      int columns;

      foreach(DataTable table in setA.Tables)
      {
        DataTable related = setB.Tables[table.TableName];

        if(related == null) 
        {
          return false;
        }

        if(table.Columns.Count != related.Columns.Count) 
        {
          return false;
        }

        bool hasCalcColumns = false;

        foreach(DataColumn column in table.Columns)
        {
          if (column.Expression != null && column.Expression != String.Empty)
          {
            hasCalcColumns = true;
            break;
          }
        }

        if(table.Rows.Count != related.Rows.Count) 
        {
          return false;
        }

        if (hasCalcColumns == false)
        {
          ArrayList matchedRows = new ArrayList();
          foreach(DataRow row1 in table.Rows) 
          {
            bool foundMatch = false;
            foreach(DataRow row2 in related.Rows)
            {
              columns = table.Columns.Count;

              if(matchedRows.Contains(row2) == false && CompareRows(row1,row2, columns))
              {
                matchedRows.Add(row2);
                foundMatch = true;
                break;
              }
            }
            if(foundMatch == false) 
            {
              return false;
            }
          }
        }
      }
      return true;
    }

    private static bool CompareRows(DataRow rowA, DataRow rowB, int columns)
    {
      for(int i = 0; i < columns; i++)
      {
        if((rowA[i] is Array) && (rowB[i] is Array))
        {
          bool equals = true;
          Array array1 = (Array)rowA[i];
          Array array2 = (Array)rowB[i];
          if(array1.Length != array2.Length)
          {
            return false;
          }
          for(int j = 0; j < array1.Length; j++)
          {
            if(array1.GetValue(j).Equals(array2.GetValue(j)) == false)
            {
              equals = false;
              break;
            }
          }
          if(equals == true)
          {
            continue;
          }
        }
        else if(rowA[i].Equals(rowB[i]) == true)
        {
          continue;
        }
        return false;
      }
      return true;
    }

    public static string EscapeString(string raw)
    {
      return Regex.Replace(raw, @"[\[\]\*%]", "[$0]").Replace("'", "''");
    }

    /// <summary>
    /// Gets the field value list.
    /// </summary>
    /// <param name="table">The table.</param>
    /// <param name="columnName">Name of the column.</param>
    /// <param name="targetList">The target list.</param>
    public static void GetFieldValueList(DataTable table, string columnName, IList targetList) 
    {
      foreach(DataRow row in table.Rows) 
      {
        if(row.IsNull(columnName) == false) 
        {
          targetList.Add(row[columnName]);
        }
      }
    }

    /// <summary>
    /// Gets the sorted field value list.
    /// </summary>
    /// <param name="table">The table.</param>
    /// <param name="columnName">Name of the column.</param>
    /// <param name="targetList">The target list.</param>
    public static void GetSortedFieldValueList(DataTable table, string columnName, IList targetList) 
    {
      DataView view = new DataView(table);
      view.Sort = columnName;

      foreach(DataRowView row in view) 
      {
        if(row.Row.IsNull(columnName) == false) 
        {
          targetList.Add(row.Row[columnName]);
        }
      }
    }

    /// <summary>
    /// Gets the sorted table column.
    /// </summary>
    /// <param name="table">The table.</param>
    /// <param name="columnName">Name of the column.</param>
    /// <param name="targetList">The target list.</param>
    public static void GetSortedTableColumn(DataTable table, string columnName, IList targetList) 
    {
      DataView view = new DataView(table);
      view.Sort = columnName;

      foreach(DataRowView row in view) 
      {
        targetList.Add(row.Row[columnName]);
      }
    }

    /// <summary>
    /// Gets the field value list.
    /// </summary>
    /// <param name="dataset">The dataset.</param>
    /// <param name="tableName">Name of the table.</param>
    /// <param name="columnName">Name of the column.</param>
    /// <param name="targetList">The target list.</param>
    public static void GetFieldValueList(DataSet dataset, string tableName, string columnName, IList targetList)
    {
      GetFieldValueList(dataset.Tables[tableName], columnName, targetList);
    }

    /// <summary>Prepares the wildcard for data column select.</summary>
    public static string PrepareWildcardForDataTableSelect(string source, string columnName) 
    {
      source = ReplaceWildcards(source);

      StringBuilder expression = new StringBuilder();

      PrepareWildcardForDataTableSelectRecursive(expression, source, columnName);

      return expression.ToString();
    }

    private static void PrepareWildcardForDataTableSelectRecursive(StringBuilder expression, string source, string columnName)
    {
      string not = "NOT(";
      string like = "LIKE";
      string and = "AND";

      if (source.Equals(string.Empty) == false) 
      {
        string thresholdOperator = like;
        if (source.StartsWith("-", StringComparison.OrdinalIgnoreCase)) 
        {
          thresholdOperator = "NOT " + like;
          source = source.Substring(1); //remove the - sign
        }
        if (source.Equals(string.Empty) == true) 
        {
          source = "*";
        }
        expression.AppendFormat("{0} {1} '{2}'", columnName, thresholdOperator, source.Replace("'", "''"));
      }
      else 
      {
        source = "*";
        expression.AppendFormat("{0} {1} '{2}'", columnName, like, source);
      }


      int andIndex = source.ToUpper(System.Globalization.CultureInfo.CurrentCulture).IndexOf(and);
      if (andIndex < 0) 
      {
        return;
      }
      andIndex = andIndex + and.Length;

      // remove the "and" identifier that left before the wildcard...
      expression.Remove(expression.Length - ( "*" ).Length - and.Length, and.Length);

      switch (source.Substring(andIndex, 1))
      {
        case "+":
          break;
        case "-":
          expression.Insert(expression.Length - ( "*" + "'" ).Length, EscapeString("%"));
          expression.Insert(expression.Length - ( "*" ).Length, not);
          expression.Insert(expression.Length, ")");
          break;
      }

      andIndex = andIndex + 1;
      source = source.Substring(andIndex, source.Length - andIndex);

      expression.Append(" AND ");
      expression.Append(PrepareWildcardForDataTableSelect(source, columnName));
    }

    /// <summary>Replaces the wildcards.</summary>
    public static string ReplaceWildcards(string source) 
    {
      if (source.Length > 0) 
      {
        if (source[0] == '-' && source.IndexOf("*") < 0) 
        {
          source=source.Replace("-", "*");
        }
      }

      // +
      source = source.Replace(" && ", " and ");
      source = source.Replace(" & ", " and ");

      // -
      source = source.Replace(" - ", " and + ");

      // +
      source = source.Replace("*", "%");
      source = source.Replace("+", "%");
      return source;
    }

    /// <summary>Tables the contains.</summary>
    public static bool TableContains(DataTable table, string column, object val) 
    {
      if (table.Columns.IndexOf(column) < 0) 
      {
        return false;
      }

      DataRow[] rows = table.Select(column + " = '" + Convert.ToString(val).Replace("'", "''") + "'");
      return (rows.Length > 0);
    }
  }
}
