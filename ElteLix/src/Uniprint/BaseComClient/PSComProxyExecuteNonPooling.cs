/*
 * Replaces pooling with one client per use. Take always builds a new client through the inherited
 * Create. Return disposes any client that implements IDisposable and keeps nothing, and Clear does
 * nothing.
 */
namespace ElteLix.Uniprint.BaseComClient
{
    using System;

    using ElteLix.Shared.Library.Collections;
    using ElteLix.Shared.Library.Extensions;
    using ElteLix.Shared.Library.Service;

    [global::System.Runtime.InteropServices.ComVisible(true)]
    public sealed class PSComProxyExecuteNonPooling : PSComProxyExecutePool
    {
        public PSComProxyExecuteNonPooling()
            : base()
        {
        }

        public override IProxyExecute<T> Take<T>(IConnectionDetails connectionDetails) 
        {
            return this.Create<T>(connectionDetails);
        }

        public override void Return<T>(IConnectionDetails connectionDetails, IProxyExecute<T> proxyExecute) 
        {
            if (proxyExecute is IDisposable)
            {
                (proxyExecute as IDisposable).Dispose();
            }

            proxyExecute = null;
        }

        public override void Clear<T>(IConnectionDetails connectionDetails)
        {
        }
    }
}
