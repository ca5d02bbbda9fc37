/*
 * Wraps the framework observable collection so that change events can be held back during bulk
 * edits and are always raised on the WPF application dispatcher. A counter lets suspend and
 * restore calls nest, and only the restore that brings it back to zero emits a single Reset.
 */
using System.Collections.Specialized;
using System.Threading;

namespace ElteLix.Updater.UI.Collections
{
    public class ObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        long _notificationSuspended;
        public void SuspendNotifications()
        {
            Interlocked.Increment(ref _notificationSuspended);
        }
        public void RestoreNotifications()
        {
            if (Interlocked.Read(ref _notificationSuspended) != 0)
                Interlocked.Decrement(ref _notificationSuspended);

            // Also reached when restore is called with no matching suspend, so that case still
            // emits a Reset.
            if (Interlocked.Read(ref _notificationSuspended) == 0)
                Reset();
        }
        protected override void OnCollectionChanged( NotifyCollectionChangedEventArgs e ) {
            if (Interlocked.Read(ref _notificationSuspended) != 0)
                return;

            // Invoke blocks until the base handlers have run on the UI thread, so listeners never
            // see events from worker threads.
            System.Windows.Application.Current.Dispatcher.Invoke(new System.Action(() => base.OnCollectionChanged(e))); 
        }
        public void Reset()
        {
            OnCollectionChanged( new NotifyCollectionChangedEventArgs( NotifyCollectionChangedAction.Reset ) );
        }
    }
}
