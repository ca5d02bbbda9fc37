/*
 * Delegates for the completion of server session setup, going online and ping, each carrying
 * AsyncCompletedEventArgs or a subclass of it.
 */
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.Servers
{
    public delegate void InitializeSessionCompletedEventHandler(object sender, InitializeSessionCompletedEventArgs e);

    public delegate void OnlineCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

    public delegate void PingCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

    public class InitializeSessionCompletedEventArgs : AsyncCompletedEventArgs
    {
        /// <summary>
        /// Passes error, cancelled and userState straight to AsyncCompletedEventArgs and adds
        /// nothing of its own.
        /// </summary>
        public InitializeSessionCompletedEventArgs(System.Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
        }
    }
}
