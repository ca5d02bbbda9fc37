using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews.Servers
{
    public delegate void InitializeSessionCompletedEventHandler(object sender, InitializeSessionCompletedEventArgs e);

    public delegate void OnlineCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

    public delegate void PingCompletedEventHandler(object sender, AsyncCompletedEventArgs e);
}
