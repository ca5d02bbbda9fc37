using Microsoft.ManagementConsole;

using ElteLix.Administrator.ContextViews;

namespace ElteLix.Administrator.ContentPages
{
	/// <summary>
	/// FormView that contains and Html viewer control
	/// </summary>
	internal class HtmlContentFormView : ContextFormView
	{
		protected HtmlContentControl contentControl;

		/// <summary>
		/// Constructor
		/// </summary>
		public HtmlContentFormView()
		{
		}


		/// <summary>
		/// Intialises the form
		/// </summary>
		protected override void OnInitialize(AsyncStatus status)
		{
		}

		public override void Refresh(object item, ActionEventArgs args)
		{
		}
	}
}
