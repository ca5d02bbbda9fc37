using System.ComponentModel;
using System.Drawing;
using ElteLix.Administrator.ContextViews.EvritroStations;
using ElteLix.Administrator.ContextViews.Queues;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>The kinds of data object the overview shows of its own.</summary>
    public enum DataObjectType : uint
    {
        OutputManagementOverview = 1
    }

    /// <summary>One row of the overview: a path print group - queue - release station - device, as the filter grid shows it.</summary>
    public partial class DiagramObject
    {
        /// <summary>When set, the diagram draws no error and warning markers.</summary>
        public static bool DisableErrorsWarnings { get; set; }

        /// <summary>The kind of data object this row stands for.</summary>
        [Browsable(false)]
        public uint EntityID { get; set; }

        /// <summary>True for the objects that belong to secure release: queues and release stations.</summary>
        public static bool IsSecureReleaseRelatedDataObject(DataObject dataObject)
        {
            return dataObject is Queue || dataObject is ReleaseStation;
        }

        public string UserFormattedString
        {
            get { return PrintGroup == null ? string.Empty : PrintGroup.name; }
        }

        public string QueueFormattedString
        {
            get { return Queue == null ? string.Empty : Queue.name; }
        }

        public string IPHostName
        {
            get { return ReleaseStation == null ? string.Empty : ReleaseStation.name; }
        }

        public string DeviceIPHostName
        {
            get { return Device == null ? string.Empty : Device.name; }
        }

        /// <summary>The kind of the row's last object: "device", "release_station", "queue" or "server".</summary>
        [Browsable(false)]
        public string Type
        {
            get { return Device != null ? "device" : ReleaseStation != null ? "release_station" : Queue != null ? "queue" : "server"; }
        }

        /// <summary>The rows below this one (a row is one whole path: none).</summary>
        [Browsable(false)]
        public BindingList<DiagramObject> ChildObjects
        {
            get { return childObjects; }
        }
        readonly BindingList<DiagramObject> childObjects = new BindingList<DiagramObject>();

        /// <summary>The row's key: its kind and number.</summary>
        [Browsable(false)]
        public string Key
        {
            get { return Type + ":" + RowId; }
        }

        /// <summary>The row's named values (its Name: the name of its last object).</summary>
        [Browsable(false)]
        public System.Collections.Generic.Dictionary<string, DiagramObjectProperty> Properties
        {
            get
            {
                DiagramElement last = Device ?? ReleaseStation ?? Queue ?? PrintGroup;
                return new System.Collections.Generic.Dictionary<string, DiagramObjectProperty>
                {
                    { NamingValues.Name, new DiagramObjectProperty { Value = last == null ? string.Empty : last.name } }
                };
            }
        }

        /// <summary>Draws the column headings of the diagram's background (none beyond the canvas header).</summary>
        public static void DrawHeaders(Graphics graphics)
        {
        }
    }

    public class DiagramObjectProperty
    {
        public string Value { get; set; }
    }
}
