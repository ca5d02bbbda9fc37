using System.Drawing.Design;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.OutputManagementOverview;

namespace ElteLix.Library.PrinterConfiguration
{
    /// <summary>
    /// What the overview diagram shows of an object in its tool tip: a title, a description, the tool tip
    /// text and the object's information items (its errors and warnings).
    /// </summary>
    public class ObjectUI
    {
        public ObjectUI(object item)
        {
            var diagramObject = item as IDiagramObjectInterface;
            var toolTip = item as IDiagramObjectInterfaceToolTip;
            title = toolTip != null ? toolTip.ToolTipTitle : diagramObject != null ? diagramObject.Name : string.Empty;
            description = toolTip != null ? toolTip.ToolTipDescription : string.Empty;
            var dataObject = item as DataObject;
            string error = dataObject == null ? null : ((System.ComponentModel.IDataErrorInfo)dataObject).Error;
            information_items = string.IsNullOrEmpty(error)
                ? new PropertyValueUIItem[0]
                : new[] { new PropertyValueUIItem(null, delegate { }, InformationReason.Error.ToString()) };
            tooltip_text = string.IsNullOrEmpty(error) ? description : error;
        }

        public string title;
        public string description;
        public string tooltip_text;
        public PropertyValueUIItem[] information_items;
    }

    public class QueueUI : ObjectUI
    {
        public QueueUI(object queue) : base(queue) { }
    }

    public class PrintGroupUI : ObjectUI
    {
        public PrintGroupUI(object printGroup) : base(printGroup) { }
    }

    public class DeviceUI : ObjectUI
    {
        public DeviceUI(object device) : base(device) { }
    }

    public class JobConfigurationUI : ObjectUI
    {
        public JobConfigurationUI(DiagramJob job) : base(job == null ? null : job.station) { }
    }
}
