/*
 * Builds, once per process, a fixed list of column descriptions for transaction archive output,
 * each pairing a field name with a data type, a header and a cell format read from the Localizable
 * resources. The static constructor fills the list with the base columns in a set order. Then, for
 * each column whose ItemType is Algorithm, it appends a copy under the Param_Data_Date field name.
 * Callers read the result only through Formats, which yields the entries in the order they were
 * added.
 */
using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews.Transactions;
using Localizable = ElteLix.Administrator.Properties.Localizable;

namespace ElteLix.Administrator.ContextViews.Transactions
{

    /// <summary>
    /// The class is static, so there is a single shared set of formats. Nothing here removes or
    /// replaces entries after type initialization, so the list only changes if a caller mutates the
    /// object handed out by Formats.
    /// </summary>
    public static class TransactionColumnFormats
    {
        /// <summary>
        /// The field initializer runs before the static constructor body, so the list exists and is
        /// empty when the first Add call runs. The strings stored in it are captured from
        /// Localizable once; if those properties later return other values, the stored entries keep
        /// the old ones.
        /// </summary>
        private static List<ArchiveColumnFormat> transactionColumnFormats = new List<ArchiveColumnFormat>();

        /// <summary>
        /// The runtime runs this once, before Formats is first read, and holds its
        /// type-initialization lock while doing so, so concurrent first readers all see the fully
        /// built list. If any Localizable property throws here, the type fails to initialize and
        /// every later read of Formats throws TypeInitializationException.
        /// </summary>
        static TransactionColumnFormats()
        {
            // These are the root folder columns (group, code and name), then the job template and
            // the DPI, paper size and account code settings. Every entry in this constructor uses
            // Tx_Data_Type_System_String. The descriptive text columns take the left-aligned
            // wrapping format, and the code and setting columns take the Arial format.
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Root_Folder_Group, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Job_Sub_Report_Header_Root_Folder_Group, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Root_Folder_Code, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Job_Sub_Report_Header_Root_Folder_Group_Code, Format = Localizable.Tx_Format_General_Arial });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Root_Folder_Name, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Name, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Job_Template, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Job_Template, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Job_DPI_Setting, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_DPI_Setting, Format = Localizable.Tx_Format_General_Arial });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Paper_Size_Setting, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Paper_Size, Format = Localizable.Tx_Format_General_Arial });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Job_Account_Code, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Account_Code, Format = Localizable.Tx_Format_General_Arial });

            // These are the device columns; only the device name wraps, while ID, IP address and
            // MAC address use the Arial format.
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Device_ID, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Device_ID, Format = Localizable.Tx_Format_General_Arial });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Device_IP_Address, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Device_IP_Address, Format = Localizable.Tx_Format_General_Arial });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Device_MAC_Address, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Device_MAC_Address, Format = Localizable.Tx_Format_General_Arial });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Device_Name, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Device_Name, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });

            // These are the child folder columns: group and code, then three folder name levels,
            // each with its own header.
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Child_Folder_Group, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Job_Sub_Report_Header_Child_Folder_Group, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Child_Folder_Code, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Job_Sub_Report_Header_Child_Folder_Group_Code, Format = Localizable.Tx_Format_General_Arial });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Child_Folder_Name, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Child_Folder_1, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Child_Folder_Name_2, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Child_Folder_2, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Child_Folder_Name_3, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Child_Folder_3, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });

            // A second run of root folder and job columns starts here, matching the one above
            // field for field, with a zoom level column added at its end. The list keeps both
            // runs, so these field names appear twice in Formats.
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Root_Folder_Group, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Job_Sub_Report_Header_Root_Folder_Group, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Root_Folder_Code, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Job_Sub_Report_Header_Root_Folder_Group_Code, Format = Localizable.Tx_Format_General_Arial });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Root_Folder_Name, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Name, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Job_Template, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Job_Template, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Job_DPI_Setting, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_DPI_Setting, Format = Localizable.Tx_Format_General_Arial });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Paper_Size_Setting, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Paper_Size, Format = Localizable.Tx_Format_General_Arial });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Job_Account_Code, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Account_Code, Format = Localizable.Tx_Format_General_Arial });
            // Zoom level is the only column that appears in this second run and not in the first;
            // it takes the Arial format like the other settings.
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Tx_ZoomLevel, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_ZoomLevel_1, Format = Localizable.Tx_Format_General_Arial});

            // This repeats the four device columns with the same headers and formats.
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Device_ID, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Device_ID, Format = Localizable.Tx_Format_General_Arial });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Device_IP_Address, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Device_IP_Address, Format = Localizable.Tx_Format_General_Arial });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Device_MAC_Address, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Device_MAC_Address, Format = Localizable.Tx_Format_General_Arial });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Device_Name, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Device_Name, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });

            // This repeats the five child folder columns, so the list holds 33 base entries before
            // the Algorithm pass below.
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Child_Folder_Group, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Job_Sub_Report_Header_Child_Folder_Group, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Child_Folder_Code, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Job_Sub_Report_Header_Child_Folder_Group_Code, Format = Localizable.Tx_Format_General_Arial });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Child_Folder_Name, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Child_Folder_1, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Child_Folder_Name_2, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Child_Folder_2, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });
            transactionColumnFormats.Add(new ArchiveColumnFormat { FieldName = Localizable.Child_Folder_Name_3, DataType = Localizable.Tx_Data_Type_System_String, Header = Localizable.Sub_Report_Header_Child_Folder_3, Format = Localizable.Tx_Format_General_HAlign_Left_WrapText });

            // This selects the entries whose ItemType is Algorithm. None of the initializers above
            // set ItemType, so whether any entry matches depends on the value a fresh
            // ArchiveColumnFormat holds. The query is lazy and reads the list only when
            // enumerated.
            var algorithmFormats = transactionColumnFormats.Where(c => c.ItemType == ArchiveTableFormatFactory.FieldDisplayItemType.Algorithm);
            // ToList takes a snapshot of the matches before the loop starts. Enumerating the lazy
            // query directly while Add grows the same list would make List throw
            // InvalidOperationException. The snapshot also means entries added in this loop are
            // not examined again.
            foreach (var format in algorithmFormats.ToList())
            {
                // The copy keeps DataType, Header and Format from its source but uses
                // Param_Data_Date as the field name, and it goes to the end of the list after all
                // base columns. ItemType is not copied, so the new entry holds whatever value a
                // fresh ArchiveColumnFormat has rather than the source's Algorithm.
                transactionColumnFormats.Add(new ArchiveColumnFormat
                {
                    FieldName = Localizable.Param_Data_Date,
                    DataType = format.DataType,
                    Header = format.Header,
                    Format = format.Format
                });
            }

        }

        /// <summary>
        /// This exposes the list as IEnumerable, so callers get a read-only view by type, though
        /// the object returned is the list itself.
        /// </summary>
        public static IEnumerable<ArchiveColumnFormat> Formats
        {
            get
            {
                // No copy is made: each call returns the same instance. Enumerating it yields the
                // constructor's order, with the base columns first and then any Param_Data_Date
                // copies.
                return transactionColumnFormats;
            }
        }
    }
}
