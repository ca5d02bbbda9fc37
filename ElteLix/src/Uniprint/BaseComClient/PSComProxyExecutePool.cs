/*
 * Keeps reusable clients for each client type and connection location. GetPool finds or creates an
 * IPool<object> under a key built from the type and location. Take prefers a pooled client and
 * falls back to Create. Return hands a client back and disposes it when the pool reports it was
 * not kept. Create builds clients by reflection from their IConnectionDetails constructor.
 */
namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using ElteLix.Shared.Library.Collections;
    using ElteLix.Shared.Library.Extensions;
    using ElteLix.Shared.Library.Service;

    [global::System.Runtime.InteropServices.ComVisible(true)]
    public class PSComProxyExecutePool : IProxyExecutePool
    {
        private Dictionary<string, IPool<object>> proxyExecutePool;

        public PSComProxyExecutePool()
        {
            this.proxyExecutePool = new Dictionary<string, IPool<object>>();
        }

        private IPool<object> GetPool<T>(IConnectionDetails connectionDetails)
        {
            IPool<object> pool = default(IPool<object>);
            // For PSComPClient the key is "ElteLix.Uniprint.BaseComClient.PSComPClient@" followed
            // by the connection's Location, so the same type at two locations gets two pools.
            string key = typeof(T).FullName + "@" + connectionDetails.Location;

            if (!this.proxyExecutePool.TryGetValue(key, out pool))
            {
                pool = new Pool<object>();
                this.proxyExecutePool.Add(key, pool);
            }

            return pool;
        }

        public virtual IProxyExecute<T> Take<T>(IConnectionDetails connectionDetails) where T : class
        {
            var pool = this.GetPool<T>(connectionDetails);

            var result = pool.Take();

            // A null from pool.Take means no client was available, so a new one is built.
            if (result == null)
            {
                return this.Create<T>(connectionDetails);
            }
            else
            {
                return result as IProxyExecute<T>;
            }
        }

        public virtual void Return<T>(IConnectionDetails connectionDetails, IProxyExecute<T> proxyExecute) where T : class
        {
            var pool = this.GetPool<T>(connectionDetails);
            // When pool.Return reports false, the client is disposed here if it implements
            // IDisposable.
            if (!pool.Return(proxyExecute))
            {
                if (proxyExecute is IDisposable)
                {
                    (proxyExecute as IDisposable).Dispose();
                }
            }
        }

        public virtual IProxyExecute<T> Create<T>(IConnectionDetails connectionDetails) where T : class
        {
            Type serviceType = typeof(T);
            object[] parameters = new object[]
                {
                    connectionDetails
                };

            // The target type must have a public constructor taking a single IConnectionDetails
            // argument, as PSComPClient and PSComSUClient do; otherwise Activator.CreateInstance
            // throws MissingMethodException.
            object proxyExecute = Activator.CreateInstance(serviceType, parameters);

            return (IProxyExecute<T>)proxyExecute;
        }

        public virtual void Clear<T>(IConnectionDetails connectionDetails) where T : class
        {
            IPool<object> pool = this.GetPool<T>(connectionDetails);
            pool.Clear();
        }
    }
}
