using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;

using ElteLix.Uniprint.BaseComClient;

using ElteLix.Administrator.ContextViews.OutputManagementOverview;
using ElteLix.Administrator.ContextViews.PrinterDrivers;
using ElteLix.Administrator.ContextViews.Sites;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.UserControls;

namespace ElteLix.Administrator.ContextViews.PrinterDevices
{
	[SRDisplayName("PrinterDevice.Insert.DisplayName")]
	[RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
	public partial class PrinterDevice : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction,
		IDatabaseDeleteAction, IDatabaseCreateAction, IFindObjectWithDataRow, IListBoxItemPredication,
		IPropertyGridOnPropertyChanged, IDiagramObjectInterface, IListBoxItem
	{
		#region Constants

        public const string Printer = "Printer";
		public const string Queue = "Queue";
		// Constants needed for opening the printer
		const int DM_DUPLEX = 0x1000; //    Duplex
		const int DM_IN_BUFFER = 0x0008; //    Input buffer
		const int DM_OUT_BUFFER = 0x0002; //    Output buffer
		const int PRINTER_ACCESS_ADMINISTER = 0x00000004;
		const int PRINTER_ACCESS_USE = 0x00000008;
		const int STANDARD_RIGHTS_REQUIRED = 0x000F0000;
		const int PRINTER_ALL_ACCESS = (STANDARD_RIGHTS_REQUIRED | PRINTER_ACCESS_ADMINISTER | PRINTER_ACCESS_USE);

		private class DeviceDataRowComparer : IEqualityComparer<DataRow>
		{
			public bool Equals(DataRow x, DataRow y)
			{
				return x.ItemArray[3].Equals(y.ItemArray[3]);
			}
			public int GetHashCode(DataRow dataRow)
			{
				return dataRow.ItemArray[3].GetHashCode();
			}
		}

		public struct PRINTER_DEFAULTS
		{
			public int pDatatype;
			public int pDevMode;
			public int DesiredAccess;
		}
		
		#endregion

		#region MemberVariables

		int _id;

		string _name;

		bool _modified = false;

		string _previousName;

		string _server;

		string _description;

		PrinterDriver _driver;

		string _deviceType;

		PrinterStatus _status;

		[Browsable(false)]
		public PrinterConnectionState ConnectionState { get; set; }

		string _printProcessor;

		string _shareName;

		// Network printer members
		string _port;
		string _networkAddress;
		int _protocol;
		int _portNumber;
		string _lprQueue;

		string DBDriverName;

		#endregion

		#region Native Methods

		[DllImport("winspool.Drv", EntryPoint = "DocumentPropertiesW", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		static extern int DocumentProperties(IntPtr hwnd, IntPtr hPrinter, [MarshalAs(UnmanagedType.LPWStr)] string pDeviceName, IntPtr pDevModeOutput, ref IntPtr pDevModeInput, int fMode);

		[DllImport("winspool.Drv", EntryPoint = "OpenPrinterA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		static extern bool OpenPrinter([MarshalAs(UnmanagedType.LPStr)] string szPrinter, out IntPtr hPrinter, ref PRINTER_DEFAULTS pd);

		[DllImport("winspool.Drv", EntryPoint = "ClosePrinter", ExactSpelling = true, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
		static extern bool ClosePrinter(IntPtr hPrinter);

		[DllImport("kernel32.dll", EntryPoint = "GlobalLock")]
		static extern IntPtr GlobalLock(IntPtr hMem);

		[DllImport("kernel32.dll", EntryPoint = "GlobalUnlock")]
		static extern bool GlobalUnlock(IntPtr hMem);

		[DllImport("kernel32.dll", EntryPoint = "GlobalFree")]
		static extern bool GlobalFree(IntPtr hMem);

		#endregion

		protected PrinterDevice(string deviceType)
			: this((DataRow)null)
		{
			DeviceType = deviceType;
			ConnectionState = PrinterConnectionState.Available;
		}

		public PrinterDevice()
			: this((DataRow)null)
		{
		}

		public PrinterDevice(DataRow dataRow)
			: base(dataRow)
		{
		}

		#region Public Methods

		public bool IsPrinter()
		{
			return DeviceType.Equals(PrinterDevice.Printer);
		}

		public bool IsQueue()
		{
			return DeviceType.Equals(PrinterDevice.Queue);
		}

		public static void MultiPrintServerSelection(PrinterDevice printerDevice, bool multiPrintServersSelected)
		{
			if (multiPrintServersSelected)
			{
				printerDevice.Port = null;
				printerDevice.NetworkAddress = null;
				printerDevice.Protocol = 0;
				printerDevice.PortNumber = 0;
				printerDevice.LprQueue = null;
			}

			TypeDescriptor.GetProperties(printerDevice)["Port"].SetIsBrowsable(printerDevice, !multiPrintServersSelected);
			TypeDescriptor.GetProperties(printerDevice)["NetworkAddress"].SetIsBrowsable(printerDevice, !multiPrintServersSelected);
			TypeDescriptor.GetProperties(printerDevice)["Protocol"].SetIsBrowsable(printerDevice, !multiPrintServersSelected);
			TypeDescriptor.GetProperties(printerDevice)["PortNumber"].SetIsBrowsable(printerDevice, !multiPrintServersSelected);
			TypeDescriptor.GetProperties(printerDevice)["LprQueue"].SetIsBrowsable(printerDevice, !multiPrintServersSelected);
		}

        /// <summary>
        /// Populate the object's properities from thedata table row object
        /// </summary>
        /// <param name="dataRow"> row with data present</param>
        public override void Populate(DataRow dataRow)
        {
            if(dataRow["Id"] != DBNull.Value)
                Id = Convert.ToInt32(dataRow["Id"]);
            Name = dataRow["Name"].ToString();
            Server = dataRow["Server"].ToString();

            if(dataRow["Description"] != DBNull.Value)
            Description = dataRow["Description"].ToString();

            if(dataRow["driver.Name"] != DBNull.Value)
                Driver = new PrinterDriver(PrinterDriver.Populate(AdminGlobal.DBClient).AsEnumerable().Single(row => Equals(row["Name"], dataRow["driver.Name"].ToString())));

            DeviceType = dataRow["deviceType"].ToString();
            PreviousName = Name;
        }

		/// <summary>
		/// 
		/// </summary>
		/// <param name="propertyName"></param>
		/// <param name="reason"></param>
		/// <returns></returns>
		public override DataObject.InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
		{
			switch (propertyName)
			{
				case "Name":
					if (Server == null || Server.Trim() == "")
						break;

					if (DoesDeviceExist(Name, Server))
						return new DataObject.InformationMessage(propertyName, reason,
							String.Format(SR.Text("ClientConnection.Message.InvalidName"), Name));

					break;

				default:
					break;
			}

			return null;
		}

		/// <summary>
		/// This method is executed when a property is changed in the propertygrid. All the 
		/// logic exists here to disable various portions of the propertgrid dependending upon the
		/// changed property value.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Modified = true;
		}

		#endregion

		#region Public Properties

		[Browsable(false)]
		public bool Modified
		{
			get { return _modified; }
			set { _modified = value; }
		}

		[Browsable(false)]
		public int Id
		{
			get { return _id; }
			set { _id = value; }
		}

		#region IListBoxItem Members

		public string ListBoxDisplayName
		{
			get
			{
				return ToString();
			}
		}

		/// <summary>The name the printer device is shown by (its ListBoxDisplayName).</summary>
		[Browsable(false)]
		public string Caption
		{
			get { return ListBoxDisplayName; }
		}

		#endregion

		/// <summary>
		/// Returns this object's name as the string to display.
		/// </summary>
		/// <returns>the name of the <see cref="PrinterDevice"/></returns>
		public override string ToString()
		{
			return Name;
		}


		/// <summary>
		/// Name of the object.  This is a key.  If this is changed, then
		/// the address to this object needs to be changed too.
		/// </summary>
		[SRCategory("PrinterDevice.Category.General"),
		PropertySortOrder(1),
		DataObjectGridColumn]
        public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		/// <summary>
		/// This is a key property because we can't change the name of the driver on the printer and we can't
		/// reliably get the old one from the printer.  This means the driver is not easily updatable.
		/// In order to make the user aware of this we
		/// will set the previous name when the object is populated.
		/// </summary>
		[Browsable(false)]
		public string PreviousName
		{
			get
			{
				// When this is being used for a new print device it should have no content.
				return _previousName;
			}
			set
			{
				_previousName = value;
			}
		}

		[DataObjectGridColumn,
		ReadOnly(true),
		SRCategory("PrinterDevice.Category.General")]
		public string Server
		{
			get
			{
				return _server;
			}
			set
			{
				_server = value;
			}
		}

		[SRCategory("PrinterDevice.Category.General")]
		public string Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
			}
		}

		[SRCategory("PrinterDevice.Category.General"),
		TypeConverter(typeof(NullableListBoxItemTypeConverter<PrinterDriver>)),
		Editor(typeof(ListBoxEditor<PrinterDriver>), typeof(UITypeEditor)),
		DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<PrinterDriver>))]
		public PrinterDriver Driver
		{
			get
			{
				return _driver;
			}
			set
			{
				_driver = value;
			}
		}

		[SRCategory("PrinterDevice.Category.General"),
		Browsable(false)]
		public string DeviceType
		{
			get
			{
				return _deviceType;
			}
			set
			{
				_deviceType = value;
			}
		}

		[SRCategory("PrinterDevice.Category.General"),
		Browsable(false)]
		public PrinterStatus Status
		{
			get
			{
				return _status;
			}
			set
			{
				_status = value;
			}
		}

		[SRCategory("PrinterDevice.Category.General"),
        DefaultValue("WinPrint"),
		ReadOnly(true)]
		public string PrintProcessor
		{
			get
			{
				return _printProcessor;
			}
			set
			{
				_printProcessor = value;
			}
		}

		[SRCategory("PrinterDevice.Category.General"),
        DefaultValue("WinPrint"),
		ReadOnly(true)]
		public string ShareName
		{
			get
			{
				return _shareName;
			}
			set
			{
				_shareName = value;
			}
		}

		// Network Printer Properties
		[Browsable(false)]
		public string Port
		{
			get
			{
				return _port;
			}
			private set
			{
				_port = value;
			}
		}

		[Browsable(false)]
		public string NetworkAddress
		{
			get
			{
				return _networkAddress;
			}
			private set
			{
				_networkAddress = value;
			}
		}

		[Browsable(false)]
		public int Protocol
		{
			get
			{
				return _protocol;
			}
			private set
			{
				_protocol = value;
			}
		}

		[Browsable(false)]
		public int PortNumber
		{
			get
			{
				return _portNumber;
			}
			private set
			{
				_portNumber = value;
			}
		}

		[Browsable(false)]
		public string LprQueue
		{
			get
			{
				return _lprQueue;
			}
			private set
			{
				_lprQueue = value;
			}
		}

		/// <summary>
		/// Override the base property to return the combiniation of the ServerName and ShareName 
		/// fields since this must be a unique combination. This defines a network printer construct too.
		/// </summary>
		public override string DuplicatePropertyValue
		{
			get
			{
				return Server + "\\" + ShareName;
			}
		}

		#endregion

		#region PublicMethods

		/// <summary>
		/// Pick a driver and port to be the default for this printer.
		/// </summary>
		public void SelectDefaultDriverAndPort()
		{
			// Select the Default driver
			PrinterDriver driver = TooledPrinterDriver.DefaultTooledDriver;

			driver.Order = 0;
			Driver = driver;
		}

		public void Refresh(PSComDBClient dbClient)
		{

			if (Id <= 0)
				// if all we have is a name, use that to verify the record is in the
				// db. If it is, just pick up the db stuff. if not, empty dataRow will
				// be returned which will populate dataObject with empty values.
				return;

			DataTable dataFromDB = dbClient.GetDataTable("[dbo].[PrinterDeviceSelect]", new PSComDBParameter("@Id", Id));

			DataRow dataRow = null;

			if (dataFromDB.Rows.Count > 0)
				dataRow = dataFromDB.Rows[0];
			else
				dataRow = dataFromDB.NewRow();

			Populate(dataRow);
		}

		public void Update(PSComDBClient dbClient)
		{
			if (!Modified)
				return;
			Modified = false;

			// Since this object doesn't have any specific properties
			// we don't need to update it.
		}

		public void Delete(PSComDBClient dbClient)
		{
			dbClient.Execute("[dbo].[PrinterDeviceDelete]", new PSComDBParameter("@Id", Id));
		}

		#region IDatabaseCreateAction Members

		public virtual void Create(PSComDBClient dbClient)
		{
		}

		#endregion

		// Import is used for Windows Queue and Printer because
		// they are already on a server, no need to execute the
		// ClientConnection routine or any server connection stuff.
		public virtual void ImportPrinter(PSComDBClient dbClient, ref string shareName, ref string comment)
		{
		}
		#endregion

		/// <summary>Whether another printer device of this name is on the server.</summary>
		private bool DoesDeviceExist(string name, string server)
		{
			return Populate(AdminGlobal.DBClient).AsEnumerable().Any(row =>
				(!row.Table.Columns.Contains("Id") || Convert.ToInt32(row["Id"]) != Id)
				&& string.Equals(Convert.ToString(row["Name"]), name, StringComparison.OrdinalIgnoreCase)
				&& (!row.Table.Columns.Contains("Server") || string.Equals(Convert.ToString(row["Server"]), server, StringComparison.OrdinalIgnoreCase)));
		}

		public static DataTable Populate(PSComDBClient dbClient)
		{
			return dbClient.GetDataTable("[dbo].[PrinterDeviceSelect]");
		}

		#region IPrinter Members

		/// <summary>
		/// 
		/// </summary>
		[Browsable(false)]
		public string DevicePath
		{
			get
			{
				return CreateDevicePath(Server, Name);
			}
		}

		public static string CreateDevicePath(string server, string name)
		{
            return @"\\" + server + "\\" + name;
		}

		#endregion

		public Func<DataRow, bool> GetObjectMatchFunction()
		{
			return delegate(DataRow dr) { return (string)dr["Name"] == Name; };
		}

		#region IListBoxItemPredication Members

		public Func<object, bool> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription)
		{
			if (listType == typeof(PrinterDriver))
			{
				if (IsPrinter())
					return new Func<object, bool>(delegate(object source) { return ((PrinterDriver)source).IsExplicit; });
				else
					return new Func<object, bool>(delegate(object source) { return ((PrinterDriver)source).IsTooled; });
			}
			return null;
		}
		#endregion

		#region IPropertyGridonPropertyChanged Members

		/// <summary>
		/// One problem we run into already is when the printerDevice is created the DeviceType is null.
		/// On changing of browsable properties the printer doesn't redisplay itself
		/// so we need to remove any old choices in cache before they get added again so
		/// they don't appear twice.
		/// </summary>
		/// <param name="propertygrid"></param>
		/// <param name="e"></param>
		/// <returns></returns>
		public virtual List<string> PropertyGridOnPropertyChanged(object sender, PropertyValueChangedEventArgs e)
        {
            e.ChangedItem.PropertyDescriptor.SetValue(sender, e.OldValue);

			return null;
		}

		#endregion

		#region IDiagramObjectInterface Members
		static readonly string[] _imageTags = { Printer, Queue };

		static class PrinterImages
		{
			public static readonly Image[] Images = { ElteLix.Administrator.Resources.Images._26_26_Printer_4096, ElteLix.Administrator.Resources.Queue };
		}

		[Browsable(false)]
		public Image Image
		{
			get { return PrinterImages.Images[Array.IndexOf(_imageTags, DeviceType)]; }
		}

		public void OnDrawForeground(Graphics graphics, DiagramElement diagramElement)
		{
			DiagramDrawingHelper.DrawObject(graphics, diagramElement, diagramElement.Data, DiagramDrawingHelper.PrinterFont, DiagramDrawingHelper.DefaultObjectElementSize);
		}

		public Size CalculateSize(DiagramElement diagramElement)
		{
			return DiagramDrawingHelper.DefaultObjectElementSize;
		}

		#endregion
	}


}
