using System;
using System.Collections.Generic;
using System.Linq;

namespace ElteLix.Communications.Contracts.Subscription
{
    /// <summary>
    /// Keeps the subscribers of TSubscriber events with their requests.
    /// </summary>
    public abstract class SubscriptionServiceManager<TSubscriber> where TSubscriber : class
    {
        private readonly List<KeyValuePair<SubscribeRequest, TSubscriber>> subscriptions = new List<KeyValuePair<SubscribeRequest, TSubscriber>>();

        public void Subscribe(SubscribeRequest request, TSubscriber subscriber)
        {
            lock (subscriptions)
                subscriptions.Add(new KeyValuePair<SubscribeRequest, TSubscriber>(request, subscriber));
        }

        protected TSubscriber[] GetSubscriberList(string eventName, Func<SubscribeRequest, bool> subscriberFilter)
        {
            lock (subscriptions)
                return subscriptions
                    .Where(s => string.IsNullOrEmpty(s.Key.EventName) || s.Key.EventName == eventName)
                    .Where(s => subscriberFilter == null || subscriberFilter(s.Key))
                    .Select(s => s.Value).Distinct().ToArray();
        }
    }
}
