using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using ElteLix.Administrator;
using ElteLix.Administrator.ContextViews;

namespace ElteLix.Administrator.ContentPages
{
	/// <summary>
	/// HtmlContentControl
	/// </summary>
	public class HtmlContentControl : ContextViewControl
	{
		private bool scriptInError = false;
		private bool refreshOnScriptError;
		private string currentUrl;

		#region control initialisation
		/// <summary>
		/// Constructor
		/// </summary>
		public HtmlContentControl() : base(null)
		{
			this.refreshOnScriptError = AdministratorSettings.Default.BrowserRefreshOnScriptError;
			this.currentUrl = string.Empty;

			// Required by Designer
			InitializeComponent();

			this.Dock = DockStyle.Fill;
		}


		/// <summary>
		/// Initialize the control
		/// </summary>
		/// <param name="formView"></param>
		public override void Initialize(FormView formView)
		{
		}
		#endregion

		#region control event handlers

		private void webBrowser_NavigateError(object sender, WebBrowserNavigateErrorEventArgs e)
		{
			if (e.StatusCode.Equals(200))
			{
				e.Cancel = true; 
			}
		}

		/// <summary>
		/// Document has loaded
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
		{
 			if (scriptInError)
			{
				DisplayErrorMessage();
			}
		}

		/// <summary>
		/// Script error
		/// </summary>
		private void webBrowser_Error(object sender, HtmlElementErrorEventArgs e)
		{
			scriptInError = true;
			e.Handled = true;
		}

		/// <summary>
		/// A hack to work around lack of automatic cross thread marshalling exceptions
		/// </summary>
		private delegate void UpdateHtmlViewTextCallback(string text);

		internal void UpdateHtmlViewText(string text)
		{
			if (this.InvokeRequired == true)
			{
				UpdateHtmlViewTextCallback callback = new UpdateHtmlViewTextCallback(UpdateHtmlViewText);
				this.Invoke(callback, new object[] { text });
			}
			else
			{
				this.webBrowser.DocumentText = text;
			}
		}
		#endregion

		#region Methods
		protected override void OnLoad(System.EventArgs e)
		{
			base.OnLoad(e);
		}

		private void webBrowser_Navigating(object sender, System.Windows.Forms.WebBrowserNavigatingEventArgs e)
		{
		}

		#endregion

		#region Properties
		public string Url
		{
			get
			{
				return this.webBrowser.Url.LocalPath;
			}
			set
			{
				this.webBrowser.Navigate(value);
			}
		}

		#endregion

		#region Disposal
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
		
		#endregion

		#region Designer generated code
		private System.ComponentModel.IContainer components;
		private WebBrowser2 webBrowser;
		/// <summary>
		/// InitialiseComponent
		/// </summary>
		private void InitializeComponent()
		{
            this.webBrowser = new WebBrowser2();
            this.SuspendLayout();
            // 
            // webBrowser
            // 
            this.webBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser.Location = new System.Drawing.Point(0, 0);
            this.webBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser.Name = "webBrowser";
            this.webBrowser.Size = new System.Drawing.Size(1018, 602);
            this.webBrowser.TabIndex = 0;
            this.webBrowser.Navigating += new System.Windows.Forms.WebBrowserNavigatingEventHandler(this.webBrowser_Navigating);
            this.webBrowser.Error += new HtmlElementErrorEventHandler(this.webBrowser_Error);
            this.webBrowser.NavigateError += webBrowser_NavigateError;
            this.webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webBrowser_DocumentCompleted);
            this.webBrowser.ScriptErrorsSuppressed = true;
            // 
            // HtmlContentControl
            // 
            this.Controls.Add(this.webBrowser);
            this.Name = "HtmlContentControl";
            this.Size = new System.Drawing.Size(1018, 602);
            this.ResumeLayout(false);

        }
		#endregion

		/// <summary>
		/// Show error message to user
		/// </summary>
		private void DisplayErrorMessage()
		{
			webBrowser.DocumentText = ElteLix.Administrator.Language.ScriptErrorMessage;
		}

		public void OnRefresh(object item, ActionEventArgs args)
		{
		}

	}
}
