/*
 * Declares contracts for running calls against a service proxy of type T. IServiceExecute runs an
 * action either with explicit connection details or without them. IProxyExecute<T> wraps a single
 * proxy. IProxyExecutePool keys these wrappers by connection details: callers Take one, use it and
 * Return it, and Clear discards the ones held for a connection.
 */
using System;

namespace ElteLix.Shared.Library.Service
{
    public interface IConnectionDetails
    {
        string Name { get; }
        string Location { get; }
    }

    public interface IProxyExecute
    {
        /// <summary>
        /// This non-generic form takes the proxy with each call, whereas IProxyExecute&lt;T&gt; is
        /// bound to a single proxy.
        /// </summary>
        TResult Execute<T, TResult>(T proxy, Func<T, TResult> action) where T : class;
        void Execute<T>(T proxy, Action<T> action) where T : class;
    }

    public interface IProxyExecutePool
    {
        IProxyExecute<T> Take<T>(IConnectionDetails connectionDetails) where T : class;
        void Return<T>(IConnectionDetails connectionDetails, IProxyExecute<T> proxyExecute) where T : class;
        IProxyExecute<T> Create<T>(IConnectionDetails connectionDetails) where T : class;
        void Clear<T>(IConnectionDetails connectionDetails) where T : class;
    }

    public interface IProxyExecute<T> where T : class
    {
        TResult Execute<TResult>(Func<T, TResult> action);
        void Execute(Action<T> action);
    }

    public interface IServiceExecute
    {
        void Execute<T>(IConnectionDetails connectionDetails, Action<T> action) where T : class;
        void Execute<T>(Action<T> action) where T : class;
        TResult Execute<T, TResult>(IConnectionDetails connectionDetails, Func<T, TResult> action) where T : class;
        TResult Execute<T, TResult>(Func<T, TResult> action) where T : class;
    }
}
