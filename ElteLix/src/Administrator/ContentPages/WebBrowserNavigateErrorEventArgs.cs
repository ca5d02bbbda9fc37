using System;

namespace ElteLix.Administrator.ContentPages
{
    public class WebBrowserNavigateErrorEventArgs : EventArgs
    {
        private string urlValue;
        private string frameValue;
        private int statusCodeValue;
        private bool cancelValue;

        public WebBrowserNavigateErrorEventArgs(string url, string frame, int statusCode, bool cancel)
        {
            urlValue = url;
            frameValue = frame;
            statusCodeValue = statusCode;
            cancelValue = cancel;
        }

        public string Url
        {
            get { return urlValue; }
            set { urlValue = value; }
        }

        public string Frame
        {
            get { return frameValue; }
            set { frameValue = value; }
        }

        public int StatusCode
        {
            get { return statusCodeValue; }
            set { statusCodeValue = value; }
        }

        public bool Cancel
        {
            get { return cancelValue; }
            set { cancelValue = value; }
        }
    }
}
