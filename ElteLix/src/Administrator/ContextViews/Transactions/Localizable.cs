using System.Resources;

namespace ElteLix.Administrator.Properties
{
    /// <summary>
    /// The texts of the transaction archive (column names, report headers, formats): typed accessors
    /// over a ResourceManager; a name the resources do not hold stands for itself.
    /// </summary>
    public static class Localizable
    {
        private static readonly ResourceManager resourceManager =
            new ResourceManager("ElteLix.Administrator.Properties.Localizable", typeof(Localizable).Assembly);

        private static string Get(string name)
        {
            return ResourceLookup.Get(resourceManager, name);
        }

        public static string Child_Folder_Code { get { return Get("Child_Folder_Code"); } }
        public static string Child_Folder_Group { get { return Get("Child_Folder_Group"); } }
        public static string Child_Folder_Name { get { return Get("Child_Folder_Name"); } }
        public static string Child_Folder_Name_2 { get { return Get("Child_Folder_Name_2"); } }
        public static string Child_Folder_Name_3 { get { return Get("Child_Folder_Name_3"); } }
        public static string Device_ID { get { return Get("Device_ID"); } }
        public static string Device_IP_Address { get { return Get("Device_IP_Address"); } }
        public static string Device_MAC_Address { get { return Get("Device_MAC_Address"); } }
        public static string Device_Name { get { return Get("Device_Name"); } }
        public static string Job_Account_Code { get { return Get("Job_Account_Code"); } }
        public static string Job_DPI_Setting { get { return Get("Job_DPI_Setting"); } }
        public static string Job_Sub_Report_Header_Child_Folder_Group { get { return Get("Job_Sub_Report_Header_Child_Folder_Group"); } }
        public static string Job_Sub_Report_Header_Child_Folder_Group_Code { get { return Get("Job_Sub_Report_Header_Child_Folder_Group_Code"); } }
        public static string Job_Sub_Report_Header_Root_Folder_Group { get { return Get("Job_Sub_Report_Header_Root_Folder_Group"); } }
        public static string Job_Sub_Report_Header_Root_Folder_Group_Code { get { return Get("Job_Sub_Report_Header_Root_Folder_Group_Code"); } }
        public static string Job_Template { get { return Get("Job_Template"); } }
        public static string Paper_Size_Setting { get { return Get("Paper_Size_Setting"); } }
        public static string Param_Data_Date { get { return Get("Param_Data_Date"); } }
        public static string Root_Folder_Code { get { return Get("Root_Folder_Code"); } }
        public static string Root_Folder_Group { get { return Get("Root_Folder_Group"); } }
        public static string Root_Folder_Name { get { return Get("Root_Folder_Name"); } }
        public static string Sub_Report_Header_Account_Code { get { return Get("Sub_Report_Header_Account_Code"); } }
        public static string Sub_Report_Header_Child_Folder_1 { get { return Get("Sub_Report_Header_Child_Folder_1"); } }
        public static string Sub_Report_Header_Child_Folder_2 { get { return Get("Sub_Report_Header_Child_Folder_2"); } }
        public static string Sub_Report_Header_Child_Folder_3 { get { return Get("Sub_Report_Header_Child_Folder_3"); } }
        public static string Sub_Report_Header_DPI_Setting { get { return Get("Sub_Report_Header_DPI_Setting"); } }
        public static string Sub_Report_Header_Device_ID { get { return Get("Sub_Report_Header_Device_ID"); } }
        public static string Sub_Report_Header_Device_IP_Address { get { return Get("Sub_Report_Header_Device_IP_Address"); } }
        public static string Sub_Report_Header_Device_MAC_Address { get { return Get("Sub_Report_Header_Device_MAC_Address"); } }
        public static string Sub_Report_Header_Device_Name { get { return Get("Sub_Report_Header_Device_Name"); } }
        public static string Sub_Report_Header_Job_Template { get { return Get("Sub_Report_Header_Job_Template"); } }
        public static string Sub_Report_Header_Name { get { return Get("Sub_Report_Header_Name"); } }
        public static string Sub_Report_Header_Paper_Size { get { return Get("Sub_Report_Header_Paper_Size"); } }
        public static string Sub_Report_Header_ZoomLevel_1 { get { return Get("Sub_Report_Header_ZoomLevel_1"); } }
        public static string Tx_Data_Type_System_String { get { return Get("Tx_Data_Type_System_String"); } }
        public static string Tx_Format_General_Arial { get { return Get("Tx_Format_General_Arial"); } }
        public static string Tx_Format_General_HAlign_Left_WrapText { get { return Get("Tx_Format_General_HAlign_Left_WrapText"); } }
        public static string Tx_ZoomLevel { get { return Get("Tx_ZoomLevel"); } }
    }
}
