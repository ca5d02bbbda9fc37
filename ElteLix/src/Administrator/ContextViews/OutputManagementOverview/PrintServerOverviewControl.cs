/*
 * Draws the print system as an OutputManagementDiagram that fills this control, and keeps its
 * elements in step with data objects. CreateDiagramOfPrintSystem reads the data caches and places
 * the first server and a global queue set. The queue set holds one element per print group, each
 * with its queues, release stations, printers, copy stations and copiers, and placeholder groups
 * are added for uncontrolled, unknown and kiosk stations. UpdateDiagram,
 * RefreshUncontrolledDevices and the property-change handler update existing elements and repaint,
 * and FilterOnDiagramObjects hides or shows them from the filter menu. RefreshDiagram empties the
 * caches and reloads queues on the UI thread.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.Controls.Diagram;
using System.Collections.Generic;
using ElteLix.Administrator.ContextViews;
using System.ComponentModel;
using System.Drawing;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.Properties;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
	public partial class PrintServerOverviewControl : UserControl
	{
		/// <summary>
		/// Sizing rules handed to the element constructors in this class; replace it through
		/// DiagramElementSize before building the diagram so that new elements get it.
		/// </summary>
		private DiagramElementSize diagramElementSize;
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Matches RefreshDiagram's signature so a call from a worker thread can be sent to the UI
		/// thread through Control.Invoke.
		/// </summary>
		protected delegate void RefreshDiagramCallback(object sender, EventArgs e);

		public PrintServerOverviewControl()
		{
			// Runs first so that components exists; Dispose releases the timer only when
			// components is non-null.
			InitializeComponent();
			// The user control itself cannot receive focus through selection.
			SetStyle( ControlStyles.Selectable, false );
			Dock = DockStyle.Fill;
			diagramElementSize = new DiagramElementSize();
			Diagram = new OutputManagementDiagram();
			Diagram.Dock = DockStyle.Fill;
			// Diagram selection changes and mouse clicks are forwarded to this control's own
			// handlers.
			Diagram.ElementSelectionChanged += ( sender, eventArgs ) => OnDiagramSelectionChange( eventArgs );
			Diagram.MouseClick += ( sender, eventArgs ) => Diagram_MouseClick( sender, eventArgs );
			Controls.Add( Diagram );
			// setup timer
			RefreshTimer = new System.Timers.Timer();
			// The interval is in milliseconds, so Elapsed fires every two seconds once the timer
			// runs. System.Timers.Timer without a SynchronizingObject raises Elapsed on a
			// thread-pool thread, so the handler must not touch controls directly.
			RefreshTimer.Interval = 2000;
			RefreshTimer.Elapsed += new System.Timers.ElapsedEventHandler( TimedRefreshEvent );
		}

		private System.Timers.Timer RefreshTimer { get; set; }

		#region Public methods

		/// <summary>
		/// Get/sets the <see cref="System.Windows.Forms.ContextMenu"/> object
		/// that will be displayed when a user right clicks on the control.
		/// </summary>
		public ContextMenu ContextMenuAction { get; set; }

		/// <summary>
		/// Refreshes the details.
		/// </summary>
		public void RefreshDetail()
		{
			// Only repaints elements already on the diagram; it does not rebuild anything from the
			// data caches.
			UpdateDiagram();
		}

		/// <summary>
		/// Will be called by the timer control every period it is set. A valid timer control should also be ready 
		/// to do the required work here.
		/// </summary>
		public void TimedRefreshEvent(object sender, System.Timers.ElapsedEventArgs e)
		{

		}

		/// <summary>
		/// Does the same per-element update as the parameterless overload, then BringToFront raises
		/// this control above its siblings in the parent's z-order.
		/// </summary>
		public void UpdateDiagram(DataObject selectedObject)
		{
			Diagram.InheritDrag = true;
			foreach (var diagramElement in Diagram.Elements)
			{
					// Only data-object elements are updated, and those whose DataObject is an
					// AlertNoteDiagramElement are skipped. Invalidate runs for every element, and
					// WinForms merges the invalidated areas into one paint.
					var dataObjectElement = diagramElement as DataObjectDiagramElement;
					var alertNoteElement = dataObjectElement == null ? null : dataObjectElement.DataObject as AlertNoteDiagramElement;
					if (dataObjectElement != null && (alertNoteElement == null))
						dataObjectElement.UpdateElement();
					Diagram.Invalidate();
			}
			BringToFront();
		}

		/// <summary>
		/// Used by RefreshDetail; unlike the other overload, it leaves the z-order unchanged.
		/// </summary>
		public void UpdateDiagram()
		{
			Diagram.InheritDrag = true;
			foreach (var diagramElement in Diagram.Elements)
			{
				var dataObjectElement = diagramElement as DataObjectDiagramElement;
				var alertNoteElement = dataObjectElement == null ? null : dataObjectElement.DataObject as AlertNoteDiagramElement;
				if (dataObjectElement != null && (alertNoteElement == null))
					dataObjectElement.UpdateElement();
				Diagram.Invalidate();
			}
		}

		/// <summary>
		/// Finds where the element for a queue or device is drawn by matching its AssociativeKey
		/// against the object's key.
		/// </summary>
		public Point LocationOfDataObject(DataObject dataObject)
		{
			var queue = dataObject as Queue;
			var uncontrolledDevice = dataObject as UncontrolledDevice;
			var controlledDevice = dataObject as ControlledDevice;
			// The key is picked in this order: a Queue gives QueueKey, an UncontrolledDevice gives
			// DeviceKey, then a ControlledDevice gives DeviceKey. Any other object gives
			// String.Empty.
			var key = queue == null
									? uncontrolledDevice == null
											? controlledDevice == null ? String.Empty : controlledDevice.DeviceKey
											: uncontrolledDevice.DeviceKey
										: queue == null ? String.Empty : queue.QueueKey;
			// The first match in Diagram.Elements wins, so when two elements share a key, the
			// earlier one is reported.
			foreach (var diagramElement in Diagram.Elements)
			{
				var deviceDiagramElement = diagramElement as DataObjectDiagramElement;
				if (deviceDiagramElement != null && deviceDiagramElement.AssociativeKey.Equals(key))
					return deviceDiagramElement.Location;
			}
			// (0,0) also means not found, so callers cannot tell a miss from an element drawn at
			// the origin.
			return new Point(0, 0);
		}

		/// <summary>
		/// Updates only elements backed by a DiscoveredDevice; all other elements are left as they
		/// are.
		/// </summary>
		public void RefreshUncontrolledDevices()
		{
			// Returns at once while the control is hidden, so a hidden diagram does no update
			// work.
			if (!Visible)
				return;
			foreach (var diagramElement in Diagram.Elements)
			{
				var deviceDiagramElement = diagramElement as DataObjectDiagramElement;
				if( (deviceDiagramElement != null) && ( deviceDiagramElement.DataObject is DiscoveredDevice ) )
				{
					deviceDiagramElement.UpdateElement();
					// Invalidate runs only after an element was updated, so with no discovered
					// devices nothing is repainted.
					Diagram.Invalidate();
				}
			}
		}

		#endregion

		#region Public properties

		public OutputManagementDiagram Diagram
		{
			get;
			// Set once in the constructor; callers can use the diagram but cannot replace it.
			private set;
		}

		#endregion

		/// <summary>
		/// The rules how the elements on the diagram are build.
		/// </summary>
		public DiagramElementSize DiagramElementSize
		{
			get { return diagramElementSize; }
			set { diagramElementSize = value; }
		}

		/// <summary>
		/// Adds an element to the diagram based on the specified diagram element and its element size.
		/// </summary>
		/// <param name="diagramElement">The diagram element.</param>
		/// <returns>
		/// The <see cref="ElteLix.Administrator.Controls.Diagram.Element"/> object that was added to the diagram.
		/// </returns>
		public Element AddElement(DiagramElement diagramElement)
		{
			// Returns the result of Diagram.AddElement, which callers in this class cast to the
			// element type they passed in.
			return Diagram.AddElement(diagramElement);
		}

		public void AddConnection(DiagramElement from, DiagramElement to)
		{
			// Thin wrapper over Diagram.AddConnector with no checks of its own.
			Diagram.AddConnector(from, to);
		}

		/// <summary>
		/// Walks a DiagramObject tree depth-first and subscribes to each object's PropertyChanged.
		/// It builds an element for the type names server, queue, release_station and device,
		/// compared in lower case; any other type leaves all four parameters unchanged.
		/// </summary>
		private void AddDiagramObject(BindingList<DiagramObject> diagramObjects,
			DiagramElement server, DiagramElement queue, DiagramElement releaseStation, DiagramElement device)
		{
			foreach (DiagramObject diagramObject in diagramObjects)
			{
				// Each call adds another subscription, so walking the same objects twice makes
				// printServer_PropertyChanged run twice per change.
				diagramObject.PropertyChanged += new PropertyChangedEventHandler(printServer_PropertyChanged);
				switch (diagramObject.Type.ToLower())
				{
					case "server":
						server = new ServerDiagramElement(diagramObject, DiagramElementSize);
						break;
					case "queue":
						queue = new QueueDiagramElement(diagramObject, DiagramElementSize);
						break;
					case "release_station":
						releaseStation = new ReleaseStationDiagramElement(diagramObject, DiagramElementSize);
						break;
					case "device":
						device = new DeviceDiagramElement(diagramObject, DiagramElementSize);
						break;
				}

				// Parameters are passed by value, so an element built here reaches this object's
				// children and later siblings in this loop, but never the caller. A null
				// ChildObjects makes the foreach in the recursive call throw
				// NullReferenceException.
				AddDiagramObject(diagramObject.ChildObjects, server, queue, releaseStation, device);
			}
		}

		#region Private event handlers

		private void printServer_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The cast throws if the sender is anything other than a DiagramObject; in this class,
			// the handler is attached only in AddDiagramObject.
			var diagramObject = (DiagramObject)sender;
			for (var i = 0; i < Diagram.Elements.Count; i++)
			{
				// Each element is matched through DiagramObjectCache by data-object key, and
				// elements that do not match are skipped.
				var diagramObjectElement = DiagramObjectCache.Instance.FindByReference<DataObjectDiagramElement>( Diagram.Elements[ i ], x => x.DataObject.Key == diagramObject.Key );
				if( diagramObjectElement == null )
					continue;
				var diagramElement = diagramObjectElement;
				// Any property change, not only a name change, copies the Name property onto the
				// element. Refresh then repaints the whole control once per matching element.
				diagramElement.Name = diagramObject.Properties[NamingValues.Name].Value;
				Refresh();
			}
		}
		#endregion

		/// <summary>
		/// Selects the release station element whose data-object key equals the given station's
		/// key. Returns false and leaves the selection alone when no such element is on the
		/// diagram; the cast to ReleaseStation throws if such an element holds another data object
		/// type.
		/// </summary>
		private bool SelectReleaseStation(Server server, ReleaseStation releaseStation)
		{
			var releaseStationDiagramElement = (from de in Diagram.Elements
									   where (de is ReleaseStationDiagramElement) &&
									   (((ReleaseStation)((ReleaseStationDiagramElement)de).DataObject).Key == releaseStation.Key)
									   select (ReleaseStationDiagramElement)de).FirstOrDefault();
			if (releaseStationDiagramElement == null)
				return false;
			Diagram.SelectedElement = releaseStationDiagramElement;
			return true;
		}

		/// <summary>
		/// Builds one queue element per queue of the group, places them in one column and connects
		/// each to a server or in-use section found among the parent's ancestors.
		/// </summary>
		private void AddQueuesToDiagram(DiagramElement parentElement, PrintGroup printGroup)
		{
			foreach (var queue in printGroup.Queues)
			{
				var querySetting = new QuerySetting();
				queue.UpdateQuerySettings(querySetting);
				// Y is the queue's index in its own group's Queues times twice the element height;
				// with a height of 40, the third queue (index 2) sits at y = 160. X is the same
				// for every queue.
				var queueDiagramElement = new QueueDiagramElement(queue, DiagramElementSize)
				{
					Location = new Point(new QueueRules().Start.X, queue.PrintGroup.Queues.IndexOf(queue) * ElementSize.Height * 2),
					ParentElement = parentElement
				};
				// For a defined path, the queue is linked to one device. That device is the first
				// by name among its release-station stations, copy stations, printers and copiers,
				// or its last release station when that union is empty.
				if (printGroup.EvritroStationSelection == (int)EvritroStationSelection.DefinedPath)
				{
					var device = queue.ReleaseStations.Select(x => x.Station).Union(queue.AttachedCopyStations).Union(queue.AttachedPrinters).Union(queue.AttachedCopiers).OrderBy(s => s.Name).FirstOrDefault();
					device = device ?? queue.LastReleaseEvritroStation;
					// The link is added only when a DeviceDiagramElement with that key is already
					// on the diagram, so it depends on which device elements were added before
					// this call.
					if ((device != null) && (Diagram.FindElementIndexBy<DeviceDiagramElement>(x => ((ControlledDevice)x.DataObject).Key == device.Key) >= 0))
						Diagram.AddAssociativeKey(queueDiagramElement, device.Key);
				}
				ServerDiagramElement serverDiagramElement = null;
			  // The list is built once so that both queries below read the same elements.
			  var elements = parentElement.GetAncestorsAndSelf().ToList();
				var ancestor = from ce in elements
							   where ce is ServerDiagramElement
							   select ce;
				if (ancestor.FirstOrDefault() != null)
				{
					serverDiagramElement = (ServerDiagramElement)ancestor.First();
				}

				IEnumerable<DiagramElement> inUseSectionElement = elements.Where(e => e is InUseSectionDiagramElement);
				// An in-use element that is not a SectionDiagramElement yields null here and
				// counts as absent.
				SectionDiagramElement inUseSection = inUseSectionElement.Any() ? inUseSectionElement.First() as SectionDiagramElement : null;

				// The first ServerDiagramElement in the list is preferred and the first in-use
				// section is the fallback; with neither, the queue gets no connector.
				if (serverDiagramElement != null)
					Diagram.AddConnector(serverDiagramElement, queueDiagramElement);
				else if (inUseSection != null)
					Diagram.AddConnector(inUseSection, queueDiagramElement);

			}
		}
		/// <summary>
		/// Adds an element for the group to the right of the parent, connects the two and fills the
		/// new element with the group's queues and devices.
		/// </summary>
		private void AddDevicesToDiagram(DiagramElement parentElement, PrintGroup printGroup)
		{
			// Holds every device of the group that is not a copy station; printers are later drawn
			// from this set.
			IEnumerable<ControlledDevice> devicesWithoutReleaseStations = printGroup.Devices().Where(device => !device.IsCopyStation);
			IEnumerable<ControlledDevice> devices = printGroup.Devices();
			// X centres on the space left after two print-group widths and one element width, then
			// shifts right by those widths plus 100. With parent right 1000, group width 100 and
			// element width 80: (1000-200-80)/2 + 80 + 200 + 100 = 740.
			var printGroupElement = Diagram.AddElement(new PrintGroupDiagramElement(
				PrintGroupDiagramElementSizeRules.Instance, printGroup, 
				new Point(
				  (parentElement.Bounds.Right - (PrintGroupDiagramElementSizeRules.Instance.Width * 2) - ElementSize.Width) / 2 + ElementSize.Width + (PrintGroupDiagramElementSizeRules.Instance.Width * 2) + 100, ElementSize.Height),
				parentElement));
			Diagram.AddConnector(parentElement, printGroupElement);
			// If AddElement returns another element type, only copy stations and copiers are
			// added, hung from that element.
			if (printGroupElement is PrintGroupDiagramElement)
			{
				// Queues are added before release stations, because the release-station step reads
				// QueueElements.First() on the group element whenever at least one queue has a
				// release station.
				AddQueuesToDiagram(printGroupElement, printGroup);
				AddReleaseStationsToDiagram(printGroupElement, printGroupElement as PrintGroupDiagramElement, printGroup.Queues.Where(Q => Q.ReleaseStations.Count > 0).ToList().Count > 0, devices);
				AddDevicesToDiagram(printGroupElement, printGroupElement as PrintGroupDiagramElement, devicesWithoutReleaseStations);
				AddCopyStationsAndCopiersToDiagram(printGroupElement, devices);
			}
			else
			{
					AddCopyStationsAndCopiersToDiagram(printGroupElement, devices);
			}
		}

		/// <summary>
		/// Adds an element for each device flagged IsReleaseStation and connects them. When the
		/// group has a queue with release stations, each new station also gets the first queue
		/// element's key as an associative key.
		/// </summary>
		private void AddReleaseStationsToDiagram(DiagramElement parentElement, PrintGroupDiagramElement printGroupElement, bool attachedToReleasableQueue,
			IEnumerable<ControlledDevice> devices)
		{
			// The count is taken once before the loop, so every station added in this call gets
			// the same x. With 2 existing stations and element width 80, x = 80 * 2 * 2 = 320.
			IList<Element> existingReleaseStations = printGroupElement.SectionElement.Elements().Where(e => e is ReleaseStationDiagramElement).ToList();
			
			var diagramElements = new Dictionary<ReleaseStationDiagramElement, IEnumerable<DiagramElement>>();
			var elements = devices.Where(device => device.IsReleaseStation);
			elements.Each(rs =>
				AddElementToElementCollection(
					Diagram.AddElement(new ReleaseStationDiagramElement(rs, DiagramElementSize,
						new Point(ElementSize.Width * 2 * existingReleaseStations.Count(), ElementSize.Height))),
					diagramElements));
			AddConnectionsToDiagram(diagramElements, false);

			if (attachedToReleasableQueue)
			{
				// QueueElements.First() throws if the group element has no queue elements, and
				// ReleaseStations.First(...) throws if no station on the diagram has the key. Both
				// run lazily, only when the pairs are enumerated.
				var connections = diagramElements.Keys.Select(d => new KeyValuePair<string, string>(printGroupElement.QueueElements.First().AssociativeKey, d.AssociativeKey));
				connections.Each(c => Diagram.AddAssociativeKey(Diagram.ReleaseStations.First(s => s.AssociativeKey == c.Value), c.Key));
			}
		}
		/// <summary>
		/// Adds elements for the printers among the given devices, starting past the existing
		/// printers and shifted further right when the section holds copy stations.
		/// </summary>
		private void AddDevicesToDiagram(DiagramElement parentElement, PrintGroupDiagramElement printGroupElement, IEnumerable<ControlledDevice> devicesWithoutReleaseStations)
		{
			// The count is read once, so all printers added in this call start at the same x.
			IList<Element> existingPrinterDiagramElements = printGroupElement.SectionElement.Elements().Where(e => e is PrinterDiagramElement).ToList();

			var diagramElements = new Dictionary<PrinterDiagramElement, IEnumerable<DiagramElement>>();
			var elements = devicesWithoutReleaseStations.Where(device => device.DataObjectTypeEquals<Printer>());
			elements.Each(p =>
							AddElementToElementCollection(Diagram.AddElement(new PrinterDiagramElement(p, DiagramElementSize,
								new Point(ElementSize.Width * 2 * existingPrinterDiagramElements.Count, ElementSize.Height))),
							diagramElements));

			// modifications if there are copy stations
			TreeSection copyStationTreeSection = printGroupElement.SectionElement.FindChildSection(NamingValues.SectionsTypes.CopyStationSection,
				NamingValues.SectionsNames.CopySectionName);
			if (copyStationTreeSection != null)
			{
				// A copy-station section that is not a ListSection is ignored.
				ListSection csListSection = copyStationTreeSection as ListSection;
				if (csListSection != null)
				{
					int numOfCopyStations = csListSection.Elements().Count;
					// Shifts only when there are fewer existing printers than twice the copy
					// stations. With 1 existing printer, 3 copy stations and width 80, 1 < 6, so
					// each new printer moves from x = 160 to 160 + 480 = 640.
					if (existingPrinterDiagramElements.Count() < numOfCopyStations * 2)
					{
						foreach (Element element in diagramElements.Keys)
						{
							var printerElement = (PrinterDiagramElement)element;
							printerElement.Location = new Point(printerElement.Location.X + (ElementSize.Width * 2 * numOfCopyStations), printerElement.Location.Y);
						}
					}
				}
			}
			AddConnectionsToDiagram(diagramElements, false);

		}
		/// <summary>
		/// Adds the group's copy stations and copiers as elements under the parent, without
		/// connectors.
		/// </summary>
		private void AddCopyStationsAndCopiersToDiagram(DiagramElement parentElement, IEnumerable<ControlledDevice> devices)
		{
			IEnumerable<ControlledDevice> copyStationsAndCopiers = devices.Where(device => device.IsCopyStation || device.DataObjectTypeEquals<Copier>());
			if (copyStationsAndCopiers.Any())
			{
				// The offsets read the diagram's counts again for each device. With one counted
				// copy station, parent width 200 and parent x 50, the offset is 1 * 200 * 2 - 50 =
				// 350; a copier uses width * 2 * Copiers.Count * 4 instead.
				copyStationsAndCopiers.Each(d => Diagram.AddElement(d.IsCopyStation
						? (DiagramElement)new CopyStationDiagramElement((CopyStation)d, DiagramElementSize, parentElement, Diagram.CopyAndStatisticsStations.Count * parentElement.Bounds.Width * 2 - parentElement.Location.X)
						: new DeviceDiagramElement(d, DiagramElementSize, parentElement.Bounds.Width * 2 * Diagram.Copiers.Count * 4 - parentElement.Location.X)));
			}
		}
		/// <summary>
		/// Adds an UnknownDeviceDiagramElement for each device that
		/// UncontrolledDevice.IsUncontrolledDevice accepts. The offset is four parent widths per
		/// counted uncontrolled device, minus the parent's x.
		/// </summary>
		private void AddInCompleteDevicesToDiagram(DiagramElement parentElement, IEnumerable<ControlledDevice> devices)
		{
			IEnumerable<ControlledDevice> unknowndevices = devices.Where(UncontrolledDevice.IsUncontrolledDevice);
			if (unknowndevices.Any())
			{
				unknowndevices.Each(d => Diagram.AddElement(new UnknownDeviceDiagramElement(d, DiagramElementSize, 
					parentElement.Bounds.Width * 4 * Diagram.UncontrolledDevices.Count - parentElement.Location.X)));
			}
		}

		/// <summary>
		/// Adds every cached copy station under the parent, offset by two element widths per device
		/// of its print group minus the parent's x; no connectors are made here.
		/// </summary>
		private void AddInCompleteCopyStationsToDiagram(DiagramElement parentElement)
		{
			var diagramElements = new Dictionary<CopyStationDiagramElement, IEnumerable<DiagramElement>>();
			DataCache<CopyStation>.Instance.Each(cs =>
				AddElementToElementCollection(Diagram.AddElement(new CopyStationDiagramElement(cs, DiagramElementSize, parentElement, ElementSize.Width * 2 * cs.PrintGroup.Devices().Length - parentElement.Location.X)), diagramElements));
		}
		/// <summary>
		/// Uses the same layout for every cached printer, but the parent supplies only its x and is
		/// not passed to the element.
		/// </summary>
		private void AddInCompletePrintStationsToDiagram(DiagramElement parentElement)
		{
			var diagramElements = new Dictionary<PrinterDiagramElement, IEnumerable<DiagramElement>>();
			DataCache<Printer>.Instance.Each(p =>
				AddElementToElementCollection(Diagram.AddElement(new PrinterDiagramElement(p, DiagramElementSize, ElementSize.Width * 2 * p.PrintGroup.Devices().Length - parentElement.Location.X)), diagramElements));
		}

		/// <summary>
		/// Adds every kiosk station as an InvalidObjectDiagramElement, two element widths per
		/// printer of its print group, then connects them.
		/// </summary>
		private void AddKioskStationsToDiagram(DiagramElement parentElement)
		{
			var diagramElements = new Dictionary<InvalidObjectDiagramElement, IEnumerable<DiagramElement>>();
			KioskStation.GetKioskStations().Each(ks =>
				AddElementToElementCollection(Diagram.AddElement(new InvalidObjectDiagramElement(ks, DiagramElementSize, new Point(ElementSize.Width * 2 * ks.PrintGroup.Printers.Count, ElementSize.Height))), diagramElements));
			AddConnectionsToDiagram(diagramElements, false);
		}

		/// <summary>
		/// Builds the whole diagram from the data caches; nothing is added unless print groups are
		/// licensed.
		/// </summary>
		public void CreateDiagramOfPrintSystem()
		{
			// The query is lazy, so only the first server becomes an element, and First() below
			// throws when the server cache is empty.
			var serverDiagramElements = DataCache<Server>.Instance.Select(server => new ServerDiagramElement(server, DiagramElementSize)).Cast<DiagramElement>();
			GlobalCopierSetDiagramElement globalCopierSetDiagramElement = null;
			UncontrolledDevicesDiagramElement uncontrolledDevicesDiagramElement = null;
			UnknownCopyStationsDiagramElement unknownCopyStationsDiagramElement = null;
			UnknownPrintStationsDiagramElement unknownPrintStationsDiagramElement = null;
			InvalidObjectsDiagramElement kioskStationsDiagramElement = null;

			// enumerate server
			if (LicensedItems.For<PrintGroup>().IsLicensed)
			{
				AddElementToElementCollection(Diagram.AddElement(serverDiagramElements.First()), Diagram.Servers);


				// The non-short-circuit | evaluates all three counts. The global queue set is
				// built when any of the three caches has entries, and it sits two element heights
				// below the first server.
				if (DataCache<Queue>.Instance.Count > 0 | DataCache<ReleaseStation>.Instance.Count > 0 | DataCache<Device>.Instance.Count > 0)
				{
					GlobalQueueSetDiagramElement globalQueueSetDiagramElement = (GlobalQueueSetDiagramElement)Diagram.AddElement(new GlobalQueueSetDiagramElement(DiagramElementSize,
						new Point(Diagram.Servers.First().Bounds.Location.X, Diagram.Servers.First().Bounds.Location.Y + ElementSize.Height * 2)));

					((ServerDiagramElement)Diagram.Servers.First()).AttachChildDiagramElement(globalQueueSetDiagramElement);
					AddConnectionsToDiagram(globalQueueSetDiagramElement, new[] { Diagram.Servers.First() }, false);

					PrintGroupDiagramElement containingPrintGroup = null;
					// Print groups that contain print stations use the element's default position.
					// The others sit at twice the group width times the total group count, so they
					// all share one x.
					DataCache<PrintGroup>.Instance.Each(pg =>
					{
						containingPrintGroup = pg.ContainsPrintStations ? (PrintGroupDiagramElement)Diagram.AddElement(new PrintGroupDiagramElement(PrintGroupDiagramElementSizeRules.Instance, pg)) :
							  (PrintGroupDiagramElement)Diagram.AddElement(new PrintGroupDiagramElement(PrintGroupDiagramElementSizeRules.Instance, pg,
							  new Point(PrintGroupDiagramElementSizeRules.Instance.Width * 2 * DataCache<PrintGroup>.Instance.Count, PrintGroupDiagramElementSizeRules.Instance.Height),
							  globalQueueSetDiagramElement));
						containingPrintGroup.ParentElement = globalQueueSetDiagramElement;
						globalQueueSetDiagramElement.AttachChildDiagramElement(containingPrintGroup);

						// Steps run in the same order as in AddDevicesToDiagram: queues, release
						// stations, printers, then copy stations and copiers.
						AddQueuesToDiagram(containingPrintGroup, pg);
						AddReleaseStationsToDiagram(containingPrintGroup, containingPrintGroup, pg.Queues.Where(Q => Q.ReleaseStations.Count > 0).ToList().Count > 0, pg.Devices());
						AddDevicesToDiagram(containingPrintGroup, containingPrintGroup, pg.Devices().Where(device => !device.IsCopyStation));
						AddCopyStationsAndCopiersToDiagram(containingPrintGroup, pg.Devices());

					});
				}
				// Runs when any of the three caches is empty, so both this block and the one above
				// can run. The placeholder goes at the right edge of the first print group, or at
				// x = 0 when there are none.
				if (DataCache<Queue>.Instance.Count == 0 | DataCache<ReleaseStation>.Instance.Count == 0 | DataCache<Device>.Instance.Count == 0)
				{
					unknownPrintStationsDiagramElement = (UnknownPrintStationsDiagramElement)Diagram.AddElement(new UnknownPrintStationsDiagramElement(DiagramElementSize,
						new Point((Diagram.PrintGroups.Select(g => g.Bounds.Right).FirstOrDefault()), ElementSize.Height)));
					AddInCompletePrintStationsToDiagram(unknownPrintStationsDiagramElement);
				}

				// With element width 80, the uncontrolled-devices placeholder sits at x = 5 * 80 -
				// 195 = 205, level with the first server. Its ParentElement is set after its
				// devices are added.
				if (DataCache<ControlledDevice>.Instance.Any(UncontrolledDevice.IsUncontrolledDevice))
				{
					uncontrolledDevicesDiagramElement = (UncontrolledDevicesDiagramElement)Diagram.AddElement(new UncontrolledDevicesDiagramElement(DiagramElementSize,
					  new Point((Diagram.Servers.First().Bounds.Width * 0) + (ElementSize.Width * 5) - 195, Diagram.Servers.First().Bounds.Location.Y)));
					AddInCompleteDevicesToDiagram(uncontrolledDevicesDiagramElement, DataCache<ControlledDevice>.Instance.Where(UncontrolledDevice.IsUncontrolledDevice));
					uncontrolledDevicesDiagramElement.ParentElement = Diagram.Servers.First();
					AddConnectionsToDiagram(uncontrolledDevicesDiagramElement, new[] { Diagram.Servers.First() }, false);
				}
				// With no cached copy stations, the copy-station placeholder goes two server
				// widths right, less one element width, and two element heights above the server.
				// A print-station placeholder is added beside it only if none was created above.
				if (DataCache<CopyStation>.Instance.Count == 0)
				{
					unknownCopyStationsDiagramElement = (UnknownCopyStationsDiagramElement)Diagram.AddElement(new UnknownCopyStationsDiagramElement(DiagramElementSize,
					  new Point((Diagram.Servers.First().Bounds.Width * 0) + (Diagram.Servers.First().Bounds.Width * 2) - ElementSize.Width, Diagram.Servers.First().Bounds.Location.Y - (ElementSize.Height * 2))));
					AddInCompleteCopyStationsToDiagram(unknownCopyStationsDiagramElement);
					if (unknownPrintStationsDiagramElement == null)
					{
						unknownPrintStationsDiagramElement = (UnknownPrintStationsDiagramElement)Diagram.AddElement(new UnknownPrintStationsDiagramElement(DiagramElementSize,
						  new Point((Diagram.Servers.First().Bounds.Width * 1) + (Diagram.Servers.First().Bounds.Width * 2) - ElementSize.Width, Diagram.Servers.First().Bounds.Location.Y - (ElementSize.Height * 2))));
						AddInCompletePrintStationsToDiagram(unknownPrintStationsDiagramElement);
					}
				}
				// Kiosk stations go at the left edge of the first print group (0 when there is
				// none), five element heights down.
				if (KioskStation.GetKioskStations().Count() > 0)
				{
					kioskStationsDiagramElement = (InvalidObjectsDiagramElement)Diagram.AddElement(new InvalidObjectsDiagramElement(DiagramElementSize,
						new Point((Diagram.PrintGroups.Select(g => g.Bounds.Left).FirstOrDefault()), ElementSize.Height + (ElementSize.Height * 4))));
					AddKioskStationsToDiagram(kioskStationsDiagramElement);
				}
				// With no copiers cached, a global copier set is placed one element width inside
				// the server's right edge and connected to the server.
				if (DataCache<Copier>.Instance.Count == 0)
				{
					globalCopierSetDiagramElement = (GlobalCopierSetDiagramElement)Diagram.AddElement(new GlobalCopierSetDiagramElement(DiagramElementSize,
					  new Point(Diagram.Servers.First().Bounds.Right - ElementSize.Width, Diagram.Servers.First().Bounds.Location.Y)));
					AddConnectionsToDiagram(globalCopierSetDiagramElement, new[] { Diagram.Servers.First() }, false);
				}
			}
		}

		#region Selection and Visibility methods

		/// <summary>
		/// Searches nested elements too and returns the first data-object element whose key
		/// matches, or null when none does.
		/// </summary>
		public DiagramElement FindDiagramElementBy(DataObject dataObject)
		{
			return ((from e in Diagram.Elements.Descendants()
					 let doDiagramElement = e as DataObjectDiagramElement
					 where (doDiagramElement != null) && (doDiagramElement.DataObject.Key == dataObject.Key)
					 select doDiagramElement).FirstOrDefault());
		}

		/// <summary>
		/// Only the parent and grandparent are made visible; higher ancestors keep their
		/// visibility, and a missing parent throws.
		/// </summary>
		private void MakeDiagramElementVisible(DiagramElement diagramElement)
		{
			diagramElement.Parent.Visible = true;
			diagramElement.Parent.ParentElement.Visible = true;
		}

		#endregion

		#region Filtering methods

		/// <summary>
		/// Applies the filter menu's check boxes. A checked filter node shows its element plus two
		/// levels of parents; an unchecked one hides only its own element.
		/// </summary>
		public void FilterOnDiagramObjects( IEnumerable<DiagramObject> visibleDiagramObjects, bool reset )
		{
			// Counts down once per checked filter node; it reaches zero only when every node is a
			// checked filter node, which ends the loop at the last node.
			int numberOfElements = Diagram.Menu.ObjectFilterSectionActionNode.Nodes.Count;
			foreach (TreeNode node in Diagram.Menu.ObjectFilterSectionActionNode.Nodes)
			{
				var item = node as FilterTreeNode;
				if ((item != null) && (item.diagramObject != null))
				{
					// Reset re-checks every filter node first, so every element is shown.
					if (reset)
					{
						item.Checked = true;
					}

					DiagramElement diagramElement = FindDiagramElementBy(item.diagramObject);
					if (item.Checked)
					{
						numberOfElements--;
						diagramElement.Visible = true;
						MakeDiagramElementVisible(diagramElement);
					}
					else
						diagramElement.Visible = false;
				}
				if (numberOfElements == 0) return;
			}
		}

		#endregion

		/// <summary>
		/// The timer is disposed together with the components container, which InitializeComponent
		/// creates, so both are released when disposing.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if ((disposing) && (components != null))
			{
				RefreshTimer.Dispose();
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		#region helpers

		/// <summary>
		/// Reloads queue data: clears the cached servers, devices, print groups, release stations
		/// and queues, then queries queue ids again. Diagram elements are not touched here.
		/// </summary>
		public void RefreshDiagram( object sender, EventArgs e )
		{
			// Invoke blocks the calling thread until the UI thread has run this method with the
			// same sender and arguments.
			if( InvokeRequired )
				Invoke( new RefreshDiagramCallback( RefreshDiagram ), new[] { sender, e } );
			else
			{
				DataCache<Queue>.Instance.RemoveAll();
				DataCache<Queue>.Instance.Sort();
				DataCache<Server>.Instance.RemoveAll();
				DataCache<Device>.Instance.RemoveAll();
				DataCache<PrintGroup>.Instance.RemoveAll();
				DataCache<PrintGroup>.Instance.Sort();
				DataCache<ReleaseStation>.Instance.RemoveAll();
				DataCache<DiscoveredDevice>.Instance.RemoveAll();
				DataCache<UncontrolledDevice>.Instance.RemoveAll();
				DataCache<ControlledDevice>.Instance.RemoveAll();
				DataObject.Cache[ typeof( Device ) ].Clear();
				DataObject.Cache[ typeof( DiscoveredDevice ) ].Clear();
				DataObject.Cache[ typeof( ControlledDevice ) ].Clear();
				DataObject.Cache[ typeof( UncontrolledDevice ) ].Clear();
				DataObject.Cache[ typeof( Server ) ].Clear();
				DataObject.Cache[ typeof( ReleaseStation ) ].Clear();
				DataObject.Cache[ typeof( PrintGroup ) ].Clear();
				// Each cached queue is deleted right after _LastDataUpdateCount is stamped with
				// the current high-performance tick count.
				foreach( OldSyncDataObject dataObject in DataObject.Cache[ typeof( Queue ) ] )
				{
					_LastDataUpdateCount = ( uint ) ElteLix.Library.Utility.HighPerformanceTimer.TickCount;
					dataObject.Delete();
				}
				var range = ElteLix.SharedObjects.Search.QueryHelper.UpdateQuery( @"SELECT queue_id FROM doc_queue" );
				// An invalid range skips the reload; otherwise the selector returns
				// Overview.topLevelFolder for queues with a parent and null for the rest.
				if( !range.IsInvalid )
					ElteLix.SharedObjects.Search.QueryHelper.Query<Queue>( range.Range, queue => queue.Parent != null ? Overview.topLevelFolder : null );
			}
		}

		#endregion

		#endregion
	}
}
