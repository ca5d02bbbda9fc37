/*
 * Declares contracts for merging another object's state into this one, for announcing a property
 * change before it happens, and for pausing and resuming those notifications.
 * INotifyPropertyChanging extends the framework's INotifyPropertyChanged, and its handler receives
 * a CancelPropertyNotificationEventArgs. MessageInfo groups a level, a context, a format string
 * and its arguments.
 */
using System.ComponentModel;

namespace ElteLix.Shared.Library
{
    public interface IMergeable
    {
        void Merge(object source);
    }

    public interface IMergeable<T> where T : class
    {
        void Merge(T source);
    }

    public interface INotifyPropertyChanging : INotifyPropertyChanged
    {
        event PropertyChangingEventHandler PropertyChanging;
    }

    public interface INotifyPropertySuspendEvents : INotifyPropertyChanging
    {
        void SuspendPropertyEvents();
        void ResumePropertyEvents();
        bool PropertyEventsSuspended { get; }
    }

    internal struct MessageInfo
    {
        public ElteLix.LoggingLibrary.EventEntryLevel MessageType;
        public string Context;
        public string Format;
        public object[] Args;
    }

    public delegate void PropertyChangingEventHandler(object sender, CancelPropertyNotificationEventArgs e);
}
