/*
 * Holds the answers a multi-step configuration assistant collects and derives from them the
 * servers and settings the build step needs. Editable answers sit behind setters that raise
 * PropertyChanged only on a real change, which lets a hosting control react to each edit. Derived
 * properties such as ReleaseStationServer, ExistingReleaseStation and QueueDriver read those
 * answers again on every get. One static list of servers of known type is shared by all instances.
 * It feeds both the static create-permission flags and GetDefaultPrintServer, so permission checks
 * and server choices draw on the same list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.PrinterDrivers;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.Utilities;
using ElteLix.Administrator.Permissions;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ConfigurationAssistant {
	public class ConfigurationAssistantDataObject : INotifyPropertyChanged, IConfigurationRequirement {
		/// <summary>
		/// Reloads the shared static server list, replacing the one loaded when the type was first
		/// used, then sets the four static permission flags from it. Because both the list and the
		/// flags are static, the latest construction decides what every instance sees.
		/// </summary>
		public ConfigurationAssistantDataObject() {
			var servers = ServerHelper.ServerList();
			printServers = servers.Where(s => s.TypeAttribute != ServerType.Unknown).ToArray();

            CanCreatePrintGroup = HasCreatePermission(typeof(PrintGroupCreate));
            CanCreateQueue = HasCreatePermission(typeof(QueueCreate));
            CanCreateDevice = HasCreatePermission(typeof(ControlledDeviceCreate));
            CanCreateReleaseStation = HasCreatePermission(typeof(EDIEvritroStationCreate));
		}

		/// <summary>
		/// Servers whose TypeAttribute is Unknown are dropped. An empty list makes every
		/// create-permission check false and makes GetDefaultPrintServer return null.
		/// </summary>
		private static Server[] printServers = ServerHelper.ServerList().Where(s => s.TypeAttribute != ServerType.Unknown).ToArray();

		#region Properties

		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
			if (PropertyChanged != null) {
				PropertyChanged(this, e);
			}
		}

		protected void OnPropertyChanged(string propertyName) {
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		PrintingEnvironment printingEnvironmentType;
		List<DeviceObject> selectedDevices;
		XmlTerminalType xmlTerminalType;
		Dictionary<DeviceObject, XmlTerminalType> deviceReleaseStations;
		string printGroupName;
		PrintGroup existingPrintGroup;
		/// <summary>
		/// Starts as an empty list, so QueueDriver works before any queue is picked; the other
		/// answers start null or at their enum default.
		/// </summary>
		IList<QueueObject> selectedQueues = new List<QueueObject>();

		/// <summary>
		/// Each setter here compares with the stored value and raises PropertyChanged with the
		/// property name only on a change. Lists and the dictionary compare by reference, so
		/// mutating the same instance and setting it again raises nothing.
		/// </summary>
		public PrintingEnvironment PrintingEnvironmentType {
			get { return printingEnvironmentType; }
			set {
				if (printingEnvironmentType != value) {
					printingEnvironmentType = value;
					OnPropertyChanged("PrintingEnvironmentType");
				}
			}
		}
		
		public List<DeviceObject> SelectedDevices {
			get { return selectedDevices; }
			set {
				if (selectedDevices != value) {
					selectedDevices = value;
					OnPropertyChanged("SelectedDevices");
				}
			}
		}

		public XmlTerminalType XmlTerminalType {
			get { return xmlTerminalType; }
			set {
				if (xmlTerminalType != value) {
					xmlTerminalType = value;
					OnPropertyChanged("XmlTerminalType");
				}
			}
		}

		public Dictionary<DeviceObject, XmlTerminalType> DeviceReleaseStations {
			get { return deviceReleaseStations; }
			set {
				if (deviceReleaseStations != value) {
					deviceReleaseStations = value;
					OnPropertyChanged("DeviceReleaseStations");
				}
			}
		}

		public string PrintGroupName {
			get { return printGroupName; }
			set {
				if (printGroupName != value) {
					printGroupName = value;
					OnPropertyChanged("PrintGroupName");
				}
			}
		}

		public PrintGroup ExistingPrintGroup {
			get { return existingPrintGroup; }
			set {
				if (existingPrintGroup != value) {
					existingPrintGroup = value;
					OnPropertyChanged("ExistingPrintGroup");
				}
			}
		}

		public IList<QueueObject> SelectedQueues {
			get { return selectedQueues; }
			set {
				if (selectedQueues != value) {
					selectedQueues = value;
					OnPropertyChanged("SelectedQueues");
				}
			}
		}
		
		/// <summary>
		/// With per-device release stations, picks the server most selected queues use. Otherwise
		/// it picks a server for the first selected device, so SelectedDevices must then hold at
		/// least one device or the read throws.
		/// </summary>
		public Server ReleaseStationServer {
			get {
				if (DeviceReleaseStations != null && DeviceReleaseStations.Count > 0)
					return GetMostCommonServer(SelectedQueues);
				else
					return GetReleaseStationServer(SelectedDevices[0], SelectedQueues);
			}
		}

		/// <summary>
		/// Reads the first key the dictionary enumerates when it has entries, else the first
		/// selected device. ReleaseStationName and DeviceFunctionType use the same rule, so all
		/// three describe one device.
		/// </summary>
		public ReleaseStation ExistingReleaseStation {
			get {
				if (DeviceReleaseStations != null && DeviceReleaseStations.Count > 0)
					return DeviceReleaseStations.First().Key.ReleaseStation;
				else
					return SelectedDevices[0].ReleaseStation;
			}
		}

		public string ReleaseStationName {
			get {
				if (DeviceReleaseStations != null && DeviceReleaseStations.Count > 0)
					return DeviceReleaseStations.First().Key.Name;
				else
					return SelectedDevices[0].Name;

			}
		}

		public ManagedDeviceFunctionType DeviceFunctionType {
			get {
				if (DeviceReleaseStations != null && DeviceReleaseStations.Count > 0)
					return DeviceReleaseStations.First().Key.DeviceFunctionType;
				else
					return SelectedDevices[0].DeviceFunctionType;
			}
		}

		// The print migration assistant's answers.

		/// <summary>The release option the migration builds, following the printing environment chosen.</summary>
		public PrintOptionType PrintOption {
			// Any other environment, including IntegratedMultiFunctionPeripheral, maps to NONE.
			get {
				switch (PrintingEnvironmentType) {
					case PrintingEnvironment.SecureReleaseHere:
						return PrintOptionType.SECURERELEASEHERE;
					case PrintingEnvironment.DirectPrinting:
						return PrintOptionType.DIRECT;
					default:
						return PrintOptionType.NONE;
				}
			}
		}

		public IList<object> Pages { get; } = new List<object>();

		public string LocationName { get; set; }

		/// <summary>The server queues and release stations are made on.</summary>
		public Server ResourceServer {
			get { return HSSServer; }
		}

		public PrinterDriver QueueDriver {
			// Takes the first non-null driver, searching PrintQueues before SelectedQueues; a null
			// SelectedQueues counts as empty. Example: PrintQueues with drivers null and D1, plus
			// a selected queue with D2, gives D1; if no queue has a driver the result is null.
			get { return PrintQueues.Concat(SelectedQueues ?? new QueueObject[0]).Select(q => q.Driver).FirstOrDefault(d => d != null); }
		}

		public bool CreateWindowsPrinters { get; set; }

		public IList<DeviceObject> Devices { get; set; } = new List<DeviceObject>();

		private Server hssServer;

		/// <summary>The server being configured: the one chosen, else the default print server.</summary>
		public Server HSSServer {
			// While no server is set, every read runs GetDefaultPrintServer again; setting null
			// restores that fallback.
			get { return hssServer ?? GetDefaultPrintServer(); }
			set { hssServer = value; }
		}

		public string DeviceType { get; set; }

		public bool IsConfigurationRequired { get; set; }

		public PrintGroup PrintGroup { get; set; }

		public List<QueueObject> PrintQueues { get; set; } = new List<QueueObject>();

		public PrintGroupAssistantState AssistantState { get; set; }

		public bool wasRunSuccessfully;

		#endregion

		#region Methods

		public static bool CanCreatePrintGroup { get; private set; }

		public static bool CanCreateQueue { get; private set; }

		public static bool CanCreateDevice { get; private set; }

		public static bool CanCreateReleaseStation { get; private set; }

		/// <summary>
		/// True as soon as any known-type server grants the create type. The list is not refetched
		/// here.
		/// </summary>
		public static bool HasCreatePermission(Type createType) {
			return ConfigurationAssistantDataObject.printServers.Any(s => s.HasCreatePermission(createType));
		}

		public static void ShowMessageNoCreatePermission() {
			MessageHelper.DisplayPermissionMessage(AccessControlImportance.Critical, "Configuration Assistant");
		}

		/// <summary>
		/// Groups queues by Server and orders the groups largest first. The ordering is stable, so
		/// on a tie the server met first wins. Example: queues on A, B, A give A; queues on B, A
		/// give B; no queues give null.
		/// </summary>
		private static Server GetMostCommonServer(IEnumerable<QueueObject> queues) {
			IEnumerable<Server> servers =
				from q in queues
				group q by q.Server into g
				orderby g.Count()
				descending
				select g.Key;

			return servers.FirstOrDefault();
		}

		/// <summary>
		/// Returns the first candidate that qualifies: the device's own server if it supports
		/// 64-bit drivers and CORBA at Version.DynamicPromotion; then the most common queue server
		/// under the same test; then the device's server if the device's function is Release; then
		/// the most common queue server with no test; finally the default print server, which may
		/// be null.
		/// </summary>
		public static Server GetReleaseStationServer(DeviceObject deviceObject, IEnumerable<QueueObject> inboundQueues) {
			// Release station on device server that supports CORBA
			if (deviceObject.Server != null &&
				deviceObject.Server.Support64BitDrivers &&
				deviceObject.Server.SupportsCorba(Version.DynamicPromotion)) {

				return deviceObject.Server;
			}

			// Release station on queue server that supports CORBA
			Server queueServer = GetMostCommonServer(inboundQueues);
			if (queueServer != null &&
				queueServer.Support64BitDrivers &&
				queueServer.SupportsCorba(Version.DynamicPromotion)) {

				return queueServer;
			} 
			
			// Release station on device server
			if (deviceObject.DeviceFunctionType == ManagedDeviceFunctionType.Release &&
				deviceObject.Server != null) {

				return deviceObject.Server;
			} 
			
			// Release station on queue server
			if (queueServer != null) {
				return queueServer;
			} 
			
			// Fall back to the default print server
			return GetDefaultPrintServer();
		}

		/// <summary>
		/// A device-create permission wins and gives the client drivers; a queue-create permission
		/// gives the host drivers. A null server, another server type, or neither permission gives
		/// an empty array.
		/// </summary>
		public static PrinterDriver[] GetDrivers(Server server) {
            if (server != null &&
                ((server.TypeAttribute == ServerType.Device) || (server.TypeAttribute == ServerType.Queue))) {
				PrinterDriver[] drivers;

                if (server.HasCreatePermission(typeof(ControlledDeviceCreate))) {
					drivers = server.ClientPrinterDrivers;
					return drivers;
                } else if (server.HasCreatePermission(typeof(QueueCreate))) {
					drivers = server.HostPrinterDrivers;
					return drivers;
				}
			}

			return new PrinterDriver[] { };
		}

		/// <summary>
		/// Sorts Device and Queue servers by ascending Version (a stable sort) and starts from the
		/// lowest. Each run of servers sharing type and version counts as one, and the first server
		/// of a run is kept. Example: Device v1, Device v1, Device v2 starts at the first Device
		/// v1, skips the second and moves on to Device v2.
		/// </summary>
		public static Server GetDefaultPrintServer() {
			IEnumerable<Server> printServers = ConfigurationAssistantDataObject.printServers
				.Where(s => s.TypeAttribute == ServerType.Device || s.TypeAttribute == ServerType.Queue)
				.OrderBy(v => v.Version);

			var enumerator = printServers.GetEnumerator();
			if (!enumerator.MoveNext()) {
				return null;
			}

			// Get first server
			var server = enumerator.Current;

			bool hadNext;
			// Leaves enumerator.Current on the first server that differs from the start in type or
			// version, or leaves hadNext false.
			while (true) {
				// Check for more servers
				hadNext = enumerator.MoveNext();
				if (hadNext &&
					server.TypeAttribute == enumerator.Current.TypeAttribute &&
					server.Version == enumerator.Current.Version) {

					continue;
				}

				// End of list or different type/version
				break;
			}

			// Now progress through servers attempting to find more potential candidates
			while (true) {
				// Closest match
				Server match = null;

				// If we still have servers, check for matches
				if (hadNext) {
					// There could be more than one match
					if (enumerator.Current.TypeAttribute == server.TypeAttribute) {
						match = enumerator.Current;
					}

					// A server of another type gives a null match and is stepped over. A same-type
					// server with a new version becomes the choice.
					if (match == null || match.Version != server.Version) {
						// No match or better match
						server = match ?? server;

						if (match != null) {
							// Skips the rest of the new choice's run. If the next server again
							// shares its type, it skips one more, so that server is not compared
							// on the next pass.
							while (hadNext && (match.TypeAttribute == enumerator.Current.TypeAttribute) && (match.Version == enumerator.Current.Version)) {
								hadNext = enumerator.MoveNext();
							}

							if (hadNext && match.TypeAttribute == enumerator.Current.TypeAttribute) {
								hadNext = enumerator.MoveNext();
							}
						} else {
							hadNext = enumerator.MoveNext();
						}

						// Cannot find a better match in this server version category, exit
						if (server.TypeAttribute == ServerType.Device &&
							(server.Version >= Version.WindowsRelease ||
							server.Version == Version.Future)) {

							break;
						}

						continue;
					}
				}

				break;
			}

			return server;
		}
		#endregion
	}
}
