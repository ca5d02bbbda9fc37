/*
 * Lets the user pick one of two print environments with radio buttons and shows a diagram preview
 * of the choice. Either button's CheckedChanged runs renderPreview, which stores the choice in
 * Resources under PrintingEnvironment and rebuilds the preview through the static CreateOverview.
 * CreateOverview and the element builders are public and static, so any PrintServerOverviewControl
 * can get the same diagram: a print server followed by a queue and, for SecureReleaseHere when
 * configuration is required, a release station.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using ElteLix.Administrator.ConfigurationAssistant;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;
using ElteLix.Administrator.Controls;
using static ElteLix.Administrator.Resources;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
	public partial class PrintEnvironmentControl : AssistantPopupControl
	{
		private IContainer components;
		private RadioButton trackPrinting;
		private Label trackPrintingDescription;
		private Label secureReleaseHereDescription;
		private RadioButton secureReleaseHere;
		private Panel panel2;
		private PrintServerOverviewControl printEnvironmentOverview;
		private Line line2;
		private Line line1;
		private Label descriptionLabel;
		private Label previewLabel;
		private Label optionsLabel;

		public PrintEnvironmentControl()
		{
			this.InitializeComponent();
			// Builds a bold copy of each radio button's current font.
			this.trackPrinting.Font = new Font( this.trackPrinting.Font, FontStyle.Bold );
			this.secureReleaseHere.Font = new Font( this.secureReleaseHere.Font, FontStyle.Bold );
			this.descriptionLabel.Text = Strings.PrintEnvironment_SelectDescription;
			this.optionsLabel.Text = Strings.PrintEnvironment_Options;
			this.trackPrinting.Text = Strings.PrintEnvironment_TrackPrinting;
			this.trackPrintingDescription.Text = Strings.PrintEnvironment_TrackPrintingDescription;
			this.secureReleaseHere.Text = Strings.PrintEnvironment_SecureReleaseHere;
			this.secureReleaseHereDescription.Text = Strings.PrintEnvironment_SecureReleaseHereDescription;
			this.previewLabel.Text = Strings.PrintEnvironment_Preview;
			this.secureReleaseHere.CheckedChanged += new EventHandler( this.renderPreview );
			// A switch can raise both events; renderPreview looks only at which button is checked,
			// so repeated calls build the same preview.
			this.trackPrinting.CheckedChanged += new EventHandler( this.renderPreview );
			this.printEnvironmentOverview.DiagramElementSize = DiagramElementSize.Large;
			// The preview starts empty until a radio button changes.
			this.printEnvironmentOverview.BusinessHandler.Data = null;
		}

		public override bool IsAcceptable
		{
			get
			{
				// Depends only on the data object's DeviceType, not on which environment is chosen
				// here.
				return this.ConfigurationAssistantDataObject.DeviceType != null;
			}
		}

		#region - Methods -
		public static DiagramElementObject ServerElementObject()
		{
			return PrintEnvironmentControl.DiagramElementObject( Strings.PrintServer, Images._26_26_Print_Server_4096 );
		}

		public static DiagramElementObject QueueElementObject( PrintingEnvironment printingEnvironment )
		{
			// TrackPrinting gets the literal "Printer Queue" label; any other environment gets
			// Strings.ReleaseQueue.
			return PrintEnvironmentControl.DiagramElementObject( printingEnvironment == ConfigurationAssistant.PrintingEnvironment.TrackPrinting ? "Printer Queue" : Strings.ReleaseQueue, Images._26_26_Printer_4096 );
		}

		public static DiagramElementObject ControlledDevice()
		{
			return DiagramElementObject( Strings.DeviceControlled, Images._26_26_Printer_Copier_Easy_use_4096 );
		}

		public static DiagramElementObject UncontrolledDevice()
		{
			return DiagramElementObject( Strings.UncontrolledDevice, Images._26_26_Printer_Standard_use_4096 );
		}

		public static DiagramElementObject ReleaseStationElementObject()
		{
			return DiagramElementObject( Strings.ReleaseStation, Images._26_26_Webauth_4096 );
		}

		/// <summary>
		/// Data holds the name at index 0 and the image at index 1; CreateOverview reads index 0 as
		/// the element's name.
		/// </summary>
		public static DiagramElementObject DiagramElementObject( string name, Image image )
		{
			return new DiagramElementObject()
			{
				Data = new object[] { name, image }
			};
		}

		private void renderPreview( object sender, EventArgs e )
		{
			// The two checks are independent; with neither button checked nothing is stored or
			// drawn.
			if( this.secureReleaseHere.Checked )
				this.SecureReleaseHereOverview();
			if( this.trackPrinting.Checked )
				this.TrackPrintingOverview();
		}

		private void TrackPrintingOverview()
		{
			this.PrintingEnvironmentType = PrintingEnvironment.TrackPrinting;
			CreateOverview( this.printEnvironmentOverview, PrintingEnvironment.TrackPrinting, this.ConfigurationAssistantDataObject.IsConfigurationRequired );
		}

		private void SecureReleaseHereOverview()
		{
			this.PrintingEnvironmentType = PrintingEnvironment.SecureReleaseHere;
			CreateOverview( this.printEnvironmentOverview, PrintingEnvironment.SecureReleaseHere, this.ConfigurationAssistantDataObject.IsConfigurationRequired );
		}

		public static void CreateOverview( PrintServerOverviewControl overviewControl, PrintingEnvironment printingEnvironment, bool configurationRequired )
		{
			var printServerOverviewBusinessHandler = overviewControl.BusinessHandler;
			// Data and the descriptor list are both reset before refilling, so nothing from an
			// earlier preview remains.
			printServerOverviewBusinessHandler.Data = null;
			printServerOverviewBusinessHandler.Data = new[] { ServerElementObject() };
			printServerOverviewBusinessHandler.FollowingElementDescriptors.Clear();
			// SecureReleaseHere with configuration required gives server, queue and release
			// station; without it, server and queue; any other value leaves just the server.
			switch( printingEnvironment )
			{
				case PrintingEnvironment.TrackPrinting:
					printServerOverviewBusinessHandler.FollowingElementDescriptors.Add( new FollowingElementDescriptor( QueueElementObject( printingEnvironment ), true, DiagramElementPosition.Top, DiagramElementPosition.Right, Strings.ReleaseQueueAssigned ) );
					break;

				case PrintingEnvironment.SecureReleaseHere:
					printServerOverviewBusinessHandler.FollowingElementDescriptors.Add( new FollowingElementDescriptor( QueueElementObject( printingEnvironment ), true, DiagramElementPosition.Top, DiagramElementPosition.Right, Strings.ReleaseQueueAssigned ) );
					if( configurationRequired )
						printServerOverviewBusinessHandler.FollowingElementDescriptors.Add( new FollowingElementDescriptor( ReleaseStationElementObject(), true, DiagramElementPosition.Top, DiagramElementPosition.Right, Strings.ReleaseStationAssigned ) );
					break;
			}

			printServerOverviewBusinessHandler.FollowingElementDescriptors.ForEach( ( element ) =>
			{
				// Marks disabled any following element whose name equals the UncontrolledDevice
				// string.
				if( element.DiagramElementObject.Data[ 0 ].ToString() == Strings.UncontrolledDevice )
					element.Disabled = true;
			} );
		}


		public PrintingEnvironment PrintingEnvironmentType
		{
			// The getter unboxes whatever Resources holds under PrintingEnvironment, so a
			// PrintingEnvironment value must already be stored there.
			get { return ( PrintingEnvironment )this.Resources[ "PrintingEnvironment" ]; }
			set { this.Resources[ "PrintingEnvironment" ] = value; }
		}

		#endregion

		#region - Event Handlers -

		#endregion
	}
}
