using System.Windows.Forms;
using ElteLix.Administrator.ConfigurationAssistant;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;
using ElteLix.Administrator.Controls;

namespace ElteLix.Administrator.PrintMigrationAssistant
{
	partial class PrintEnvironmentControl
	{
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.descriptionLabel = new Label();
			this.optionsLabel = new Label();
			this.line1 = new Line();
			this.trackPrinting = new RadioButton();
			this.trackPrintingDescription = new Label();
			this.secureReleaseHere = new RadioButton();
			this.secureReleaseHereDescription = new Label();
			this.line2 = new Line();
			this.previewLabel = new Label();
			this.panel2 = new Panel();
			this.printEnvironmentOverview = new PrintServerOverviewControl();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			this.Resources[ "PrintingEnvironment" ] = PrintingEnvironment.NotDefined;
			// 
			// the options, top down
			// 
			Control[] options = { this.descriptionLabel, this.optionsLabel, this.line1, this.trackPrinting, this.trackPrintingDescription,
				this.secureReleaseHere, this.secureReleaseHereDescription, this.line2, this.previewLabel };
			int[] heights = { 40, 20, 2, 22, 34, 22, 34, 2, 20 };
			for( int i = options.Length - 1; i >= 0; i-- )
			{
				options[ i ].Dock = DockStyle.Top;
				options[ i ].Height = heights[ i ];
				this.Controls.Add( options[ i ] );
			}
			// 
			// panel2: the preview
			// 
			this.panel2.Dock = DockStyle.Fill;
			this.panel2.Name = "panel2";
			this.panel2.Controls.Add( this.printEnvironmentOverview );
			this.printEnvironmentOverview.Dock = DockStyle.Fill;
			this.printEnvironmentOverview.Name = "printEnvironmentOverview";
			this.Controls.Add( this.panel2 );
			this.panel2.BringToFront();
			this.okButton.BringToFront(); // the preview fills the page below the options; OK and Cancel stand on it
			this.cancelButton.BringToFront();
			// 
			// PrintEnvironmentControl
			// 
			this.Name = "PrintEnvironmentControl";
			this.Size = new System.Drawing.Size( 600, 400 );
			this.panel2.ResumeLayout( false );
			this.ResumeLayout( false );
		}
	}
}
