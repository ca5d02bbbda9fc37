/*
 * Runs a caller's action against a proxy borrowed from ProxyExecutePool and hands the proxy back
 * afterwards. Each overload takes a proxy keyed by the connection details, invokes the action
 * through it, and returns it to the pool; the overloads without connection details first resolve
 * one through DefaultConnection<T>().
 */
using System;

namespace ElteLix.Shared.Library.Service
{
    public abstract class ServiceExecute : IServiceExecute
    {
        public abstract IProxyExecutePool ProxyExecutePool { get; set; }

        public abstract IConnectionDetails DefaultConnection<T>();

        public virtual void Execute<T>(IConnectionDetails connectionDetails, Action<T> action) where T : class
        {
            var proxyExecute = ProxyExecutePool.Take<T>(connectionDetails);
            try
            {
                proxyExecute.Execute(action);
            }
            finally
            {
                // Returning in finally puts the proxy back in the pool even when the action
                // throws, so a failing call does not keep it out of the pool.
                ProxyExecutePool.Return(connectionDetails, proxyExecute);
            }
        }

        public virtual void Execute<T>(Action<T> action) where T : class
        {
            Execute(DefaultConnection<T>(), action);
        }

        public virtual TResult Execute<T, TResult>(IConnectionDetails connectionDetails, Func<T, TResult> action) where T : class
        {
            var proxyExecute = ProxyExecutePool.Take<T>(connectionDetails);
            try
            {
                return proxyExecute.Execute(action);
            }
            finally
            {
                ProxyExecutePool.Return(connectionDetails, proxyExecute);
            }
        }

        public virtual TResult Execute<T, TResult>(Func<T, TResult> action) where T : class
        {
            return Execute(DefaultConnection<T>(), action);
        }
    }
}
