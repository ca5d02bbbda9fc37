using System.Collections;
using System.ComponentModel;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// What the output management overview and the create calls read of a data object: the outputs a call writes
    /// into it (Metadata), whether it is secured, and how its delete messages name it.
    /// </summary>
    public abstract partial class DataObject
    {
        private readonly Hashtable metadata = new Hashtable();

        /// <summary>The outputs of the object's last database call (its new id and timestamp), by key.</summary>
        [Browsable(false)]
        public IDictionary Metadata
        {
            get { return this.metadata; }
        }

        /// <summary>Whether the object's resource, or that of the management zone that owns it, is securable.</summary>
        [Browsable(false)]
        public bool IsSecurableOrHasSecurableOwningAncestor
        {
            get { return this.GetResourceObject().IsSecurable || (this.ManagementZone != null && this.ManagementZone.ResourceObject().IsSecurable); }
        }

        /// <summary>The key of the text that names the object's type in a message (its class name).</summary>
        [Browsable(false)]
        public string MessageObjectType
        {
            get { return this.GetType().Name; }
        }
    }
}
