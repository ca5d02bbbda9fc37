using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContentPages
{
    /// <summary>
    /// A web browser that reports failed navigations (NavigateError) and the page's script errors (Error).
    /// </summary>
    public class WebBrowser2 : WebBrowser
    {
        private AxHost.ConnectionPointCookie cookie;
        private NavigateErrorSink sink;

        public event EventHandler<WebBrowserNavigateErrorEventArgs> NavigateError;

        /// <summary>Raised for a script error of the shown page.</summary>
        public event HtmlElementErrorEventHandler Error;

        protected override void CreateSink()
        {
            base.CreateSink();
            sink = new NavigateErrorSink(this);
            try {
                cookie = new AxHost.ConnectionPointCookie(ActiveXInstance, sink, typeof(DWebBrowserEvents2));
            } catch (Exception) {
                // no ActiveX browser here: navigation errors are not reported
            }
        }

        protected override void DetachSink()
        {
            if (cookie != null) {
                cookie.Disconnect();
                cookie = null;
            }
            base.DetachSink();
        }

        protected override void OnDocumentCompleted(WebBrowserDocumentCompletedEventArgs e)
        {
            if (Document != null && Document.Window != null) {
                Document.Window.Error -= OnWindowError;
                Document.Window.Error += OnWindowError;
            }
            base.OnDocumentCompleted(e);
        }

        private void OnWindowError(object sender, HtmlElementErrorEventArgs e)
        {
            HtmlElementErrorEventHandler handler = Error;
            if (handler != null)
                handler(this, e);
        }

        protected virtual void OnNavigateError(WebBrowserNavigateErrorEventArgs e)
        {
            EventHandler<WebBrowserNavigateErrorEventArgs> handler = NavigateError;
            if (handler != null)
                handler(this, e);
        }

        private sealed class NavigateErrorSink : StandardOleMarshalObject, DWebBrowserEvents2
        {
            private readonly WebBrowser2 browser;

            public NavigateErrorSink(WebBrowser2 browser)
            {
                this.browser = browser;
            }

            public void NavigateError(object pDisp, ref object url, ref object frame, ref object statusCode, ref bool cancel)
            {
                WebBrowserNavigateErrorEventArgs e = new WebBrowserNavigateErrorEventArgs(
                    Convert.ToString(url), Convert.ToString(frame), Convert.ToInt32(statusCode), cancel);
                browser.OnNavigateError(e);
                cancel = e.Cancel;
            }
        }
    }
}
