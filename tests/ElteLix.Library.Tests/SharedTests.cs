using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Shared.Library;
using ElteLix.Shared.Library.Extensions;
using ElteLix.Shared.Library.Service;
using Xunit;

namespace ElteLix.Library.Tests
{
    /// <summary>
    /// 003 Shared and System.Linq.Dynamic: dynamic queries, collections, extensions, notifications and service execution.
    /// </summary>
    public class SharedTests
    {
        [Fact]
        public void DynamicWhere_FiltersTheRowsOfATable()
        {
            var table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Pages", typeof(int));
            table.Rows.Add("report", 12);
            table.Rows.Add("memo", 1);
            table.Rows.Add("manual", 240);

            var names = table.Where("Pages > 10 && Name != \"manual\"").Cast<object>()
                .Select(row => (string)row.GetType().GetField("Name").GetValue(row)).ToList();

            Assert.Equal(new[] { "report" }, names);
        }

        [Fact]
        public void DynamicExpression_IsTrueOverAValue_AndNullWhenItCannotParse()
        {
            Assert.Equal(true, 5.IsTrue("pages", "it > 3"));
            Assert.Equal(false, 2.IsTrue("pages", "it > 3"));
            Assert.Null(5.IsTrue("pages", "it >>> 3"));
        }

        [Fact]
        public void DynamicExpression_IsTrueOverAnObject()
        {
            Assert.Equal(true, new Job { Owner = "alice" }.IsTrue("Owner == \"alice\""));
        }

        private sealed class Device : IMergeable<Device>
        {
            public int Id;
            public string Name;

            public void Merge(Device source)
            {
                Name = source.Name;
            }
        }

        [Fact]
        public void Merge_UpdatesMatchesInPlace_AddsNewAndRemovesMissing()
        {
            var kept = new Device { Id = 1, Name = "old" };
            var target = new BindingList<Device> { kept, new Device { Id = 2, Name = "gone" } };
            var byId = new KeyEqualityComparer<Device>(d => d.Id);

            target.Merge(byId, new Device { Id = 1, Name = "new" }, new Device { Id = 3, Name = "added" });

            Assert.Equal(new[] { 1, 3 }, target.Select(d => d.Id));
            Assert.Same(kept, target[0]);
            Assert.Equal("new", kept.Name);
        }

        [Fact]
        public void StringExtensions_ValidateAddressesAndHostnames()
        {
            Assert.True("192.168.1.20".IsValidIpv4Address());
            Assert.False("192.168.1.256".IsValidIpv4Address());
            Assert.True("print-server01".IsValidHostname());
            Assert.False("-print".IsValidHostname());
        }

        [Fact]
        public void Retry_RetriesListedExceptionsOnly()
        {
            int calls = 0;
            Action flaky = () => { if (++calls < 3) throw new TimeoutException(); };
            flaky.Retry(3, typeof(TimeoutException));
            Assert.Equal(3, calls);

            calls = 0;
            Action failing = () => { calls++; throw new InvalidOperationException(); };
            Assert.Throws<Exception>(() => failing.Retry(3, typeof(TimeoutException)));
            Assert.Equal(1, calls);
        }

        private sealed class Job : PropertyNotifications
        {
            private string owner;

            public string Owner
            {
                get { return owner; }
                set { SetProperty("Owner", ref owner, value); }
            }
        }

        [Fact]
        public void PropertyNotifications_CancelledChangeKeepsTheOldValue()
        {
            var job = new Job { Owner = "alice" };
            var changed = new List<string>();
            job.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            job.PropertyChanging += (s, e) => e.Cancel = (string)e.NewValue == "mallory";

            job.Owner = "mallory";
            Assert.Equal("alice", job.Owner);
            Assert.Empty(changed);

            job.Owner = "bob";
            Assert.Equal("bob", job.Owner);
            Assert.Equal(new[] { "Owner" }, changed);
        }

        [Fact]
        public void PropertyNotifications_ResumeWithoutSuspendIsRefused()
        {
            Assert.Throws<InvalidOperationException>(() => new Job().ResumePropertyEvents());
        }

        private sealed class Connection : IConnectionDetails
        {
            public string Name { get { return "server1"; } }
            public string Location { get { return "server1"; } }
        }

        private sealed class Proxy<T> : IProxyExecute<T> where T : class
        {
            private readonly T channel;

            public Proxy(T channel) { this.channel = channel; }

            public TResult Execute<TResult>(Func<T, TResult> action) { return action(channel); }

            public void Execute(Action<T> action) { action(channel); }
        }

        private sealed class Pool : IProxyExecutePool
        {
            public int Taken, Returned;

            public IProxyExecute<T> Take<T>(IConnectionDetails connectionDetails) where T : class
            {
                Taken++;
                return new Proxy<T>((T)(object)new List<string> { connectionDetails.Name });
            }

            public void Return<T>(IConnectionDetails connectionDetails, IProxyExecute<T> proxyExecute) where T : class { Returned++; }

            public IProxyExecute<T> Create<T>(IConnectionDetails connectionDetails) where T : class { return Take<T>(connectionDetails); }

            public void Clear<T>(IConnectionDetails connectionDetails) where T : class { }
        }

        private sealed class Services : ServiceExecute
        {
            public override IProxyExecutePool ProxyExecutePool { get; set; }

            public override IConnectionDetails DefaultConnection<T>() { return new Connection(); }
        }

        [Fact]
        public void ServiceExecute_RunsOnAPooledProxy_AndReturnsItEvenWhenTheCallFails()
        {
            var pool = new Pool();
            var services = new Services { ProxyExecutePool = pool };

            Assert.Equal("server1", services.Execute<List<string>, string>(channel => channel[0]));
            Assert.Throws<InvalidOperationException>(() => services.Execute<List<string>>(channel => { throw new InvalidOperationException(); }));

            Assert.Equal(2, pool.Taken);
            Assert.Equal(2, pool.Returned);
        }
    }
}
