namespace ElteLix.Administrator.ContextViews.Roles
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// The zone as the role privilege views place it: in its zone tree (the store keeps zones flat, so a stored zone
    /// is the root of its own tree and the default zone of none), and in the zone editor's matrix of roles and zones.
    /// </summary>
    public partial class ManagementZone
    {
        /// <summary>The zone editor's zone columns: " Zone " and this prefix before the display name.</summary>
        public static readonly string GetDisplayNamePrefix = string.Empty;
        public static readonly string TopLevelFieldName = "TopLevel";
        public static readonly string DefaultDisplayName = DefaultZoneName;

        /// <summary>Whether the zone is among the rows the editor lists already (a row being renamed is not).</summary>
        public bool inList;

        private string displayName;

        /// <summary>The zone's privileges are those held on the zone itself (its ResourceObject), as the roles view grants them.</summary>
        public override ElteLix.Administrator.Security.ResourceObject GetResourceObject()
        {
            return ResourceObject();
        }

        /// <summary>A zone of the zone editor's matrix.</summary>
        public ManagementZone(Guid managementZoneId, string managementZoneName, string displayName) : this(null)
        {
            this.ManagementZoneId = managementZoneId;
            this.Name = managementZoneName;
            this.displayName = displayName;
        }

        /// <summary>A new domain zone for the zone editor, named after its new id.</summary>
        public static ManagementZone CreateNewDomain()
        {
            Guid id = Guid.NewGuid();
            string name = "Zone " + id.ToString("N").Substring(0, 8);
            return new ManagementZone(id, name, name) { ZoneType = EvritroManagementZoneTypeEnum.Domain };
        }

        [Browsable(false)]
        public Guid ManagementZoneId { get; set; }

        [Browsable(false)]
        public string ManagementZoneName
        {
            get { return this.Name; }
            set { this.Name = value; }
        }

        [Browsable(false)]
        public string DisplayName
        {
            get { return this.displayName ?? this.Name; }
            set { this.displayName = value; }
        }

        [Browsable(false)]
        public int ZoneId
        {
            get { return this.Id; }
        }

        [Browsable(false)]
        public EvritroManagementZoneTypeEnum ZoneType { get; set; }

        /// <summary>The zone at the top of the zone's tree (the zone itself when stored; none for the default zone).</summary>
        [Browsable(false)]
        public int? RootKey { get; set; }

        [Browsable(false)]
        public int? ParentKey { get; set; }

        [Browsable(false)]
        public int? ThreadKey { get; set; }

        /// <summary>The name of the parent zone: none in a flat store.</summary>
        [Browsable(false)]
        public string Parent
        {
            get { return this.ParentKey.HasValue ? Convert.ToString(this.ParentKey.Value) : null; }
        }

        /// <summary>The zone as a tree member.</summary>
        [Browsable(false)]
        public ManagementZone Zone
        {
            get { return this; }
        }

        /// <summary>Whether the zone still stands for a stored zone (a deleted one does not).</summary>
        [Browsable(false)]
        public bool IsCurrent { get; set; } = true;

        /// <summary>The resource picked last in the zone.</summary>
        [Browsable(false)]
        public string SelectedResourceName { get; set; }

        /// <summary>The zones a privilege in this zone reaches: the zone and its sub-zones.</summary>
        [Browsable(false)]
        public List<ManagementZone> ZoneReferenceList
        {
            get { return new List<ManagementZone> { this }; }
        }
    }
}
