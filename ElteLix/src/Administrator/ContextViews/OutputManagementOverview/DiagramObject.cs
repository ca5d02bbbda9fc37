using System.Data;
using ElteLix.SecureRelease.Contracts;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>
	/// DataObject class to represent a diagram object.
	/// </summary>
    [System.Diagnostics.DebuggerDisplay("RowId={RowId} IgnoreFilter={IgnoreFilter}")]
    [RefreshDataObjectPolicy(DisableCascadeRefresh = true)]
    public partial class DiagramObject : DataObject
    {
        int rowId;
        DiagramElement printGroup;
        DiagramElement queue;
        DiagramElement releaseStation;
        DiagramElement device;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="server"></param>
        /// <param name="queue"></param>
        /// <param name="releaseStation"></param>
        /// <param name="device"></param>
        public DiagramObject(DiagramElement server, DiagramElement queue, DiagramElement releaseStation, DiagramElement device)
        {
            EntityID = (uint)DataObjectType.OutputManagementOverview;

            PrintGroup = server;
            Queue = queue;
            ReleaseStation = releaseStation;
            Device = device;

            DiagramElement[] elements = new DiagramElement [] { server, queue, releaseStation, device };
            for (int i = 0; i < elements.Length; i++)
            {
                DiagramElement element = elements[i];
                if (element != null)
                {
                    DataObject dataObject = element.DiagramObjectInterface as DataObject;
                    if (dataObject != null)
                    {
                        if (IsSecureReleaseRelatedDataObject(dataObject))
                        {
                            IgnoreFilter = false;
                            dataObject.IgnoreFilter = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Populate from data.
        /// </summary>
        /// <param name="dataRow"></param>
        public override void Populate(DataRow dataRow)
        {
            // Let the base class do its stuff first.
            base.Populate(dataRow);
        }

        /// <summary>
        /// Checks whether this diagram object contains the given element.
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public bool Contains(DiagramElement element)
        {
            return PrintGroup == element || Queue == element || ReleaseStation == element || Device == element;
        }

        /// <summary>
        /// The unqiue row id.
        /// </summary>
        public int RowId
        {
            get { return rowId; }
            set { rowId = value; }
        }

        /// <summary>
        /// Get/set the print group diagram object.
        /// </summary>
        public DiagramElement PrintGroup
        {
            get { return printGroup; }
            private set { printGroup = value; }
        }

        /// <summary>
        /// Get/set the queue diagram object.
        /// </summary>
        public DiagramElement Queue
        {
            get { return queue; }
            private set { queue = value; }
        }

        /// <summary>
        /// Get/set the release station diagram object.
        /// </summary>
        public DiagramElement ReleaseStation
        {
            get { return releaseStation; }
            private set { releaseStation = value; }
        }

        /// <summary>
        /// Get/set the device diagram object.
        /// </summary>
        public DiagramElement Device
        {
            get { return device; }
            private set { device = value; }
        }
    }
}
