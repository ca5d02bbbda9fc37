/*
 * Wraps a WPF DispatcherTimer so that it fires once per Start. Each tick stops the timer and
 * detaches the tick handler, runs Callback, and starts the timer again only if AutoReset is set.
 * Instances come from the Create factories, because the constructors are protected.
 */
using System;
using System.Windows.Threading;

namespace ElteLix.Updater.UI
{
    internal class SingleShotDispatcherTimer
    {
        private readonly DispatcherTimer _timer;

        protected SingleShotDispatcherTimer(DispatcherPriority priority, TimeSpan duration)
        {
            _timer = new DispatcherTimer(priority)
                                {
                                    Interval = duration
                                };
        }

        protected SingleShotDispatcherTimer(TimeSpan duration)
            : this(DispatcherPriority.Normal, duration)
        {
        }

        public Action<SingleShotDispatcherTimer> Callback { get; set; }

        public bool AutoReset { get; set; }

        public object Tag
        {
            get { return _timer.Tag; }
            set { _timer.Tag = value; }
        }

        public bool IsEnabled
        {
            get { return _timer.IsEnabled; }
            set { _timer.IsEnabled = value; }
        }

        public static SingleShotDispatcherTimer Create(DispatcherPriority priority, TimeSpan duration, Action<SingleShotDispatcherTimer> callback)
        {

            return new SingleShotDispatcherTimer(priority, duration)
            {
                Callback = callback
            };
        }

        public static SingleShotDispatcherTimer Create(TimeSpan duration, Action<SingleShotDispatcherTimer> callback)
        {

            return new SingleShotDispatcherTimer(duration)
            {
                Callback = callback
            };
        }

        public void Start()
        {
            // Guards against attaching HandleTick a second time, which would run the callback
            // twice per tick.
            if (IsEnabled)
            {
                return;
            }

            _timer.Tick += HandleTick;
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
            _timer.Tick -= HandleTick;
        }

        /// <summary>
        /// Stopping and then starting begins a full new interval from now.
        /// </summary>
        public void Reset()
        {
            Stop();
            Start();
        }

        private void HandleTick(object sender, EventArgs e)
        {
            // Stopping before the callback lets the callback call Start or Reset itself. If it
            // does and AutoReset is also set, the second Start returns early because the timer is
            // already enabled.
            Stop();
            if(Callback != null)
            {
                Callback(this);
            }
            if(AutoReset)
            {
                Start();
            }

        }
    }
}
