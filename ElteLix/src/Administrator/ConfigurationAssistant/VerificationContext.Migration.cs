using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.ContextViews;

namespace ElteLix.Administrator.ConfigurationAssistant
{
    /// <summary>A check the print migration assistant asks for: Target "Permission" asks for the privilege Value on the Objects.</summary>
    public class VerificationObject
    {
        public string Target { get; set; }
        public string Value { get; set; }
        public IEnumerable Objects { get; set; }
    }

    public partial class VerificationContext
    {
        /// <summary>The queues the print migration assistant checks.</summary>
        public IList<QueueObject> PrintQueues
        {
            get { return Queues; }
            set { Queues = value; }
        }

        /// <summary>The message of the first object that fails the check, else null.</summary>
        public string Check(VerificationObject verificationObject)
        {
            if (verificationObject.Target != "Permission")
                return null;
            return verificationObject.Objects.OfType<DataObject>().Any(o => !o.HasPermission(verificationObject.Value))
                ? StringResources.SR.GetString("Permission.Missing", verificationObject.Value) : null;
        }

    }
}
