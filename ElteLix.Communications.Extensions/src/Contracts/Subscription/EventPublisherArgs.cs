using System;

namespace ElteLix.Communications.Contracts.Subscription
{
    /// <summary>
    /// An event of TEventPublisher to publish: the name of its method and the arguments.
    /// </summary>
    public class EventPublisherArgs<TEventPublisher> : EventArgs where TEventPublisher : class
    {
        public EventPublisherArgs(string eventName, params object[] arguments)
        {
            this.EventName = eventName;
            this.Arguments = arguments;
        }

        public string EventName { get; private set; }

        public object[] Arguments { get; private set; }
    }
}
