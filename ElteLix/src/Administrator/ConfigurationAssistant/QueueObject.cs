/*
 * Wraps a Queue for the configuration assistant, holding its server, name, description and driver
 * in editable fields. A new queue gets a fresh Queue data object in which only the name,
 * description and asset tag are made editable. An existing queue is copied from its own fields.
 * Each instance also draws a process-wide sequence number that pairs it with its verification
 * result.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Devices;
using ElteLix.Administrator.ContextViews.PrinterDevices;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Administrator.ContextViews.Sites;
using ElteLix.Library.Utility;

namespace ElteLix.Administrator.ConfigurationAssistant
{
    [DebuggerDisplay("Queue={Name}")]
    public partial class QueueObject : WrapperObject
    {
        private string description;

        /// <summary>
        /// This counter is shared by every instance. Interlocked.Increment on it gives each new
        /// QueueObject, copies included, a distinct id starting at 1, even when instances are
        /// created on several threads.
        /// </summary>
        private static int lastVerificationId;

        /// <summary>Links the queue's grid row to its verification result.</summary>
        public readonly int verificationId = System.Threading.Interlocked.Increment(ref lastVerificationId);

        /// <summary>Whether the queue is chosen in the assistant's list.</summary>
        public bool IsSelected { get; set; }

        private Queue queue;

        public QueueObject()
        {
            SetBaseObject(AdminGlobal.CreateDataObject(typeof(Queue)));

            string[] whiteList =
            {
                Queue.NameProperty,
                Queue.DescriptionProperty,
                Queue.AssetTagProperty
            };

            foreach (string fieldName in whiteList)
            {
                MakeValueEditable(fieldName);
            }
        }

        public QueueObject(Queue queue)
        {
            SetBaseObject(queue);
            this.queue = queue;
            // A null queue still becomes the base object but leaves server, name, description and
            // driver unset.
            if (queue != null)
            {
                server = queue.PrintServer;
                name = queue.Name;
                Description = queue.QueueDescription;
                driver = queue.Driver;
            }
        }

        public QueueObject(QueueObject queueObject)
        {
            server = queueObject.server;
            name = queueObject.name;
            Description = queueObject.Description;
            driver = queueObject.driver;
            SetBaseObject(queueObject.BaseObject);
            // Only Warnings is copied, into a new dictionary. The queue reference, IsSelected and
            // any critical errors are not carried over, and the copy gets its own verificationId.
            Warnings = new Dictionary<string, string>(queueObject.Warnings);
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        [Browsable(false)]
        public Queue Queue
        {
            get { return queue; }
            set { queue = value; }
        }

        [Browsable(false)]
        private static string ValidateQueueName(string proposed, Server printServer, IList<QueueObject> selectedQueues)
        {
            QueueNameValidator queueNameValidator = new QueueNameValidator(printServer);
            // Licenses are counted from the drivers of every selected queue, and every cached
            // printer device, whose name differs from the proposed one ignoring case. An entry
            // already carrying that name therefore does not count before Validate checks the name.
            foreach (QueueObject q in selectedQueues.Where(delegate(QueueObject q) { return !Strings.EqualIgnoreCase(q.Name, proposed); }))
            {
                queueNameValidator.AddLicensesToCountFromDevice(q.Driver);
            }

            foreach (PrinterDevice pd in BindingListCache.Cache.Populate<PrinterDevice>(false).Where(delegate(PrinterDevice p) { return !Strings.EqualIgnoreCase(p.Name, proposed); }))
            {
                queueNameValidator.AddLicensesToCountFromDevice(pd.Driver);
            }

            return queueNameValidator.Validate(proposed);
        }

        public override void ValidateProperty(string propertyName)
        {
        }

        public override bool IsPropertyReadOnly(string propertyName)
        {
            return false;
        }

        protected override void NotifyNameChange(string oldName, string newName)
        {
        }
    }
}
