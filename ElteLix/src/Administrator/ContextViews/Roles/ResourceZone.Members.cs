using System;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContextViews.Roles
{
    /// <summary>What the zone-reassign form shows and changes of a resource's zone.</summary>
    public partial class ResourceZone
    {
        private string newZone;

        [Browsable(false)]
        public string Name
        {
            get { return ResourceObject.Name; }
        }

        /// <summary>The tree's key and parent key.</summary>
        [Browsable(false)]
        public int ResourceZoneId
        {
            get { return Id; }
        }

        [Browsable(false)]
        public int ParentResourceZoneId
        {
            get { return ParentId; }
        }

        /// <summary>The resource is a management zone itself.</summary>
        [Browsable(false)]
        public bool IsEvritroZone
        {
            get { return ResourceObject.ReferenceType == "Privileges:Management Zone"; }
        }

        /// <summary>The resource holds others.</summary>
        [Browsable(false)]
        public bool IsEvritroGroup
        {
            get { return ResourceObject.IsContainer; }
        }

        /// <summary>The resource zone this one belongs to, if any.</summary>
        [Browsable(false)]
        public ResourceZone Owner { get; set; }

        /// <summary>The zone a zone resource stands for (offered as a new zone).</summary>
        [Browsable(false)]
        public ManagementZone Resource
        {
            get { return Zone; }
        }

        [Browsable(false)]
        public bool Selectable { get; set; }

        [Browsable(false)]
        public bool ModifiedNewZone { get; set; }

        /// <summary>The name of the zone the resource is to move to; setting it moves the resource to that zone.</summary>
        public string NewZone
        {
            get { return newZone ?? ZoneName; }
            set
            {
                newZone = value;
                ModifiedNewZone = true;
                Zone = ManagementZone.GetManagementZone().FirstOrDefault(zone => zone.Name == value);
            }
        }
    }
}
