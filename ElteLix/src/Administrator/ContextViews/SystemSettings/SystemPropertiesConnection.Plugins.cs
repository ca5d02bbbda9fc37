using System;
using System.Collections.Generic;
using System.Linq;
using ElteLix.SecureRelease.Contracts;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    /// <summary>
    /// The release server's web-service plug-ins (another program; its contracts are in stubs/ConsoleStandIns): the
    /// console holds none of its interfaces, so no web service is connected and the pages that need it keep their defaults.
    /// </summary>
    public partial class SystemPropertiesConnection
    {
        private readonly List<ISecureRelease> pluginInterfaces = new List<ISecureRelease>();

        public IList<ISecureRelease> PluginInterfaces
        {
            get { return this.pluginInterfaces; }
        }

        public bool WebServiceConnected
        {
            get { return this.pluginInterfaces.Count > 0; }
        }
    }

    public partial class SystemPropertiesPageControl
    {
        /// <summary>The first connected release plug-in, called only when there is one.</summary>
        protected static PluginCall GetPlugin(IList<ISecureRelease> plugins)
        {
            return new PluginCall(plugins.FirstOrDefault());
        }

        protected class PluginCall
        {
            private readonly ISecureRelease plugin;

            public PluginCall(ISecureRelease plugin)
            {
                this.plugin = plugin;
            }

            public T Call<T>(Func<ISecureRelease, T> call)
            {
                return this.plugin == null ? default(T) : call(this.plugin);
            }

            public void Call(Action<ISecureRelease> call)
            {
                if (this.plugin != null)
                    call(this.plugin);
            }
        }
    }
}
