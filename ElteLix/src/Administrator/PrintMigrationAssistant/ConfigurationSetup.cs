/*
 * Hosts a five-step assistant. A column of selectors opens one popup sheet per step, and a diagram
 * beside it shows the output flow. One ConfigurationAssistantDataObject is handed to every step
 * control as its DataObject. Before a sheet opens or closes, its OnBeginAnimation callback records
 * it as active and draws diagram images onto an overlay. When the overlay reports the animation
 * finished, the sheet is really opened or closed. Each Closed handler reads its control's
 * DialogResult and chains to the next step on OK or to the previous step on Cancel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using static ElteLix.Administrator.Resources;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews.ReleaseStatistics;
using ElteLix.Administrator.ContextViews.PrinterDevices;
using ElteLix.Administrator.DeviceSnooper;
using ElteLix.Administrator.Utilities;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;
using ElteLix.Administrator.Contract;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.PrintGroups;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.NetworkPorts;
using ElteLix.Administrator.ContextViews.Subnets;
using ElteLix.Administrator.Permissions;
using ElteLix.Administrator.ConfigurationAssistant;

namespace ElteLix.Administrator.PrintMigrationAssistant {
	public partial class ConfigurationSetup : UserControl {
		/// <summary>
		/// Overlay docked over the whole control. Its State tells the finished-animation handler
		/// whether to open or close the active sheet.
		/// </summary>
		private ConfigurationSetupAnimationPanel animationPanel;
		/// <summary>
		/// This one fade animation is added to the open and close lists of every sheet.
		/// </summary>
		private NoRefreshFadeControlAnimation fadeControlAnimation;
		private NoControlAnimation noControlAnimation;
		private SlideControlAnimation slideControlAnimation;
		/// <summary>
		/// Backing delegates for the two public events; CreatePropertySheet's callbacks invoke them
		/// with the sheet as sender.
		/// </summary>
		private PropertySheet.OpenedEventHandler _OnAssistantPopupOpened;
		private PropertySheet.OpenedEventHandler _OnAssistantPopupClosed;
		/// <summary>
		/// Each step keeps its sheet in a field. A Closed handler nulls its own field, so the next
		/// visit builds a fresh sheet.
		/// </summary>
		private PropertySheet printingEnvironmentPropertySheet;
		private PrintEnvironmentControl printingEnvironmentControl;
		private PropertySheet deviceSelectionPropertySheet;
		private DeviceSelectionControl deviceSelectionControl;
		private PropertySheet releaseStationTypePropertySheet;
		private TerminalTypeSelectionControl terminalTypeSelectionControl;
		private PropertySheet printGroupSelectionPropertySheet;
		private PrintGoupSelectionControl printGroupSelectionControl;
		private PropertySheet buildConfigurationPreviewPropertySheet;
		private BuildConfigurationPreviewControl buildConfigurationPreviewControl;

		/// <summary>
		/// Set by a sheet's OnBeginAnimation callback; the finished-animation and overlay click
		/// handlers act on it.
		/// </summary>
		public PropertySheet ActivePropertySheet { get; protected set; }
		public ConfigurationAssistantDataObject ConfigurationAssistantDataObject { get; private set; }

		/// <summary>
		/// False until OnLoad and during every overlay animation; DiagramRefresh does nothing while
		/// it is false.
		/// </summary>
		private bool updatesEnabled;
		private DateTime lastRefresh;

		/// <summary>
		/// Order matters here. The data object must exist before the Initialize calls.
		/// PropertyChanged is subscribed only after the first environment has been set.
		/// </summary>
		public ConfigurationSetup() {
			InitializeComponent();

			// Scales the watermark to 16 by 16 and gives the error provider an icon made from the
			// bitmap's icon handle.
			var bitmap = new Bitmap(Images.WaterMarkP512, new Size(16, 16));
			errorProviderFixed.Icon = Icon.FromHandle(bitmap.GetHicon());

			filteredPrintServerOverviewControl1.OverviewSize = DiagramElementSize.Small;

			filteredPrintServerOverviewControl1.Render();

			filteredPrintServerOverviewControl1.PrintServer = "";

			filteredPrintServerOverviewControl1.Diagram.ScrollToShowAllElements();

			filteredPrintServerOverviewControl1.Diagram.CollapseAllLinkLabelGroups();

			// An empty label, sized to the diagram's default element size, marks the diagram's
			// start point on this control.
			Label startPointLabel = new Label();
			this.Controls.Add(startPointLabel);
			startPointLabel.Text = "";
			startPointLabel.Location = new Point(filteredPrintServerOverviewControl1.StartPoint.X, filteredPrintServerOverviewControl1.StartPoint.Y);
			startPointLabel.Size = filteredPrintServerOverviewControl1.DefaultSize;

			// Every diagram refresh also repaints this control, once updates are enabled.
			filteredPrintServerOverviewControl1.OnRefreshed += new EventHandler(
				delegate(Object theObject, EventArgs ea) {
					DiagramRefresh();
				});

			// Added after the designer panels and brought to the front, so when shown it covers
			// both the selector column and the diagram; it stays hidden between animations.
			animationPanel = new ConfigurationSetupAnimationPanel();
			Controls.Add(animationPanel);
			animationPanel.Dock = DockStyle.Fill;
			animationPanel.BringToFront();
			animationPanel.Visible = false;
			animationPanel.Click += new EventHandler(animationPanel_Click);
			animationPanel.OnAnimationStarted += new ElteLix.Administrator.Controls.AnimationPanel.AnimationEventHandler(animationPanel_OnAnimationStarted);
			animationPanel.OnAnimationFinished += new ElteLix.Administrator.Controls.AnimationPanel.AnimationEventHandler(animationPanel_OnAnimationFinished);
			animationPanel.BackColor = !Administrator.Configuration.DesignMode ? Color.LightGreen : Color.LightSkyBlue;

			ConfigurationAssistantDataObject = new ConfigurationAssistantDataObject();

			InitializePrintingEnvironment();
			InitializeDeviceSelection();
			InitializeReleaseStationServer();
			InitializePrintGroup();
			InitializeBuildConfigurationPreview();

			// The initial environment is set before the handler is attached, so this first change
			// does not disable the preview selector.
			this.Enabled = false;
			ConfigurationAssistantDataObject.PrintingEnvironmentType = PrintingEnvironment.IntegratedMultiFunctionPeripheral;
			ConfigurationAssistantDataObject.PropertyChanged += new PropertyChangedEventHandler(ConfigurationAssistantDataObject_PropertyChanged);
			this.Enabled = true;

			// Refresh localisation
			configurationStepsLabel.Text = Localizer.GetString("ConfigurationSteps");

			overviewLabel.Text = Localizer.GetString("OutputFlow");
			propertySheetSelectorPrintEnvironment.Label = Localizer.GetString("PrintingEnvironment");
			propertySheetSelectorDevices.Label = Localizer.GetString("Devices");
			propertySheetSelectorRelease.Label = Localizer.GetString("ReleaseStations");
			propertySheetSelectorPrintGroup.Label = Localizer.GetString("PrintGroup");
			propertySheetSelectorBuildConfigurationPreview.Label = Localizer.GetString("BuildConfigurationPreview");
		}

		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		protected override void OnLoad(EventArgs e) {
			base.OnLoad(e);

			// Enabling updates here performs the first diagram refresh; refreshes requested during
			// construction were skipped.
			UpdatesEnabled = true;
		}

		#region Animation

		/// <summary>
		/// First draws the diagram image cut to the selector's bounds at the selector's location,
		/// then changes the diagram for that step and draws the whole refreshed image. Closing
		/// resets the offset to the origin and undoes a step's diagram changes; opening applies
		/// them. The build-preview selector has no case here, so it shows only the first image.
		/// </summary>
		private void SetupAnimation(PropertySheetSelector propertySheetSelector, ConfigurationSetupAnimationPanel.AnimationState state) {
			if (state == ConfigurationSetupAnimationPanel.AnimationState.Closing) {
				animationPanel.DrawRectangleImage(filteredPrintServerOverviewControl1.Source, propertySheetSelector.Bounds, propertySheetSelector.Location);
				animationPanel.OffsetLocation = new Point(0, 0);

				switch (propertySheetSelector.Name) {
					case "propertySheetSelectorPrintEnvironment":
						// Closing the environment or device step removes highlighting and scrolls
						// so every element shows.
						filteredPrintServerOverviewControl1.Diagram.UnHighlightDevices();
						DiagramRefresh();
						filteredPrintServerOverviewControl1.Diagram.ScrollToShowAllElements();
						animationPanel.DrawRectangleImage(filteredPrintServerOverviewControl1.Source, Rectangle.Empty);
						break;

					case "propertySheetSelectorDevices":
						filteredPrintServerOverviewControl1.Diagram.UnHighlightDevices();
						DiagramRefresh();
						filteredPrintServerOverviewControl1.Diagram.ScrollToShowAllElements();
						animationPanel.DrawRectangleImage(filteredPrintServerOverviewControl1.Source, Rectangle.Empty);
						break;

					case "propertySheetSelectorRelease":
						animationPanel.DrawRectangleImage(filteredPrintServerOverviewControl1.Source, Rectangle.Empty);
						break;

					case "propertySheetSelectorPrintGroup":
						// ExistingPrintGroup must be set in this case and in the matching opening
						// case, since its Name is read.
						filteredPrintServerOverviewControl1.Diagram.HighlightDevices(ConfigurationAssistantDataObject.ExistingPrintGroup.Name, ConfigurationAssistantDataObject.PrintGroupName);
						DiagramRefresh();
						filteredPrintServerOverviewControl1.Diagram.ScrollToShowAllElements();
						animationPanel.DrawRectangleImage(filteredPrintServerOverviewControl1.Source, Rectangle.Empty);
						break;
				}
			}
			else {
				animationPanel.DrawRectangleImage(filteredPrintServerOverviewControl1.Source, propertySheetSelector.Bounds, propertySheetSelector.Location);

				switch (propertySheetSelector.Name) {
					case "propertySheetSelectorPrintEnvironment":
						// Opening the environment step starts from an empty diagram.
						filteredPrintServerOverviewControl1.ClearDiagram();
						DiagramRefresh();
						filteredPrintServerOverviewControl1.Diagram.CollapseAllLinkLabelGroups();
						animationPanel.DrawRectangleImage(filteredPrintServerOverviewControl1.Source, Rectangle.Empty);
						break;

					case "propertySheetSelectorDevices":
						// Adds one element per selected device, styled for the chosen environment,
						// and lays the diagram out once afterwards. SelectedDevices must not be
						// null.
						foreach (DeviceObject o in ConfigurationAssistantDataObject.SelectedDevices) {
							filteredPrintServerOverviewControl1.Diagram.AddDevice(DeviceDiagramElement(o, ConfigurationAssistantDataObject.PrintingEnvironmentType));
						}
						filteredPrintServerOverviewControl1.Diagram.LayoutDiagram();
						DiagramRefresh();
						filteredPrintServerOverviewControl1.Diagram.ScrollToShowAllElements();
						animationPanel.DrawRectangleImage(filteredPrintServerOverviewControl1.Source, Rectangle.Empty);
						break;

					case "propertySheetSelectorRelease":
						// Each selected queue needs a Driver, since its Id is read.
						foreach (QueueObject q in ConfigurationAssistantDataObject.SelectedQueues)
							filteredPrintServerOverviewControl1.Diagram.AddPrintQueue(q.Name, q.Driver.Id, q.FullPath);

						DiagramRefresh();
						filteredPrintServerOverviewControl1.Diagram.ScrollToShowAllElements();
						animationPanel.DrawRectangleImage(filteredPrintServerOverviewControl1.Source, Rectangle.Empty);
						break;

					case "propertySheetSelectorPrintGroup":
						filteredPrintServerOverviewControl1.Diagram.ModifyPrintGroup(ConfigurationAssistantDataObject.ExistingPrintGroup.Name, ConfigurationAssistantDataObject.PrintGroupName);
						DiagramRefresh();
						filteredPrintServerOverviewControl1.Diagram.ScrollToShowAllElements();
						animationPanel.DrawRectangleImage(filteredPrintServerOverviewControl1.Source, Rectangle.Empty);
						break;
				}
			}
		}

		#endregion

		#region Drawing

		/// <summary>
		/// Pushes the flag to the diagram control. Switching it on also refreshes at once;
		/// switching it off does not.
		/// </summary>
		private bool UpdatesEnabled {
			get { return updatesEnabled; }
			set {
				if (updatesEnabled != value) {
					updatesEnabled = value;
					filteredPrintServerOverviewControl1.UpdatesEnabled = updatesEnabled;
					if (updatesEnabled)
						DiagramRefresh();
				}
			}
		}

		#endregion

		#region Event Handlers

		#region Event Invocators

		/// <summary>
		/// The event that gets invoked when the popup opens.
		/// </summary>
		public event PropertySheet.OpenedEventHandler OnAssistantPopupOpened {
			add {
				_OnAssistantPopupOpened += value;
			}
			remove {
				_OnAssistantPopupOpened -= value;
			}
		}

		/// <summary>
		/// The event that gets invoked when the popup closes.
		/// </summary>
		public event PropertySheet.OpenedEventHandler OnAssistantPopupClosed {
			add {
				_OnAssistantPopupClosed += value;
			}
			remove {
				_OnAssistantPopupClosed -= value;
			}
		}

		#endregion

		#region Click Event Handlers

		/// <summary>
		/// Opens a step only when the overlay is idle and no sheet is open; any other click is
		/// ignored. The selector is identified by its Name, which must match the designer's.
		/// </summary>
		private void propertySheetSelector_Click(object sender, EventArgs e) {
			if (animationPanel.State == ConfigurationSetupAnimationPanel.AnimationState.None) {
				if (ActivePropertySheet == null || ActivePropertySheet.IsClosed) {
					PropertySheetSelector propertySheetSelector = (PropertySheetSelector)sender;

					switch (propertySheetSelector.Name) {
						case "propertySheetSelectorPrintEnvironment":
							CreatePrintingEnvironmentPopup();
							Administrator.SendStatusMessage(AdministratorSuite.PrintMigrationAssistant,
								Localizer.GetString("AssistantConfigurePrintingEnvironment")
							);
							break;

						case "propertySheetSelectorDevices":
							CreateDeviceSelectionPopup();
							Administrator.SendStatusMessage(AdministratorSuite.PrintMigrationAssistant,
								Localizer.GetString("AssistantSelectDevices")
							);
							break;

						case "propertySheetSelectorRelease":
							CreateTerminalTypePopup();
							Administrator.SendStatusMessage(AdministratorSuite.PrintMigrationAssistant,
								Localizer.GetString("AssistantSelectReleaseStations")
							);
							break;

						case "propertySheetSelectorPrintGroup":
							CreatePrintGroupSelectionPopup();
							Administrator.SendStatusMessage(AdministratorSuite.PrintMigrationAssistant,
								Localizer.GetString("AssistantCreateEditPrintGroup")
							);
							break;

						case "propertySheetSelectorBuildConfigurationPreview":
							CreateBuildConfigurationPreviewPopup();
							Administrator.SendStatusMessage(AdministratorSuite.PrintMigrationAssistant,
								Localizer.GetString("AssistantBuildConfigurationPreview")
							);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Diagram refreshes are suppressed until the finished handler turns them back on.
		/// </summary>
		private void animationPanel_OnAnimationStarted(object sender, EventArgs e) {
			UpdatesEnabled = false;
		}

		private void animationPanel_OnAnimationFinished(object sender, EventArgs e) {
			// Performs the real open or close only after the animation. It then sets the overlay
			// back to idle, hides it and re-enables updates, which refreshes the diagram.
			switch (animationPanel.State) {
				case ConfigurationSetupAnimationPanel.AnimationState.Opening:
					ActivePropertySheet.Open();
					break;

				case ConfigurationSetupAnimationPanel.AnimationState.Closing:
					ActivePropertySheet.Close();
					break;
			}

			animationPanel.State = ConfigurationSetupAnimationPanel.AnimationState.None;
			animationPanel.Visible = false;
			UpdatesEnabled = true;
		}

		private void animationPanel_Click(object sender, EventArgs e) {
			// Clicking the overlay while it is idle closes the active sheet, if there is one.
			if (animationPanel.State == ConfigurationSetupAnimationPanel.AnimationState.None) {
				if (ActivePropertySheet != null) {
					ActivePropertySheet.Close();
				}
			}
		}

		private void PropertySheet_Closed(object sender, EventArgs e) {
			switch (((PropertySheet)sender).Name) {
				case "printGroupSelectionPropertySheet":
					break;
				case "deviceSelectionPropertySheet":
					break;
				case "releaseStationSelectionPropertySheet":
					break;
				case "buildConfigurationPreviewPropertySheet":
					break;

			}
		}

		private void AssistantPopupControl_OnDialogResult(object sender, EventArgs e) {
			// A selector is Selected when its sheet is null or closed. A null sheet makes the
			// conditional read null, and null != false is true. An open sheet gives false !=
			// false, which is false.
			propertySheetSelectorPrintEnvironment.Selected = printingEnvironmentPropertySheet?.IsClosed != false;
			propertySheetSelectorDevices.Selected = deviceSelectionPropertySheet?.IsClosed != false;
			propertySheetSelectorRelease.Selected = releaseStationTypePropertySheet?.IsClosed != false;
			propertySheetSelectorPrintGroup.Selected = printGroupSelectionPropertySheet?.IsClosed != false;
			propertySheetSelectorBuildConfigurationPreview.Selected = buildConfigurationPreviewPropertySheet?.IsClosed != false;
		}

		#endregion

		delegate void ConfigurationAssistantDataObject_PropertyChangedDelegate(Object sender, PropertyChangedEventArgs e);

		/// <summary>
		/// A change to any of these six answers disables the build-preview selector; changes to
		/// XmlTerminalType or other properties leave it as it is.
		/// </summary>
		private void ConfigurationAssistantDataObject_PropertyChanged(Object sender, PropertyChangedEventArgs e) {
			switch (e.PropertyName) {
				case "DeviceReleaseStations":
				case "ExistingPrintGroup":
				case "PrintGroupName":
				case "PrintingEnvironmentType":
				case "SelectedDevices":
				case "SelectedQueues":
					propertySheetSelectorBuildConfigurationPreview.SelectorEnabled = false;
					break;
			}
		}

		#endregion

		#region Configuration Assistant

		/// <summary>
		/// Builds a sheet for a step control and ties it to its selector. It first removes the
		/// selector's previous sheet from this control's children, then adds the new sheet and
		/// points the selector at it.
		/// </summary>
		private PropertySheet CreatePropertySheet(AssistantPopupControl propertySheetControl, PropertySheetSelector propertySheetSelector) {
			if (propertySheetSelector.PropertySheet != null)
				Controls.Remove(propertySheetSelector.PropertySheet);
			PropertySheet propertySheet = new PropertySheet(propertySheetControl) {
				OnBeginAnimation = delegate(PropertySheet p) {
					// Runs while the sheet is still in its old state: a closed sheet is about to
					// open, an open one is about to close.
					ActivePropertySheet = p;
					SetupAnimation(propertySheetSelector, p.IsClosed ? ConfigurationSetupAnimationPanel.AnimationState.Opening : ConfigurationSetupAnimationPanel.AnimationState.Closing);

					if (p.IsClosed) {
						// Opening
						propertySheetSelector.Selected = true;

						// Opening disables every selector in the same parent, this one included,
						// so the selector must already have a Parent.
						foreach (PropertySheetSelector s in propertySheetSelector.Parent.Controls.OfType<PropertySheetSelector>()) {
							s.SelectorEnabled = false;
						}
					} else {
						// While the preview control's finishClick is set, closing leaves the
						// selector selected and the column disabled.
						if (!buildConfigurationPreviewControl.finishClick) {
							propertySheetSelector.Selected = false;

							foreach (PropertySheetSelector s in propertySheetSelector.Parent.Controls.OfType<PropertySheetSelector>()) {
								s.SelectorEnabled = true;
							}
						}
					}
				},
				OnControlOpened = delegate(PropertySheet p) {
					// Each opened sheet calls AddRightControls; in this class ReleaseRightControls
					// is called from the step 1 Closed handler.
					Administrator.MainForm.AddRightControls();

					if (_OnAssistantPopupOpened != null) {
						_OnAssistantPopupOpened(p, EventArgs.Empty);
					}
				},
				OnControlClosed = delegate(PropertySheet p) {
					if (_OnAssistantPopupClosed != null) {
						_OnAssistantPopupClosed(p, EventArgs.Empty);
					}
				}
			};
			// The sheet opens over the assistant, from its selector.
			propertySheet.Location = Point.Empty;
			propertySheetSelector.PropertySheet = propertySheet;
			Controls.Add(propertySheet);
			return propertySheet;
		}

		#region Printing Environment ( Step 1 of Configuration Assistant )

		/// <summary>
		/// Step 1. Update paints pending invalidations before the DataObject assignment runs under
		/// the wait cursor.
		/// </summary>
		private void CreatePrintingEnvironmentPopup() {
			printingEnvironmentPropertySheet = CreatePropertySheet(printingEnvironmentControl, propertySheetSelectorPrintEnvironment);
			printingEnvironmentPropertySheet.Opened += new PropertySheet.OpenedEventHandler(printingEnvironmentPropertySheet_Opened);
			printingEnvironmentPropertySheet.Closed += new PropertySheet.OpenedEventHandler(printingEnvironmentPropertySheet_Closed);
			printingEnvironmentPropertySheet.TaskbarText = Localizer.GetString("ConfigurationAssistant");
			printingEnvironmentPropertySheet.Name = "printingEnvironmentPropertySheet";

			this.Cursor = Cursors.WaitCursor;
			this.Update();

			printingEnvironmentControl.DataObject = ConfigurationAssistantDataObject;

			this.Cursor = Cursors.Arrow;
			printingEnvironmentPropertySheet.AnimationBorder = BorderStyle.Left;
			printingEnvironmentPropertySheet.OpenAnimation.Add(fadeControlAnimation);
			printingEnvironmentPropertySheet.CloseAnimation.Add(fadeControlAnimation);
		}

		private void printingEnvironmentPropertySheet_Opened(object sender, EventArgs e) {
		}

		private void printingEnvironmentPropertySheet_Closed(object sender, EventArgs e) {
			// OK copies the chosen environment into the data object, which raises PropertyChanged
			// on a change, and then opens step 2.
			if (printingEnvironmentControl.DialogResult == DialogResult.OK) {
				ConfigurationAssistantDataObject.PrintingEnvironmentType = printingEnvironmentControl.PrintingEnvironmentType;
				// Every Closed handler hands over the same way. It creates the target sheet if its
				// field is null and attaches PropertySheet_Closed. It calls the target's
				// OnBeginAnimation to start opening it. It unhooks this sheet's own handlers and
				// nulls its field, then detaches PropertySheet_Closed again.
				if (deviceSelectionPropertySheet == null) CreateDeviceSelectionPopup();
				deviceSelectionPropertySheet.Closed += PropertySheet_Closed;
				deviceSelectionPropertySheet.OnBeginAnimation.Invoke(deviceSelectionPropertySheet);

				printingEnvironmentPropertySheet.Opened -= printingEnvironmentPropertySheet_Opened;
				printingEnvironmentPropertySheet.Closed -= printingEnvironmentPropertySheet_Closed;
				printingEnvironmentPropertySheet = null;

				Administrator.MainForm.ReleaseRightControls();

				deviceSelectionPropertySheet.Closed -= PropertySheet_Closed;
			}
			else if (printingEnvironmentControl.DialogResult == DialogResult.Cancel) {
				// Cancel on the first step goes round to the preview step.
				if (buildConfigurationPreviewPropertySheet == null) CreateBuildConfigurationPreviewPopup();
				buildConfigurationPreviewPropertySheet.Closed += PropertySheet_Closed;
				buildConfigurationPreviewPropertySheet.OnBeginAnimation.Invoke(buildConfigurationPreviewPropertySheet);

				printingEnvironmentPropertySheet.Opened -= printingEnvironmentPropertySheet_Opened;
				printingEnvironmentPropertySheet.Closed -= printingEnvironmentPropertySheet_Closed;
				printingEnvironmentPropertySheet = null;

				Administrator.MainForm.ReleaseRightControls();

				buildConfigurationPreviewPropertySheet.Closed -= PropertySheet_Closed;
			}

			// Runs after either branch, and for any other DialogResult, to bring every selector's
			// Selected state in line with its sheet.
			AssistantPopupControl_OnDialogResult(sender, e);
		}

		#endregion

		#region Device Selection ( Step 2 of Configuration Assistant )

		private void CreateDeviceSelectionPopup() {
			deviceSelectionPropertySheet = CreatePropertySheet(deviceSelectionControl, propertySheetSelectorDevices);
			deviceSelectionPropertySheet.Opened += new PropertySheet.OpenedEventHandler(deviceSelectionPropertySheet_Opened);
			deviceSelectionPropertySheet.Closed += new PropertySheet.OpenedEventHandler(deviceSelectionPropertySheet_Closed);
			deviceSelectionPropertySheet.TaskbarText = Localizer.GetString("ConfigurationAssistant");
			deviceSelectionPropertySheet.Name = "deviceSelectionPropertySheet";
			deviceSelectionPropertySheet.AnimationBorder = BorderStyle.Left;

			deviceSelectionPropertySheet.OpenAnimation.Add(fadeControlAnimation);
			deviceSelectionPropertySheet.CloseAnimation.Add(fadeControlAnimation);

			this.Cursor = Cursors.WaitCursor;
			this.Update();

			deviceSelectionControl.DataObject = ConfigurationAssistantDataObject;

			this.Cursor = Cursors.Arrow;
		}

		void deviceSelectionPropertySheet_Opened(object sender, EventArgs e) {
			// The device list is reloaded on every opening; the DataObject was assigned when the
			// sheet was built.
			deviceSelectionControl.RefreshDevices();
		}

		void deviceSelectionPropertySheet_Closed(object sender, EventArgs e) {
			// OK moves on to step 3, Cancel back to step 1. Either way the closed sheet is dropped
			// and this control is refreshed.
			if (deviceSelectionControl.DialogResult == DialogResult.OK) {
				if (releaseStationTypePropertySheet == null) CreateTerminalTypePopup();
				releaseStationTypePropertySheet.Closed += PropertySheet_Closed;
				releaseStationTypePropertySheet.OnBeginAnimation.Invoke(releaseStationTypePropertySheet);

				deviceSelectionPropertySheet.Closed -= deviceSelectionPropertySheet_Closed;
				deviceSelectionPropertySheet.Opened -= deviceSelectionPropertySheet_Opened;

				deviceSelectionPropertySheet = null;
				this.Refresh(this);

				releaseStationTypePropertySheet.Closed -= PropertySheet_Closed;
			}
			else if (deviceSelectionControl.DialogResult == DialogResult.Cancel) {
				if (printingEnvironmentPropertySheet == null) CreatePrintingEnvironmentPopup();
				printingEnvironmentPropertySheet.Closed += PropertySheet_Closed;
				printingEnvironmentPropertySheet.OnBeginAnimation.Invoke(printingEnvironmentPropertySheet);

				deviceSelectionPropertySheet.Closed -= deviceSelectionPropertySheet_Closed;
				deviceSelectionPropertySheet.Opened -= deviceSelectionPropertySheet_Opened;

				deviceSelectionPropertySheet = null;
				this.Refresh(this);

				printingEnvironmentPropertySheet.Closed -= PropertySheet_Closed;
			}

			AssistantPopupControl_OnDialogResult(sender, e);
		}

		#endregion

		#region Release Station Server ( Step 3 of Configuration Assistant )

		/// <summary>
		/// Step 3. The wait cursor set here stays on until the sheet's Opened handler has refreshed
		/// the control.
		/// </summary>
		private void CreateTerminalTypePopup() {
			releaseStationTypePropertySheet = CreatePropertySheet(terminalTypeSelectionControl, propertySheetSelectorRelease);
			releaseStationTypePropertySheet.Opened += new PropertySheet.OpenedEventHandler(releaseStationTypePropertySheet_Opened);
			releaseStationTypePropertySheet.Closed += new PropertySheet.OpenedEventHandler(releaseStationTypePropertySheet_Closed);
			releaseStationTypePropertySheet.TaskbarText = Localizer.GetString("ConfigurationAssistant");
			releaseStationTypePropertySheet.Name = "releaseStationTypePropertySheet";
			releaseStationTypePropertySheet.AnimationBorder = BorderStyle.Left;

			releaseStationTypePropertySheet.OpenAnimation.Add(fadeControlAnimation);
			releaseStationTypePropertySheet.CloseAnimation.Add(fadeControlAnimation);

			this.Cursor = Cursors.WaitCursor;
			this.Update();

			terminalTypeSelectionControl.DataObject = ConfigurationAssistantDataObject;
		}

		void releaseStationTypePropertySheet_Opened(object sender, EventArgs e) {
			// Refreshes the terminal-type control on each opening, and only then ends the wait
			// cursor begun when the sheet was built.
			terminalTypeSelectionControl.RefreshControl();

			this.Cursor = Cursors.Arrow;
		}

		void releaseStationTypePropertySheet_Closed(object sender, EventArgs e) {
			// OK goes on to step 4, Cancel back to step 2.
			if (terminalTypeSelectionControl.DialogResult == DialogResult.OK) {
				if (printGroupSelectionPropertySheet == null) CreatePrintGroupSelectionPopup();
				printGroupSelectionPropertySheet.Closed += PropertySheet_Closed;
				printGroupSelectionPropertySheet.OnBeginAnimation.Invoke(printGroupSelectionPropertySheet);

				releaseStationTypePropertySheet.Closed -= releaseStationTypePropertySheet_Closed;
				releaseStationTypePropertySheet.Opened -= releaseStationTypePropertySheet_Opened;

				releaseStationTypePropertySheet = null;
				this.Refresh(this);

				printGroupSelectionPropertySheet.Closed -= PropertySheet_Closed;
			}
			else if (terminalTypeSelectionControl.DialogResult == DialogResult.Cancel) {
				if (deviceSelectionPropertySheet == null) CreateDeviceSelectionPopup();
				deviceSelectionPropertySheet.Closed += PropertySheet_Closed;
				deviceSelectionPropertySheet.OnBeginAnimation.Invoke(deviceSelectionPropertySheet);

				releaseStationTypePropertySheet.Closed -= releaseStationTypePropertySheet_Closed;
				releaseStationTypePropertySheet.Opened -= releaseStationTypePropertySheet_Opened;

				releaseStationTypePropertySheet = null;
				this.Refresh(this);

				deviceSelectionPropertySheet.Closed -= PropertySheet_Closed;
			}

			AssistantPopupControl_OnDialogResult(sender, e);
		}

		#endregion

		#region Print Group ( Step 4 of Configuration Assistant )

		private void CreatePrintGroupSelectionPopup() {
			printGroupSelectionPropertySheet = CreatePropertySheet(printGroupSelectionControl, propertySheetSelectorPrintGroup);
			printGroupSelectionPropertySheet.Opened += new PropertySheet.OpenedEventHandler(printGroupSelectionPropertySheet_Opened);
			printGroupSelectionPropertySheet.Closed += new PropertySheet.OpenedEventHandler(printGroupSelectionPropertySheet_Closed);
			printGroupSelectionPropertySheet.TaskbarText = Localizer.GetString("ConfigurationAssistant");
			printGroupSelectionPropertySheet.Name = "printGroupSelectionPropertySheet";
			printGroupSelectionPropertySheet.AnimationBorder = BorderStyle.Left;

			printGroupSelectionPropertySheet.OpenAnimation.Add(fadeControlAnimation);
			printGroupSelectionPropertySheet.CloseAnimation.Add(fadeControlAnimation);

			this.Cursor = Cursors.WaitCursor;
			this.Update();

			printGroupSelectionControl.DataObject = ConfigurationAssistantDataObject;

			this.Cursor = Cursors.Arrow;
		}

		void printGroupSelectionPropertySheet_Opened(object sender, EventArgs e) {
			// No need to refresh
		}

		void printGroupSelectionPropertySheet_Closed(object sender, EventArgs e) {
			// OK goes on to step 5, Cancel back to step 3.
			if (printGroupSelectionControl.DialogResult == DialogResult.OK) {
				if (buildConfigurationPreviewPropertySheet == null) CreateBuildConfigurationPreviewPopup();
				buildConfigurationPreviewPropertySheet.Closed += PropertySheet_Closed;
				buildConfigurationPreviewPropertySheet.OnBeginAnimation.Invoke(buildConfigurationPreviewPropertySheet);

				printGroupSelectionPropertySheet.Closed -= printGroupSelectionPropertySheet_Closed;
				printGroupSelectionPropertySheet.Opened -= printGroupSelectionPropertySheet_Opened;

				printGroupSelectionPropertySheet = null;
				this.Refresh(this);

				buildConfigurationPreviewPropertySheet.Closed -= PropertySheet_Closed;
			}
			else if (printGroupSelectionControl.DialogResult == DialogResult.Cancel) {
				if (releaseStationTypePropertySheet == null) CreateTerminalTypePopup();
				releaseStationTypePropertySheet.Closed += PropertySheet_Closed;
				releaseStationTypePropertySheet.OnBeginAnimation.Invoke(releaseStationTypePropertySheet);

				printGroupSelectionPropertySheet.Closed -= printGroupSelectionPropertySheet_Closed;
				printGroupSelectionPropertySheet.Opened -= printGroupSelectionPropertySheet_Opened;

				printGroupSelectionPropertySheet = null;
				this.Refresh(this);

				releaseStationTypePropertySheet.Closed -= PropertySheet_Closed;
			}

			AssistantPopupControl_OnDialogResult(sender, e);
		}

		#endregion

		#region Configuration Preview ( Step 5 of Configuration Assistant )

		private void CreateBuildConfigurationPreviewPopup() {
			buildConfigurationPreviewPropertySheet = CreatePropertySheet(buildConfigurationPreviewControl, propertySheetSelectorBuildConfigurationPreview);
			buildConfigurationPreviewPropertySheet.Opened += new PropertySheet.OpenedEventHandler(buildConfigurationPreviewPropertySheet_Opened);
			buildConfigurationPreviewPropertySheet.Closed += new PropertySheet.OpenedEventHandler(buildConfigurationPreviewPropertySheet_Closed);
			buildConfigurationPreviewPropertySheet.TaskbarText = Localizer.GetString("ConfigurationAssistant");
			buildConfigurationPreviewPropertySheet.Name = "buildConfigurationPreviewPropertySheet";
			buildConfigurationPreviewPropertySheet.AnimationBorder = BorderStyle.Left;

			buildConfigurationPreviewPropertySheet.OpenAnimation.Add(fadeControlAnimation);
			buildConfigurationPreviewPropertySheet.CloseAnimation.Add(fadeControlAnimation);

			this.Cursor = Cursors.WaitCursor;
			this.Update();

			buildConfigurationPreviewControl.DataObject = ConfigurationAssistantDataObject;

			this.Cursor = Cursors.Arrow;
		}

		void buildConfigurationPreviewPropertySheet_Opened(object sender, EventArgs e) {
			// No need to refresh
		}

		void buildConfigurationPreviewPropertySheet_Closed(object sender, EventArgs e) {
			// OK builds the configuration from the collected answers, passing the containing form,
			// and then opens step 4.
			if (buildConfigurationPreviewControl.DialogResult == DialogResult.OK) {
				MigrationAssistant.BuildConfiguration(ConfigurationAssistantDataObject, FindForm());
				if (printGroupSelectionPropertySheet == null) CreatePrintGroupSelectionPopup();
				printGroupSelectionPropertySheet.Closed += PropertySheet_Closed;
				printGroupSelectionPropertySheet.OnBeginAnimation.Invoke(printGroupSelectionPropertySheet);

				buildConfigurationPreviewPropertySheet.Closed -= buildConfigurationPreviewPropertySheet_Closed;
				buildConfigurationPreviewPropertySheet.Opened -= buildConfigurationPreviewPropertySheet_Opened;

				buildConfigurationPreviewPropertySheet = null;
				this.Refresh(this);

				printGroupSelectionPropertySheet.Closed -= PropertySheet_Closed;
			}
			else if (buildConfigurationPreviewControl.DialogResult == DialogResult.Cancel) {
				// Cancel lays the diagram out as a flowchart and refreshes it before checking the
				// answers for the Windows warning.
				filteredPrintServerOverviewControl1.Diagram.LayoutFlowchart();
				DiagramRefresh();

				// True when any selected queue's driver name contains lamp in any letter case;
				// every selected queue needs a Driver with a Name.
				Boolean onlamp = false;
				foreach (QueueObject Q in ConfigurationAssistantDataObject.SelectedQueues) {
					if (Q.Driver.Name.ToLower().Contains("lamp")) {
						onlamp = true;
						break;
					}
				}
				// Sets the warning when the device's function is Print, the environment is Windows
				// and no such driver was found. DeviceFunctionType needs an entry in
				// DeviceReleaseStations or in SelectedDevices.
				if (ConfigurationAssistantDataObject.DeviceFunctionType == ManagedDeviceFunctionType.Print &&
					ConfigurationAssistantDataObject.PrintingEnvironmentType == PrintingEnvironment.Windows &&
					onlamp == false) {

					errorProviderFixed.SetError(
						propertySheetSelectorPrintEnvironment,
						Localizer.GetString("WindowsReleaseStationsWarning")
					);

					propertySheetSelectorPrintEnvironment.Invalidate();
				}

				// Then returns to step 1 with the same hand-over as the other handlers.
				if (printingEnvironmentPropertySheet == null) CreatePrintingEnvironmentPopup();
				printingEnvironmentPropertySheet.Closed += PropertySheet_Closed;
				printingEnvironmentPropertySheet.OnBeginAnimation.Invoke(printingEnvironmentPropertySheet);

				buildConfigurationPreviewPropertySheet.Closed -= buildConfigurationPreviewPropertySheet_Closed;
				buildConfigurationPreviewPropertySheet.Opened -= buildConfigurationPreviewPropertySheet_Opened;

				buildConfigurationPreviewPropertySheet = null;

				printingEnvironmentPropertySheet.Closed -= PropertySheet_Closed;
			}

			AssistantPopupControl_OnDialogResult(sender, e);
		}

		#endregion

		#endregion

		/// <summary>
		/// The element type follows DeviceRole, and the highlight follows the print options of
		/// matching printers in Overview.ElteLixPrinters. A printer matches when its DeviceMasterId
		/// equals the device's MasterId or its master's MasterId. device.Master is read only when
		/// the first test fails, so it must not be null then.
		/// </summary>
		private ElteLix.Administrator.ContextViews.OutputManagementOverview.DeviceDiagramElement DeviceDiagramElement(DeviceObject device, PrintingEnvironment printingEnvironment) {
			ElteLix.Administrator.ContextViews.OutputManagementOverview.DeviceDiagramElement deviceElement;
			deviceElement = new DeviceDiagramElement();
			if (device.DeviceRole == DeviceRole.IntegratedMultiFunctionPeripheral)
				deviceElement = new MultiFunctionPeripheralDiagramElement();
			else if (device.DeviceRole == DeviceRole.ServerEnabledPeripheral)
				deviceElement = new ServerEnabledPeripheralDiagramElement();

			List<ElteLix.Administrator.ContextViews.Queues.PrintOptionType> supportedOptions = new List<ElteLix.Administrator.ContextViews.Queues.PrintOptionType>();

			// Which printers count depends on the environment. IntegratedMultiFunctionPeripheral
			// takes any master match. Windows and ExternalLegacyPeripheral also need SlaveId equal
			// to the device's Id. ManagedPeripheral adds a Print or Both DeviceType.
			// ExternalPeripheral and unlisted environments collect nothing.
			switch (printingEnvironment) {
				case PrintingEnvironment.IntegratedMultiFunctionPeripheral:
					foreach (ElteLix.Administrator.ContextViews.Queues.Printer printer in Overview.ElteLixPrinters) {
						if (printer.DeviceMasterId == device.MasterId || printer.DeviceMasterId == device.Master.MasterId)
							supportedOptions.Add(printer.SupportedPrintOption);
					}
					break;
				case PrintingEnvironment.Windows:
				case PrintingEnvironment.ExternalLegacyPeripheral:
					foreach (ElteLix.Administrator.ContextViews.Queues.Printer printer in Overview.ElteLixPrinters) {
						if ((printer.DeviceMasterId == device.MasterId || printer.DeviceMasterId == device.Master.MasterId) && printer.SlaveId == device.Id)
							supportedOptions.Add(printer.SupportedPrintOption);
					}
					break;
				case PrintingEnvironment.ExternalPeripheral:
					break;
				case PrintingEnvironment.ManagedPeripheral:
					foreach (ElteLix.Administrator.ContextViews.Queues.Printer printer in Overview.ElteLixPrinters) {
						if ((printer.DeviceType == ManagedDeviceFunctionType.Print || printer.DeviceType == ManagedDeviceFunctionType.Both) &&
								(printer.DeviceMasterId == device.MasterId || printer.DeviceMasterId == device.Master.MasterId) &&
								printer.SlaveId == device.Id)
							supportedOptions.Add(printer.SupportedPrintOption);
					}
					break;
			}

			// Highlights one option, in the priority order Quick, Direct, Secure, OnDemand. For
			// example, options Secure and Direct highlight Direct; no options highlight
			// Undetermined.
			if (supportedOptions.Contains(PrintOptionType.Quick))
				deviceElement.Highlight(PrintOptionType.Quick);
			else if (supportedOptions.Contains(PrintOptionType.Direct))
				deviceElement.Highlight(PrintOptionType.Direct);
			else if (supportedOptions.Contains(PrintOptionType.Secure))
				deviceElement.Highlight(PrintOptionType.Secure);
			else if (supportedOptions.Contains(PrintOptionType.OnDemand))
				deviceElement.Highlight(PrintOptionType.OnDemand);
			else
				deviceElement.Highlight(PrintOptionType.Undetermined);

			// The two subclass elements are set up from the device itself. A plain element gets
			// its name and an id from the device's PrinterDevice, which must then be set.
			if (device.DeviceRole == DeviceRole.IntegratedMultiFunctionPeripheral)
				((MultiFunctionPeripheralDiagramElement)deviceElement).Setup(device, null, null);
			else if (device.DeviceRole == DeviceRole.ServerEnabledPeripheral)
				((ServerEnabledPeripheralDiagramElement)deviceElement).Setup(device, null, null);
			else {
				deviceElement.Name = device.Name;
				deviceElement.Id = device.PrinterDevice.GetUniqueId();
				deviceElement.Setup(null, null);
			}

			return deviceElement;
		}

		private void LogQueueCreation(string queueName, string driverName, ElteLix.Administrator.ContextViews.Queues.Queue existingQueue) {
			// The format takes the queue and driver names; when an existing queue is given, a
			// second message naming it is appended.
			string message = String.Format(Localizer.GetString("ConfigurationAssistantQueueCreationMessage"), queueName, driverName);

			if (existingQueue != null) {
				message += String.Format(Localizer.GetString("ConfigurationAssistantQueueCreationExistsMessage"), existingQueue.Name);
			}

			Administrator.SendStatusMessage(AdministratorSuite.PrintMigrationAssistant, message);
		}

		private void LogDeviceConfiguration(string deviceName, ElteLix.Administrator.ContextViews.PrinterDevices.PrinterDevice printerDevice, PrintingEnvironment printingEnvironment) {
			// Starts with the device name, make and model, then appends an environment-specific
			// part. Unlisted environments such as SecureReleaseHere or DirectPrinting add nothing.
			string message = String.Format(Localizer.GetString("ConfigurationAssistantAddDevice"), deviceName, printerDevice.DeviceModel.Make, printerDevice.DeviceModel.Model);
			switch (printingEnvironment) {
				case PrintingEnvironment.IntegratedMultiFunctionPeripheral:
					message += String.Format(Localizer.GetString("ConfigurationAssistantAddDeviceQuickMessage"), deviceName);
					break;
				case PrintingEnvironment.Windows:
					message += Localizer.GetString("ConfigurationAssistantAddDeviceWindowsMessage");
					break;
				case PrintingEnvironment.ExternalLegacyPeripheral:
					// The legacy case needs a connection provider with host and port; the two
					// peripheral cases need its login.
					message += String.Format(Localizer.GetString("ConfigurationAssistantAddDeviceQuickSecureMessage"), printerDevice.ConnectionProvider.HostName, printerDevice.ConnectionProvider.PortNumber);
					break;
				case PrintingEnvironment.ExternalPeripheral:
					message += String.Format(Localizer.GetString("ConfigurationAssistantAddDeviceExternalSoftMessage"), printerDevice.ConnectionProvider.Login);
					break;
				case PrintingEnvironment.ManagedPeripheral:
					message += String.Format(Localizer.GetString("ConfigurationAssistantAddDeviceManagedMessage"), printerDevice.ConnectionProvider.Login);
					break;
			}

			Administrator.SendStatusMessage(AdministratorSuite.PrintMigrationAssistant, message);
		}

		private void LogDevicePromotion(string deviceName, string queueName, PrintOptionType printOption) {
			string message = String.Format(Localizer.GetString("ConfigurationAssistantDevicePromotion"), deviceName, queueName);

			Administrator.SendStatusMessage(AdministratorSuite.PrintMigrationAssistant, message);
		}

		private void DiagramRefresh() {
			// Does nothing before OnLoad or while an overlay animation runs. Otherwise it
			// refreshes the diagram and then this control.
			if (updatesEnabled) {
				filteredPrintServerOverviewControl1.Refresh();

				this.Refresh(this);
			}
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigurationSetup));
			System.Windows.Forms.Panel panel3;
			System.Windows.Forms.Panel panel2;
			this.configurationStepsLabel = new System.Windows.Forms.Label();
			this.line1 = new ElteLix.Administrator.Controls.Line();
			this.propertySheetSelectorDevices = new PropertySheetSelector();
			this.line2 = new ElteLix.Administrator.Controls.Line();
			this.propertySheetSelectorRelease = new PropertySheetSelector();
			this.propertySheetSelectorPrintGroup = new PropertySheetSelector();
			this.line3 = new ElteLix.Administrator.Controls.Line();
			this.overviewLabel = new System.Windows.Forms.Label();
			this.filteredPrintServerOverviewControl1 = new ElteLix.Administrator.ContextViews.OutputManagementOverview.FilteredPrintServerOverviewControl();
			this.propertySheetSelectorPrintEnvironment = new PropertySheetSelector();
			this.errorProviderFixed = new ElteLix.Administrator.Controls.ErrorProviderFixed(this.components);
			this.line4 = new ElteLix.Administrator.Controls.Line();
			this.propertySheetSelectorBuildConfigurationPreview = new PropertySheetSelector();
			panel3 = new System.Windows.Forms.Panel();
			panel2 = new System.Windows.Forms.Panel();
			panel3.SuspendLayout();
			panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel3
			// 
			panel3.Controls.Add(this.configurationStepsLabel);
			panel3.Controls.Add(this.line1);
			panel3.Controls.Add(this.propertySheetSelectorPrintEnvironment);
			panel3.Controls.Add(this.propertySheetSelectorDevices);
			panel3.Controls.Add(this.line2);
			panel3.Controls.Add(this.propertySheetSelectorRelease);
			panel3.Controls.Add(this.propertySheetSelectorPrintGroup);
			panel3.Controls.Add(this.line3);
			panel3.Controls.Add(this.line4);
			panel3.Controls.Add(this.propertySheetSelectorBuildConfigurationPreview);
			panel3.Dock = System.Windows.Forms.DockStyle.Left;
			panel3.Location = new System.Drawing.Point(0, 0);
			panel3.Name = "panel3";
			panel3.Size = new System.Drawing.Size(247, 640);
			panel3.TabIndex = 14;
			// 
			// configurationStepsLabel
			// 
			this.configurationStepsLabel.AutoSize = true;
			this.configurationStepsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.configurationStepsLabel.Location = new System.Drawing.Point(11, 13);
			this.configurationStepsLabel.Name = "configurationStepsLabel";
			this.configurationStepsLabel.Size = new System.Drawing.Size(193, 20);
			this.configurationStepsLabel.TabIndex = 11;
			this.configurationStepsLabel.Text = "Configuration Steps";
			// 
			// line1
			// 
			this.line1.Dock = System.Windows.Forms.DockStyle.Top;
			this.line1.LineOrientation = ElteLix.Administrator.Controls.Line.Orientation.Horizontal;
			this.line1.Location = new System.Drawing.Point(0, 45);
			this.line1.Name = "line1";
			this.line1.Size = new System.Drawing.Size(247, 10);
			this.line1.TabIndex = 20;
			// 
			// propertySheetSelectorDevices
			// 
			this.propertySheetSelectorDevices.BackColor = System.Drawing.Color.Transparent;
			this.propertySheetSelectorDevices.Dock = System.Windows.Forms.DockStyle.Top;
			this.propertySheetSelectorDevices.HiddenLabelText = "Devices";
			this.propertySheetSelectorDevices.LabelVisible = false;
			this.propertySheetSelectorDevices.Location = new System.Drawing.Point(0, 55);
			this.propertySheetSelectorDevices.Name = "propertySheetSelectorDevices";
			this.propertySheetSelectorDevices.Size = new System.Drawing.Size(247, 85);
			this.propertySheetSelectorDevices.TabIndex = 10;
			this.propertySheetSelectorDevices.Click += new System.EventHandler(this.propertySheetSelector_Click);
			// 
			// line2
			// 
			this.line2.Dock = System.Windows.Forms.DockStyle.Top;
			this.line2.LineOrientation = ElteLix.Administrator.Controls.Line.Orientation.Horizontal;
			this.line2.Location = new System.Drawing.Point(0, 140);
			this.line2.Name = "line2";
			this.line2.Size = new System.Drawing.Size(247, 10);
			this.line2.TabIndex = 22;
			// 
			// propertySheetSelectorRelease
			// 
			this.propertySheetSelectorRelease.BackColor = System.Drawing.Color.Transparent;
			this.propertySheetSelectorRelease.Dock = System.Windows.Forms.DockStyle.Top;
			this.propertySheetSelectorRelease.HiddenLabelText = "Release";
			this.propertySheetSelectorRelease.LabelVisible = false;
			this.propertySheetSelectorRelease.Location = new System.Drawing.Point(0, 150);
			this.propertySheetSelectorRelease.Name = "propertySheetSelectorRelease";
			this.propertySheetSelectorRelease.Size = new System.Drawing.Size(247, 85);
			this.propertySheetSelectorRelease.TabIndex = 7;
			this.propertySheetSelectorRelease.Click += new System.EventHandler(this.propertySheetSelector_Click);
			// 
			// propertySheetSelectorPrintGroup
			// 
			this.propertySheetSelectorPrintGroup.BackColor = System.Drawing.Color.Transparent;
			this.propertySheetSelectorPrintGroup.Dock = System.Windows.Forms.DockStyle.Top;
			this.propertySheetSelectorPrintGroup.HiddenLabelText = "PrintGroup";
			this.propertySheetSelectorPrintGroup.LabelVisible = false;
			this.propertySheetSelectorPrintGroup.Location = new System.Drawing.Point(0, 235);
			this.propertySheetSelectorPrintGroup.Name = "propertySheetSelectorPrintGroup";
			this.propertySheetSelectorPrintGroup.Size = new System.Drawing.Size(247, 85);
			this.propertySheetSelectorPrintGroup.TabIndex = 11;
			this.propertySheetSelectorPrintGroup.Click += new System.EventHandler(this.propertySheetSelector_Click);
			// 
			// line3
			// 
			this.line3.Dock = System.Windows.Forms.DockStyle.Top;
			this.line3.LineOrientation = ElteLix.Administrator.Controls.Line.Orientation.Horizontal;
			this.line3.Location = new System.Drawing.Point(0, 320);
			this.line3.Name = "line3";
			this.line3.Size = new System.Drawing.Size(247, 10);
			this.line3.TabIndex = 23;
			// 
			// panel2
			// 
			panel2.Controls.Add(this.overviewLabel);
			panel2.Controls.Add(this.filteredPrintServerOverviewControl1);
			panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			panel2.Location = new System.Drawing.Point(247, 0);
			panel2.Name = "panel2";
			panel2.Size = new System.Drawing.Size(778, 640);
			panel2.TabIndex = 19;
			// 
			// overviewLabel
			// 
			this.overviewLabel.AutoSize = true;
			this.overviewLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.overviewLabel.ForeColor = System.Drawing.Color.Maroon;
			this.overviewLabel.Location = new System.Drawing.Point(12, 13);
			this.overviewLabel.Name = "overviewLabel";
			this.overviewLabel.Size = new System.Drawing.Size(98, 20);
			this.overviewLabel.TabIndex = 15;
			this.overviewLabel.Text = "OutputFlow";
			// 
			// filteredPrintServerOverviewControl1
			// 
			this.filteredPrintServerOverviewControl1.AutoScroll = true;
			this.filteredPrintServerOverviewControl1.AvailableSpace = ((System.Drawing.Rectangle)(resources.GetObject("filteredPrintServerOverviewControl1.AvailableSpace")));
			this.filteredPrintServerOverviewControl1.BackColor = System.Drawing.SystemColors.Control;
			this.filteredPrintServerOverviewControl1.DefaultSize = new System.Drawing.Size(30, 25);
			this.filteredPrintServerOverviewControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filteredPrintServerOverviewControl1.ForeColor = System.Drawing.Color.RoyalBlue;
			this.filteredPrintServerOverviewControl1.GridSize = new System.Drawing.Size(5, 5);
			this.filteredPrintServerOverviewControl1.Location = new System.Drawing.Point(0, 0);
			this.filteredPrintServerOverviewControl1.Name = "filteredPrintServerOverviewControl1";
			this.filteredPrintServerOverviewControl1.OverviewSize = ElteLix.Administrator.ContextViews.OutputManagementOverview.DiagramElementSize.Small;
			this.filteredPrintServerOverviewControl1.PrintServer = "";
			this.filteredPrintServerOverviewControl1.ScrollPosition = new System.Drawing.Point(0, 0);
			this.filteredPrintServerOverviewControl1.ShowGridLines = true;
			this.filteredPrintServerOverviewControl1.Size = new System.Drawing.Size(778, 640);
			this.filteredPrintServerOverviewControl1.StartingOffSet = 2;
			this.filteredPrintServerOverviewControl1.StartPoint = ((System.Drawing.Point)(resources.GetObject("filteredPrintServerOverviewControl1.StartPoint")));
			this.filteredPrintServerOverviewControl1.TabIndex = 16;
			this.filteredPrintServerOverviewControl1.UpdatesEnabled = true;
			// 
			// propertySheetSelectorPrintEnvironment
			// 
			this.propertySheetSelectorPrintEnvironment.BackColor = System.Drawing.Color.Transparent;
			this.propertySheetSelectorPrintEnvironment.Dock = System.Windows.Forms.DockStyle.Top;
			this.propertySheetSelectorPrintEnvironment.HiddenLabelText = "PrintingEnvironment";
			this.propertySheetSelectorPrintEnvironment.LabelVisible = false;
			this.propertySheetSelectorPrintEnvironment.Location = new System.Drawing.Point(0, 0);
			this.propertySheetSelectorPrintEnvironment.Name = "propertySheetSelectorPrintEnvironment";
			this.propertySheetSelectorPrintEnvironment.Size = new System.Drawing.Size(247, 45);
			this.propertySheetSelectorPrintEnvironment.TabIndex = 9;
			this.propertySheetSelectorPrintEnvironment.Click += new System.EventHandler(this.propertySheetSelector_Click);
			// 
			// errorProviderFixed
			// 
			this.errorProviderFixed.ContainerControl = this;
			// 
			// line4
			// 
			this.line4.Dock = System.Windows.Forms.DockStyle.Top;
			this.line4.LineOrientation = ElteLix.Administrator.Controls.Line.Orientation.Horizontal;
			this.line4.Location = new System.Drawing.Point(0, 415);
			this.line4.Name = "line4";
			this.line4.Size = new System.Drawing.Size(247, 10);
			this.line4.TabIndex = 24;
			// 
			// propertySheetSelectorBuildConfigurationPreview
			// 
			this.propertySheetSelectorBuildConfigurationPreview.BackColor = System.Drawing.Color.Transparent;
			this.propertySheetSelectorBuildConfigurationPreview.Dock = System.Windows.Forms.DockStyle.Top;
			this.propertySheetSelectorBuildConfigurationPreview.HiddenLabelText = "BuildConfigurationPreview";
			this.propertySheetSelectorBuildConfigurationPreview.LabelVisible = false;
			this.propertySheetSelectorBuildConfigurationPreview.Location = new System.Drawing.Point(0, 330);
			this.propertySheetSelectorBuildConfigurationPreview.Name = "propertySheetSelectorBuildConfigurationPreview";
			this.propertySheetSelectorBuildConfigurationPreview.Size = new System.Drawing.Size(247, 85);
			this.propertySheetSelectorBuildConfigurationPreview.TabIndex = 12;
			this.propertySheetSelectorBuildConfigurationPreview.Click += new System.EventHandler(this.propertySheetSelector_Click);
			// 
			// ConfigurationSetup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.BackColor = System.Drawing.Color.Transparent;
			this.CausesValidation = false;
			this.Controls.Add(panel2);
			this.Controls.Add(panel3);
			this.Name = "ConfigurationSetup";
			this.Size = new System.Drawing.Size(1025, 640);
			panel3.ResumeLayout(false);
			panel3.PerformLayout();
			panel2.ResumeLayout(false);
			panel2.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label configurationStepsLabel;
		private Line line1;
		/// <summary>
		/// Selector names are matched as strings in the click handler and in SetupAnimation, so
		/// renaming one in the designer stops its step from opening and from changing the diagram.
		/// </summary>
		private PropertySheetSelector propertySheetSelectorDevices;
		private PropertySheetSelector propertySheetSelectorRelease;
		private PropertySheetSelector propertySheetSelectorPrintGroup;
		private Line line2;
		private Line line3;
		private System.Windows.Forms.Label overviewLabel;
		private FilteredPrintServerOverviewControl filteredPrintServerOverviewControl1;
		private PropertySheetSelector propertySheetSelectorPrintEnvironment;
		private ErrorProviderFixed errorProviderFixed;
		private Line line4;
		private PropertySheetSelector propertySheetSelectorBuildConfigurationPreview;

		#region Custom Animation Components

		/// <summary>
		/// State None means idle: the click handlers act only in that state, and the finished
		/// handler always returns to it.
		/// </summary>
		private class ConfigurationSetupAnimationPanel : AnimationPanel {
			AnimationState state;

			public ConfigurationSetupAnimationPanel() {
				State = AnimationState.None;
			}

			public enum AnimationState {
				None, Opening, Closing
			}

			public AnimationState State {
				get { return state; }
				set { state = value; }
			}

			/// <summary>Where the drawn image sits on the panel.</summary>
			public Point OffsetLocation { get; set; }

			/// <summary>Shows the part of the image in the rectangle (all of it for an empty one) as the panel's background.</summary>
			public void DrawRectangleImage(Image image, Rectangle rectangle) {
				// A null image returns early and leaves the previous background in place.
				if (image == null)
					return;
				// An empty rectangle means the whole image; otherwise the rectangle is clipped to
				// the image. Example: a 778 by 640 image and a rectangle at 0,55 sized 247 by 85
				// give a 247 by 85 part.
				Rectangle part = rectangle.IsEmpty ? new Rectangle(Point.Empty, image.Size) : Rectangle.Intersect(rectangle, new Rectangle(Point.Empty, image.Size));
				// A rectangle outside the image intersects to an empty part. The one-pixel minimum
				// avoids creating a zero-sized Bitmap, which throws.
				Bitmap bitmap = new Bitmap(Math.Max(1, part.Width), Math.Max(1, part.Height));
				using (Graphics graphics = Graphics.FromImage(bitmap))
					graphics.DrawImage(image, new Rectangle(Point.Empty, bitmap.Size), part, GraphicsUnit.Pixel);
				BackgroundImage = bitmap;
			}

			/// <summary>Draws the part of the image in the rectangle at the location.</summary>
			public void DrawRectangleImage(Image image, Rectangle rectangle, Point location) {
				OffsetLocation = location;
				DrawRectangleImage(image, rectangle);
			}
		}

		/// <summary>
		/// Its Begin only passes through to the base fade animation.
		/// </summary>
		private class NoRefreshFadeControlAnimation : FadeControlAnimation {
			public NoRefreshFadeControlAnimation(Control control, Point location)
				: base(control, location) {

			}

			public override void Begin(AnimationPanel animationPanel) {
				base.Begin(animationPanel);
			}
		}

		#endregion
	}
}
