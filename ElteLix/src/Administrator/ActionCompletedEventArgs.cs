/*
 * Event-argument types that report the end of an administrator action. The base type carries
 * whether the context is changing. The two subclasses add the key of a created item or the keys of
 * updated items. Each value is set once in its constructor.
 */
using System;

namespace ElteLix.Administrator
{
    public class ActionCompletedEventArgs : EventArgs
    {
        private bool contextChanging;

        public ActionCompletedEventArgs(bool contextChanging)
        {
            this.contextChanging = contextChanging;
        }

        public bool ContextChanging
        {
            get { return this.contextChanging; }
        }
    }

    public class CreateCompletedEventArgs : ActionCompletedEventArgs
    {
        private object newItemKey;

        /// <summary>
        /// Passes the flag to the base type, so ContextChanging reads the same for every subclass.
        /// </summary>
        public CreateCompletedEventArgs(bool contextChanging, object newItemKey) : base(contextChanging)
        {
            this.newItemKey = newItemKey;
        }

        public object NewItemKey
        {
            get { return this.newItemKey; }
        }
    }

    public class UpdateCompletedEventArgs : ActionCompletedEventArgs
    {
        private object[] updatedItemKeys;

        public UpdateCompletedEventArgs(bool contextChanging, object[] updatedItemKeys)
            : base(contextChanging)
        {
            this.updatedItemKeys = updatedItemKeys;
        }
    }
}
