using System;
using System.Collections.Generic;
using System.Threading;
using ElteLix.Communications.Contracts.Subscription;
using ElteLix.Communications.Extensions;
using ElteLix.Communications.Extensions.Subscription;
using Xunit;

namespace ElteLix.Library.Tests
{
    public interface IQueueEvents
    {
        void QueueChanged(string queueName);
    }

    /// <summary>
    /// 002: events published to subscribers through EvenPublisher.
    /// </summary>
    public class CommunicationsTests
    {
        private sealed class QueuePublisher : EvenPublisher<IQueueEvents>
        {
            public void Publish(string queueName, Func<SubscribeRequest, bool> filter)
            {
                FireEvent("QueueChanged", filter, queueName);
            }

            public bool PublishBlocking(string queueName)
            {
                return BlockingFireEvent("QueueChanged", null, queueName);
            }
        }

        private sealed class Listener : IQueueEvents
        {
            public readonly List<string> Received = new List<string>();
            public readonly CountdownEvent Delivered;
            private readonly bool fail;

            public Listener(int expected, bool fail = false)
            {
                Delivered = new CountdownEvent(expected);
                this.fail = fail;
            }

            public void QueueChanged(string queueName)
            {
                lock (Received)
                    Received.Add(queueName);
                Delivered.Signal();
                if (fail)
                    throw new InvalidOperationException("subscriber failure");
            }
        }

        [Fact]
        public void PublishedEvent_ReachesSubscribersOfThatEventThatPassTheFilter()
        {
            var publisher = new QueuePublisher();
            var wanted = new Listener(1);
            var filteredOut = new Listener(1);
            var otherEvent = new Listener(1);
            publisher.Subscribe(new SubscribeRequest { EventName = "QueueChanged", SubscriberId = "console" }, wanted);
            publisher.Subscribe(new SubscribeRequest { EventName = "QueueChanged", SubscriberId = "web" }, filteredOut);
            publisher.Subscribe(new SubscribeRequest { EventName = "DeviceChanged", SubscriberId = "console" }, otherEvent);

            publisher.Publish("Queue1", r => r.SubscriberId == "console");

            Assert.True(wanted.Delivered.Wait(5000));
            Assert.Equal(new[] { "Queue1" }, wanted.Received);
            Thread.Sleep(200);
            Assert.Empty(filteredOut.Received);
            Assert.Empty(otherEvent.Received);
        }

        [Fact]
        public void FailingSubscriber_DoesNotStopDeliveryToTheOthers()
        {
            var publisher = new QueuePublisher();
            var failing = new Listener(2, fail: true);
            var healthy = new Listener(2);
            publisher.Subscribe(new SubscribeRequest(), failing);
            publisher.Subscribe(new SubscribeRequest(), healthy);

            Assert.True(publisher.PublishBlocking("Queue1"));
            Assert.True(publisher.PublishBlocking("Queue2"));

            Assert.True(healthy.Delivered.Wait(5000));
            Assert.True(failing.Delivered.Wait(5000));
        }
    }
}
