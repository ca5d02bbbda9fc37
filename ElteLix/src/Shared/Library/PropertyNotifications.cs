/*
 * Provides a base for objects that raise a cancellable changing event before a value changes and a
 * changed event after it, both muted while a nesting suspend counter is above zero. Property
 * setters go through SetProperty, which skips equal values, consults the changing handlers through
 * OnPropertyChanging and, depending on that result, stores the value and raises the changed
 * notification. Suspension nests: each SuspendPropertyEvents needs one matching
 * ResumePropertyEvents, and events raised in between are dropped, not queued. Child objects can be
 * wired in with AddPropertyEventHandlers so their events are raised again with this object as
 * sender, and RemovePropertyEventHandlers undoes that. The handler fields and the counter are not
 * serialized, so a deserialized instance starts with no subscribers and unsuspended.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ElteLix.Shared.Library
{
    /// <summary>
    /// Represents a base class that handles all of the basic notifications for
    /// property eventing.
    /// </summary>
    [Serializable]
    public class PropertyNotifications : INotifyPropertySuspendEvents, INotifyPropertyChanging, INotifyPropertyChanged
    {

        /// <summary>
        /// Constructor.
        /// </summary>
        public PropertyNotifications()
        {
        }


        #region INotifyPropertySuspendEvents Members

        /// <summary>
        /// Suspension depth: 0 means events flow, each suspend adds one and each resume removes
        /// one, so two suspends need two resumes before events fire again.
        /// </summary>
        [NonSerialized]
        private long propertySuspendedCount = 0;

        /// <summary>
        /// See <see cref="INotifyPropertySuspendEvents.SuspendPropertyEvents"/>.
        /// </summary>
        public void SuspendPropertyEvents()
        {
            // Suspending adds up, so an outer batch update and an inner helper that both suspend
            // keep events off until both have resumed.
            propertySuspendedCount++;
        }

        /// <summary>
        /// See <see cref="INotifyPropertySuspendEvents.ResumePropertyEvents"/>.
        /// </summary>
        public void ResumePropertyEvents()
        {
            propertySuspendedCount--;

            // A resume without an earlier suspend takes the count below zero and is reported as an
            // InvalidOperationException, so every resume must follow a suspend.
            if (propertySuspendedCount < 0)
            {
                throw new InvalidOperationException("The process suspending/resuming properties has messed up!!");
            }
        }

        /// <summary>
        /// See <see cref="INotifyPropertySuspendEvents.PropertyEventsSuspended"/>.
        /// </summary>
        [Browsable(false)]
        public bool PropertyEventsSuspended
        {
            // True at any positive depth; every raise path below checks this before it invokes
            // handlers.
            get { return propertySuspendedCount > 0; }
        }

        #endregion

        #region INotifyPropertyChanging Members



        /// <summary>
        /// Backing delegate for PropertyChanging, kept as an explicit field so the On methods can
        /// test and invoke it directly and so it can be marked NonSerialized, which keeps
        /// subscribers out of the serialized graph.
        /// </summary>
        [NonSerialized]
        private PropertyChangingEventHandler propertyChanging;

        /// <summary>
        /// See <see cref="INotifyPropertyChanging.PropertyChanging"/>.
        /// </summary>
        /// <remarks>
        /// See <see cref="PropertyNotifications.OnPropertyChanging(string,object,object)"/>.
        /// </remarks>
        public event PropertyChangingEventHandler PropertyChanging
        {
            // Delegate combining: handlers run in subscription order, and adding the same handler
            // twice makes it run twice.
            add { propertyChanging += value; }
            remove { propertyChanging -= value; }
        }

        #endregion

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Backing delegate for PropertyChanged, kept as a field for the same reasons as the
        /// changing delegate.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler propertyChanged;


        /// <summary>
        /// See <see cref="INotifyPropertyChanged.PropertyChanged"/>.
        /// </summary>
        /// <remarks>
        /// See <see cref="PropertyNotifications.OnPropertyChanged(string,object,object)"/>.
        /// </remarks>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        #endregion

        #region OnPropertyChanged

        /// <summary>
        /// Override this method to perform additional logic after a property
        /// has been set or changed on this object.  This method will be
        /// triggered after the associated <see cref="PropertyChanging"/> event
        /// and the property value has been changed.  This method may or may not
        /// be called depending on the <see cref="PropertyEventsSuspended"/> property's value.
        /// </summary>
        /// <param name="propertyName">A <see cref="string"/> value containing the name of the property being changed.</param>
        /// <param name="oldValue">An <see cref="Object"/> value that contains the previous value of the property before it was changed.  This value will be null if it was not possible to find the current value.</param>
        /// <param name="newValue">An <see cref="Object"/> value that contains the new value of the property after it has been changed.</param>
        public virtual void OnPropertyChanged(string propertyName, object oldValue, object newValue)
        {
            // oldValue and newValue are dropped here; only the name reaches subscribers, so a
            // handler that needs the values must read them from the sender.
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Override this method to perform additional logic after a property
        /// has been set or changed on this object.  This method will be
        /// triggered after the associated <see cref="PropertyChanging"/> event
        /// and the property value has been changed.  This method may or may not
        /// be called depending on the <see cref="PropertyEventsSuspended"/> property's value.
        /// </summary>
        /// <param name="propertyName">A <see cref="string"/> value containing the name of the property being changed.</param>
        public virtual void OnPropertyChanged(string propertyName)
        {
            // Shares the PropertyChangedEventArgs path with the three-argument overload, so
            // overriding the args overload intercepts both.
            this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Override this method to perform additional logic after a property
        /// has been set or changed on this object.  This method will be
        /// triggered after the associated <see cref="PropertyChanging"/> event
        /// and the property value has been changed.  This method may or may not
        /// be called depending on the <see cref="PropertyEventsSuspended"/> property's value.
        /// It is recommended that accessing the values of the event args ties to
        /// an internal list of event args and not the event args itself.
        /// </summary>
        /// <param name="e">A <see cref="PropertyChangedEventArgs"/>.</param>
        public virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // We don't overload the following FXCop rule because the actually event
            // handling will be in the OnPropertyChanged(object, PropertyEventArgs) method.

            if ((propertyChanged != null && !PropertyEventsSuspended))
            {
                // The sender overload repeats the same guard, so calls that reach it directly,
                // such as forwarded child events, are filtered as well.
                this.OnPropertyChanged(this, e);
            }
        }

        /// <summary>
        /// Override this method to perform additional logic after a property
        /// has been set or changed on this object.  This method will be
        /// triggered after the associated <see cref="PropertyChanging"/> event
        /// and the property value has been changed.  This method may or may not
        /// be called depending on the <see cref="PropertyEventsSuspended"/> property's value.
        /// It is recommended that accessing the values of the event args ties to
        /// an internal list of event args and not the event args itself.
        /// </summary>
        /// <param name="sender">An <see cref="Object"/> representing the sending object.</param>
        /// <param name="e">An <see cref="PropertyChangedEventArgs"/>.</param>
        public virtual void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ((propertyChanged != null && !PropertyEventsSuspended))
            {
                // Handlers run synchronously on the calling thread; an exception from one skips
                // the rest and propagates back to the caller that raised the change.
                propertyChanged(sender, e);
            }
        }

        #endregion

        #region OnPropertyChanging

        /// <summary>
        /// Override this method to perform additional logic when a property
        /// is setting or changing on this object.  This method will be
        /// triggered before the associated <see cref="PropertyChanging"/> event
        /// and before the property value is changed.  This method may or may not
        /// be called depending on the <see cref="PropertyEventsSuspended"/> property's value.
        /// </summary>
        /// <param name="propertyName">A <see cref="string"/> value containing the name of the property being changed.</param>
        /// <param name="oldValue">An <see cref="Object"/> value that contains the previous value of the property before it was changed.</param>
        /// <param name="newValue">An <see cref="Object"/> value that contains the new value of the property after it has been changed.</param>
        /// <returns>A bool value indicating the nature of the response for the pending process.  If returns true, process is canceled, false the process proceeds as expected.</returns>
        public bool OnPropertyChanging(string propertyName, object oldValue, object newValue)
        {
            // Wraps the name and both values in one cancellable args object, so every handler sees
            // the same Cancel flag and can set it.
            return OnPropertyChanging(new CancelPropertyNotificationEventArgs(propertyName, oldValue, newValue));
        }

        /// <summary>
        /// Override this method to perform additional logic when a property
        /// is setting or changing on this object.  This method will be
        /// triggered before the associated <see cref="PropertyChanging"/> event
        /// and before the property value is changed.  This method may or may not
        /// be called depending on the <see cref="PropertyEventsSuspended"/> property's value.
        /// </summary>
        /// <param name="e">A <see cref="CancelPropertyNotificationEventArgs"/>.</param>
        /// <returns>A bool value indicating the nature of the response for the pending process.  If returns true, process is canceled, false the process proceeds as expected.</returns>
        public bool OnPropertyChanging(CancelPropertyNotificationEventArgs e)
        {
            // We don't overload the following FXCop rule because the actually event
            // handling will be in the OnPropertyChanging(object, PropertyChangingEventArgs) method.

            if ((propertyChanging != null && !PropertyEventsSuspended))
            {
                return OnPropertyChanging(this, e);
            }

            // With no subscribers, or while suspended, the result is false, meaning nothing asked
            // to cancel.
            return false;
        }

        /// <summary>
        /// Override this method to perform additional logic when a property
        /// is setting or changing on this object.  This method will be
        /// triggered before the associated <see cref="PropertyChanging"/> event
        /// and before the property value is changed.  This method may or may not
        /// be called depending on the <see cref="PropertyEventsSuspended"/> property's value.
        /// </summary>
        /// <param name="sender">An <see cref="Object"/> representing the sending object.</param>
        /// <param name="e">A <see cref="CancelPropertyNotificationEventArgs"/>.</param>
        /// <returns>A bool value indicating the nature of the response for the pending process.  If returns true, process is canceled, false the process proceeds as expected.</returns>
        virtual public bool OnPropertyChanging(object sender, CancelPropertyNotificationEventArgs e)
        {
            if ((propertyChanging != null && !PropertyEventsSuspended))
            {
                // All handlers share e, so a later handler can overwrite a Cancel set by an
                // earlier one and the last writer decides.
                propertyChanging(sender, e);

                // Cancel is read only after every handler has run.
                return e.Cancel;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// This method adds event handlers to the specified object.
        /// <para/>
        /// If you override this method, you need to call the base method to suscribe
        /// to events emitted by the "objToMonitor".  You also need to remove the event
        /// handlers, in the overridden methods, for all old objects being monitored when
        /// the new value is being applied.  Otherwise the old objects will hold a reference to this 
        /// object and not get garbage collected.  This method is called everytime a new reference is
        /// being set (see <see cref="SetProperty{T}(string,ref T,T)"/>).
        /// </summary>
        /// <param name="obj">A mixed type representing an object to monitor.</param>
        protected void AddPropertyEventHandlers(object obj)
        {
            // Only objects implementing INotifyPropertySuspendEvents are wired; anything else,
            // null included, is ignored without error.
            INotifyPropertySuspendEvents siv = obj as INotifyPropertySuspendEvents;

            if (siv != null)
            {
                // Subscribe to the events for the instance of the property.
                siv.PropertyChanging += property_PropertyChanging;
                // Adding twice doubles the forwarding, so each add needs one matching remove;
                // until it is removed, the child's delegate list also holds a reference to this
                // object.
                siv.PropertyChanged += property_PropertyChanged;
            }
        }

        /// <summary>
        /// This method removes event handlers tp the specified object.
        /// <para/>
        /// If you override this method, you need to call the base method to suscribe
        /// to events emitted by the "objToMonitor".  You also need to remove the event
        /// handlers, in the overridden methods, for all old objects being monitored when
        /// the new value is being applied.  Otherwise the old objects will hold a reference to this 
        /// object and not get garbage collected.  This method is called everytime a new reference is
        /// being set (see <see cref="SetProperty{T}(string,ref T,T)"/>).
        /// </summary>
        /// <param name="obj">A mixed type representing an object to monitor.</param>
        protected void RemovePropertyEventHandlers(object obj)
        {
            // Null and non-matching objects are ignored, the same as in AddPropertyEventHandlers.
            INotifyPropertySuspendEvents siv = obj as INotifyPropertySuspendEvents;

            if (siv != null)
            {
                // Need to remove existing event handlers
                siv.PropertyChanging -= property_PropertyChanging;
                // When the child is a PropertyNotifications, removing a handler that was never
                // added leaves its delegate list unchanged.
                siv.PropertyChanged -= property_PropertyChanged;
            }
        }

        /// <summary>
        /// This is a generic method to be used in every property, instead of having to
        /// write each non generic type property implementation.
        /// </summary>
        /// <typeparam name="T">A type argument for the generic type parameter. This allows the same definition for each type.</typeparam>
        /// <param name="propertyName">A <see cref="string"/> value containing the name of the property being set.</param>
        /// <param name="propertyField">A T reference of the value to set.</param>
        /// <param name="value">A T value detailing the new value to set.</param>
        protected virtual void SetProperty<T>(string propertyName, ref T propertyField, T value)
        {
            // EqualityComparer<T>.Default uses a type's own Equals and compares strings by value,
            // so setting a field that holds "a" to "a" raises nothing.
            this.SetProperty<T>(propertyName, ref propertyField, value, EqualityComparer<T>.Default);
        }

        /// <summary>
        /// This is a generic method to be used in every property, instead of having to
        /// write each non generic type property implementation.
        /// </summary>
        /// <typeparam name="T">A type argument for the generic type parameter. This allows the same definition for each type.</typeparam>
        /// <param name="propertyName">A <see cref="string"/> value containing the name of the property being set.</param>
        /// <param name="propertyField">A T reference of the value to set.</param>
        /// <param name="value">A T value detailing the new value to set.</param>
        /// <param name="equalityComparer">An IEqualityComparer used for comparing T.</param>
        protected virtual void SetProperty<T>(string propertyName, ref T propertyField, T value, IEqualityComparer<T> equalityComparer)
        {
            // The equality test short-circuits, so an unchanged value never reaches the changing
            // handlers; a null comparer fails here with a NullReferenceException.
            if (equalityComparer.Equals(value, propertyField) == false && !OnPropertyChanging(propertyName, propertyField, value))
            {
                // The old value is captured before the assignment so the changed notification can
                // report it; propertyField refers to the caller's backing field, so the assignment
                // updates that field in place.
                T oldValue = propertyField;

                propertyField = value;

                // Raised only after the field holds the new value, so handlers that read the
                // property see the updated state.
                OnPropertyChanged(propertyName, oldValue, propertyField);
            }
        }


        /// <summary>
        /// This method is used when the object is being monitored for
        /// changes via the event recipient methodology.  Overriding
        /// this method will allow you to run additional logic when 
        /// the object being observed raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        /// <param name="sender">An <see cref="Object"/> representing the sending object.</param>
        /// <param name="e">An <see cref="PropertyChangedEventArgs"/>.</param>
        /// <remarks>
        /// In the overriding method, its required to call OnPropertyChanged if
        /// the event is being triggered from the object that this instance is observing.
        /// </remarks>
        protected void property_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Raises a child's change again with this object as sender and the child's property
            // name; the original sender is not passed on, so subscribers cannot tell which child
            // changed.
            OnPropertyChanged(this, e);
        }

        /// <summary>
        /// This method is used when the object is being monitored for
        /// changes via the event recipient methodology.  Overriding
        /// this method will allow you to run additional logic when 
        /// the object being observed raises the <see cref="PropertyChanging"/> event.
        /// </summary>
        /// <param name="sender">An <see cref="Object"/> representing the sending object.</param>
        /// <param name="e">A <see cref="CancelPropertyNotificationEventArgs"/>.</param>
        /// <remarks>
        /// In the overriding method, its required to call OnPropertyChanged if
        /// the event is being triggered from the object that this instance is observing.
        /// </remarks>
        protected void property_PropertyChanging(object sender, CancelPropertyNotificationEventArgs e)
        {
            // Forwards a child's changing notification with the same args object, so a Cancel set
            // by this object's subscribers is visible to the child once its own handlers finish;
            // the return value is not used here.
            OnPropertyChanging(this, e);
        }
    }
}
