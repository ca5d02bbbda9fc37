/*
 * ResourceZone pairs a ResourceObject with a ManagementZone and tracks whether that assignment has
 * changed since the object was built, for display in a grid through the Object and ZoneName
 * columns. GetResourceZone reads every ResourceZone row and resolves each ZoneId against the
 * management-zone list, setting both the current and original zone so new entries start
 * unmodified. UpdateResourceZone first inserts rows read for the client's current rzId parameter,
 * then writes ZoneId back for each selected entry whose ZoneModified is true.
 * ResourceObjectFormatProvider formats ResourceObject values by name and other values with the
 * current culture.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Xml.Serialization;
using System.Windows.Forms;


using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Library.Utility;
using ElteLix.Uniprint.BaseComClient;
using DevExpress.XtraCharts;
using ElteLix.Updater.Core;
using NuGet;
namespace ElteLix.Administrator.ContextViews.Roles
{
    [DebuggerDisplay("ResourceObject: {ResourceObject} Id={Id} ParentID={ParentId}")]
    public partial class ResourceZone
    {
        /// <summary>
        /// Current zone assignment; null means no zone, which ZoneName shows as an empty string and
        /// UpdateResourceZone writes as DBNull.
        /// </summary>
        private ManagementZone zone;
        /// <summary>
        /// Zone as it was when set by the two-argument constructor; ZoneModified compares it with
        /// the current zone.
        /// </summary>
        private ManagementZone zoneOld;

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceZone"/> class.
        /// </summary>
        public ResourceZone() { }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceZone"/> class.
        /// </summary>
        /// <param name="resourceObject">The resource object.</param>
        public ResourceZone(ResourceObject resourceObject)
            : this()
        {
            // The ResourceObject setter is private, so code outside the class supplies the
            // resource object only through these constructors.
            this.ResourceObject = resourceObject;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceZone"/> class.
        /// </summary>
        /// <param name="resourceObject">The resource object.</param>
        /// <param name="zone">The zone.</param>
        public ResourceZone(ResourceObject resourceObject, ManagementZone zone)
            : this(resourceObject)
        {
            this.Zone = zone;
            // Storing the same reference as both current and original zone makes ZoneModified
            // false right after construction.
            this.ZoneOld = zone;
        }

        #region Public Properties

        /// <summary>
        /// Zone Id
        /// </summary>
        [Browsable(false)]
        public int Id
        {
            // Row key of the ResourceZone table; GetResourceZone fills it from the Id column and
            // UpdateResourceZone passes it as rzId in its WHERE clause.
            get;
            set;
        }
        
        /// <summary>
        /// Zone Parent Id
        /// </summary>
        [Browsable(false)]
        public int ParentId
        {
            // BuildTreeList matches this against the Id of the other entries to find the Owner; a
            // ParentId that matches no Id leaves Owner null.
            get;
            set;
        }

        /// <summary>
        /// Management Privilege Required
        /// </summary>
        [Browsable(false)]
        public ResourcePrivilege ParentResourcePrivilege
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the Type of resource.
        /// </summary>
        /// <value>The type.</value>

        public String Type
        {
            get
            {
                // Type, Object, ToString and FullName all dereference ResourceObject, so they
                // require an instance built with a resource object.
                return ResourceObject.ObjectType;
            }
        }

        /// <summary>
        /// Gets the name of the object.
        /// </summary>
        /// <value>The name of the object.</value>

        [DataObjectGridColumn]
        public String Object
        {
            get
            {
                return ResourceObject.Name;
            }
        }



        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            return ResourceObject.Name;
        }


        [Browsable(false)]
        public string FullName
        {
            get
            {
                // Joins type and name with one space, for example type "Printer" and name "P1"
                // give "Printer P1".
                return String.Format("{0} {1}", ResourceObject.ObjectType, ResourceObject.Name);
            }
        }

        /// <summary>
        /// Gets or sets the resource object.
        /// </summary>
        /// <value>The resource object.</value>
        /// 
        [Browsable(false)]
        public ResourceObject ResourceObject
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the zone.
        /// </summary>
        /// <value>The zone.</value>
        [Browsable(false)]
        public ManagementZone Zone
        {
            get
            {
                return zone;
            }
            set
            {
                zone = value;
            }
        }

        [Browsable(false)]
        protected ManagementZone ZoneOld
        {
            get
            {
                return zoneOld;
            }
            set
            {
                zoneOld = value;
            }
        }

        [Browsable(false)]
        public Boolean ZoneModified
        {
            get
            {
                // Both zones null gives false; a null current zone with a non-null original gives
                // true; otherwise the result is the negation of zone.Equals(zoneOld).
                return (zone == null && zoneOld == null) ? false : (zone == null) || !(zone.Equals(zoneOld));
            }
        }

        /// <summary>
        /// Gets the name of the zone.
        /// </summary>
        /// <value>The name of the zone.</value>
        [DataObjectGridColumn]
        public String ZoneName
        {
            get
            {
                // Returns an empty string rather than null so the grid column stays blank for an
                // unassigned entry.
                return Zone != null ? Zone.Name : "";
            }
        }


        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Updates the resource zone.
        /// </summary>
        /// <param name="selectedResources">The selected resources.</param>
        /// 
        public static void UpdateResourceZone(IList<ResourceZone> selectedResources)
        {
            // The client's Parameters collection carries rzId, zoneName, zoneId and resourceType
            // between the queries below, so each assignment to it feeds the statements that
            // follow.
            using (PSComDBClient client = Administrator.DB.GetClient())
            {
                // Selects the ResourceZone rows whose Id equals the rzId parameter as it stands on
                // the client when this query runs.
                DataTable rzTable = client.ExecuteDataTable(PQ.S0("ResourceZone").W(PQ.F("Id").EQ(PQ.P("rzId"))).U());

                DataRow[] rows = rzTable.Select();

                // resourceType is set once, so every insert in the first loop writes ResourceType
                // 0.
                client.Parameters["resourceType"].Value = 0;
                foreach (DataRow row in rows)
                {
                    // Each row's Id becomes rzId, which the insert below writes as ResourceId.
                    client.Parameters["rzId"].Value = row["Id"];

                    // The zone list is fetched again on every iteration of the row loop.
                    IList<ManagementZone> zones = ManagementZone.GetManagementZone();

                    ManagementZone mz = zones.FirstOrDefault(m =>
                        {
                            // Each candidate's name is assigned to the zoneName parameter while it
                            // is compared, so after the search that parameter holds the last name
                            // examined, which is the match's name when one is found.
                            Object zoneName = client.Parameters["zoneName"].Value = m.Name;
                            return zoneName.Equals(row["ZoneName"]);
                        });

                    // A row whose ZoneName matches no management zone throws, leaving later rows
                    // and the update loop unprocessed; the using block still disposes the client.
                    if (mz != null)
                    {
                        client.Parameters["zoneId"].Value = mz.Id;
                        client.ExecuteNonQueryEx(PQ.I0("ResourceZone").S("ResourceId", PQ.P("rzId")).S("ZoneId", PQ.P("zoneId")).S("ResourceType", PQ.P("resourceType")).U());
                    }
                    else throw new SecurityException("Zone Not Found");

                }


                // Only entries whose zone changed are written, so unchanged entries cost no query.
                foreach (ResourceZone rz in selectedResources.Where(r => r.ZoneModified))
                {
                    client.Parameters["rzId"].Value = rz.Id;
                    // The cast to object gives the conditional a common type with DBNull.Value; a
                    // null Zone clears the assignment in the database.
                    client.Parameters["zoneId"].Value = rz.Zone != null ? (object)rz.Zone.Id : DBNull.Value;
                    client.ExecuteNonQueryEx(PQ.U("ResourceZone").S("ZoneId", PQ.P("zoneId")).W(PQ.F("Id").EQ(PQ.P("rzId"))).U());

                }
            }
        }

        /// <summary>
        /// Gets the resource zone.
        /// </summary>
        /// <returns></returns>
        public static IList<ResourceZone> GetResourceZone()
        {
            using (PSComDBClient client = Administrator.DB.GetClient())
            {
                // Zones are fetched once and each row is resolved against them in memory.
                IList<ManagementZone> zones = ManagementZone.GetManagementZone();
                // A ZoneId matching no management zone gives a null Zone. The resource id string
                // serves as the ResourceObject's name, so id 42 displays as "42". Id is assigned
                // by the initializer after the constructor has set both zones.
                return (from DataRow rz in client.ExecuteDataTable(PQ.S0("ResourceZone").U()).Rows
                        let zone = zones.FirstOrDefault(z => z.Id == Convert.ToInt32(rz["ZoneId"]))
                        select new ResourceZone(new ResourceObject(Convert.ToInt32(rz["ResourceId"]), Convert.ToString(rz["ResourceId"]), Convert.ToString(rz["ResourceType"]), false), zone)
                        {
                            Id = Convert.ToInt32(rz["Id"])
                        }).ToList();
            }
        }

        /// <summary>
        /// Builds the tree list.
        /// </summary>
        /// <param name="resourceZones">The resource zones.</param>
        /// <returns></returns>
        public static IList<ResourceZone> BuildTreeList(IList<ResourceZone> resourceZones)
        {
            // step 1. build the hierarchy
            foreach (ResourceZone rz in resourceZones)
                rz.Owner = resourceZones.FirstOrDefault(p => p.Id == rz.ParentId);
             
            // step 3. construct an ordered collection.
            return resourceZones;
        }

        #endregion Public Methods


    }

    /// <summary>
    /// Acts as both the IFormatProvider and the ICustomFormatter it returns, so it can be passed
    /// straight to String.Format.
    /// </summary>
    internal class ResourceObjectFormatProvider : IFormatProvider, ICustomFormatter
    {
        public ResourceObjectFormatProvider()
        {
        }

        public object GetFormat(Type formatType)
        {
            // Returning itself only for ICustomFormatter makes String.Format route every
            // placeholder's argument through Format below.
            return formatType == typeof(ICustomFormatter) ? this : null;
        }

        public string Format(string format, object value, IFormatProvider formatProvider)
        {
            // A ResourceObject always renders as its Name, whatever format string is given.
            ResourceObject resourceObject = value as ResourceObject;
            if (resourceObject != null)
            {
                return resourceObject.Name;
            }

            IFormattable formattable = value as IFormattable;
            if (formattable != null)
            {
                // Uses CurrentCulture; the formatProvider argument is not passed on.
                return formattable.ToString(format, CultureInfo.CurrentCulture);
            }

            // A null argument renders as an empty string.
            return value != null ? value.ToString() : String.Empty;
        }
    }
}
