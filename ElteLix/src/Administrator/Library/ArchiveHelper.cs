using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

using ElteLix.Administrator.ContextViews;

namespace ElteLix.Administrator.Library
{
    public class ArchiveHelper
    {
        private List<ArchiveColumnFormat> columnList;

        public ArchiveHelper(IEnumerable<ArchiveColumnFormat> columns)
        {
            columnList = new List<ArchiveColumnFormat>(columns);
        }

        public void ArchiveTo(DataTable table, string filename, bool dumpAsCSV, bool append)
        {
            // Do nothing if the list is empty
            if (table.Rows.Count <= 0)
            {
                return;
            }

            // Stream writer to the output file, append if requested
            StreamWriter file;
            if (append)
            {
                file = File.AppendText(filename);
            }
            else
            {
                file = File.CreateText(filename);
            }

            try
            {
                // Write the header columns to the file
                string fileLine = GetHeaderLine(dumpAsCSV);
                file.WriteLine(fileLine);

                // Now write the actual data to the file
                foreach (DataRow row in table.Rows)
                {
                    fileLine = GetLine(row, dumpAsCSV);
                    file.WriteLine(fileLine);
                }
            }
            finally
            {
                // Close the file
                file.Close();
            }
        }

        private string GetLine(DataRow row, bool dumpAsCSV)
        {
            string line = "";
            string column;
            int i;

            // If this row is empty, return an empty line
            if (row == null)
            {
                return line;
            }

            // Loop through the columns, and for each column we will find the value in the DataRow.
            // We will then write that data to the line.  Each line will be complete
            // when we call the next line
            foreach (ArchiveColumnFormat columnDescriptor in columnList)
            {
                column = row.IsNull(columnDescriptor.DBColumn) ? "" : FormatContent(row[columnDescriptor.DBColumn], columnDescriptor.Format);

                // For CSV, wrap text in quotes, escape quotes within text with duplicate, and put
                // a delimiter between each field
                if (dumpAsCSV)
                {
                    for (i = 0; i < column.Length; i++)
                    {
                        if (column[i] == '"')
                        {
                            column = column.Insert(i, "\"");
                            i++;
                        }
                    }
                    column = '"' + column + '"';
                    line = line + column + ",";
                }
                else
                {
                    line = line + column + "\t";
                }
            }

            return line.TrimEnd();
        }

        private string GetHeaderLine(bool dumpAsCSV)
        {
            string line = "";

            // Loop through the entries, those are the column titles we will write to the file
            foreach (ArchiveColumnFormat entry in columnList)
            {
                if (dumpAsCSV)
                {
                    line = line + '"' + entry.Title + '"' + ",";
                }
                else
                {
                    line = line + entry.Title + "\t";
                }
            }
            return line.Trim();
        }

        private static string FormatContent(object content, string format)
        {
            if (format == null) return Convert.ToString(content);

            IFormattable formattableContent = content as IFormattable;
            return formattableContent == null ? Convert.ToString(content) : formattableContent.ToString(format, null);
        }
    }
}
