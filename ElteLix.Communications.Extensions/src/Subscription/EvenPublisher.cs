/*
 * Delivers a named event by calling the public method of that name on each subscriber through
 * reflection, in parallel on a background task. The subscriber array comes from GetSubscriberList
 * with the caller's filter. An AutoResetEvent shared by every publish lets the blocking path wait
 * up to ten seconds for the previous delivery to start, returning false on timeout.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ElteLix.Communications.Contracts.Subscription;

namespace ElteLix.Communications.Extensions.Subscription
{
    public abstract class EvenPublisher<TEventPublisher> : SubscriptionServiceManager<TEventPublisher> where TEventPublisher : class
    {
        /// <summary>
        /// Starts signaled so the first blocking publish never waits; Publish resets it and the
        /// delivery task sets it when it begins running, so a waiter is released once the previous
        /// delivery has started, not finished.
        /// </summary>
        private readonly AutoResetEvent _publishInProgress = new AutoResetEvent(true);

        protected EvenPublisher()
        {
        }

        protected void FireEvent(string eventName, Func<SubscribeRequest, bool> subscriberFilter, params object[] args)
        {
            var subscribers = GetSubscriberList(eventName, subscriberFilter);
            Publish(subscribers, false, eventName, args);
        }

        protected bool BlockingFireEvent(string eventName, Func<SubscribeRequest, bool> subscriberFilter, params object[] args)
        {
            var subscribers = GetSubscriberList(eventName, subscriberFilter);
            return BlockingPublish(subscribers, false, eventName, args);
        }

        protected void FireEvent(object sender, Func<SubscribeRequest, bool> subscriberFilter, EventPublisherArgs<TEventPublisher> e)
        {
            FireEvent(e.EventName, subscriberFilter, e.Arguments);
        }

        protected void BlockingFireEvent(object sender, Func<SubscribeRequest, bool> subscriberFilter, EventPublisherArgs<TEventPublisher> e)
        {
            BlockingFireEvent(e.EventName, subscriberFilter, e.Arguments);
        }

        /// <summary>
        /// Returns at once: the subscriber calls run on a thread-pool task, so the caller sees
        /// neither their results nor their exceptions.
        /// </summary>
        private void Publish(TEventPublisher[] subscribers, bool closeSubscribers, string methodName, params object[] args)
        {
            _publishInProgress.Reset();
            Task.Factory.StartNew(() =>
                                      {
                                          _publishInProgress.Set();
                                          Parallel.ForEach(subscribers, subscriber =>
                                                                      {
                                                                          Invoke(subscriber, methodName, args);
                                                                          if (closeSubscribers && subscriber is IDisposable)
                                                                              (subscriber as IDisposable).Dispose();
                                                                      });
                                      });
        }

        private bool BlockingPublish(TEventPublisher[] subscribers, bool closeSubscribers, string methodName, params object[] args)
        {
            // A successful wait also consumes the signal, as an AutoResetEvent resets after
            // releasing one waiter.
            if (!_publishInProgress.WaitOne(10000))
                return false;

            Publish(subscribers, closeSubscribers, methodName, args);
            return true;
        }

        private static void Invoke(TEventPublisher subscriber, string methodName, object[] args)
        {
            var type = typeof(TEventPublisher);
            // The lookup uses TEventPublisher rather than the subscriber's runtime type, so the
            // name must match a public method of TEventPublisher.
            var method = type.GetMethod(methodName);
            try
            {
                method.Invoke(subscriber, args);
            }
            catch (Exception e)
            {
                // Catching here keeps one failing subscriber from stopping delivery to the others.
                Console.WriteLine("Got problems: {0}", e.Message);
            }
        }
    }
}
