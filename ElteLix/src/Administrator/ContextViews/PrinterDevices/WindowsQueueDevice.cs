using System.Data;
using ElteLix.Administrator.ContextViews.PrinterDrivers;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.Sites;
using ElteLix.Administrator.StringResources;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.PrinterDevices
{
	public class WindowsQueueDevice : PrinterDevice
	{

		public WindowsQueueDevice()
			: base(Queue)
		{
		}

		public WindowsQueueDevice(DataRow dataRow)
			: base(dataRow)
		{
		}
		

		public override string SRRootName
		{
			get { return "WindowsQueue"; }
		}
	}
}
