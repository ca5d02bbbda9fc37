using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>The side of a diagram element another element is joined at.</summary>
    public enum DiagramElementPosition
    {
        Top,
        Right,
        Bottom,
        Left
    }

    /// <summary>An element drawn after the previous one of a preview, joined from one side of it to a side of the new one.</summary>
    public class FollowingElementDescriptor
    {
        public FollowingElementDescriptor(DiagramElementObject diagramElementObject, bool connected, DiagramElementPosition from, DiagramElementPosition to, string linkText)
        {
            DiagramElementObject = diagramElementObject;
            Connected = connected;
            From = from;
            To = to;
            LinkText = linkText;
        }

        public DiagramElementObject DiagramElementObject { get; private set; }
        public bool Connected { get; private set; }
        public DiagramElementPosition From { get; private set; }
        public DiagramElementPosition To { get; private set; }
        public string LinkText { get; private set; }
        public bool Disabled { get; set; }
    }

    /// <summary>The following elements of a preview: the preview is drawn again whenever they change.</summary>
    public class FollowingElementDescriptorList : List<FollowingElementDescriptor>
    {
        private readonly PrintServerOverviewBusinessHandler owner;

        public FollowingElementDescriptorList(PrintServerOverviewBusinessHandler owner)
        {
            this.owner = owner;
        }

        public new void Add(FollowingElementDescriptor descriptor)
        {
            base.Add(descriptor);
            owner.Render();
        }

        public new void Clear()
        {
            base.Clear();
            owner.Render();
        }
    }

    /// <summary>Draws a preview on an overview: the Data elements side by side, then each following element joined to the one before.</summary>
    public class PrintServerOverviewBusinessHandler
    {
        private const int Gap = 40;
        private readonly PrintServerOverviewControl overviewControl;
        private DiagramElementObject[] data;

        public PrintServerOverviewBusinessHandler(PrintServerOverviewControl overviewControl)
        {
            this.overviewControl = overviewControl;
            FollowingElementDescriptors = new FollowingElementDescriptorList(this);
        }

        public DiagramElementObject[] Data
        {
            get { return data; }
            set { data = value; Render(); }
        }

        public FollowingElementDescriptorList FollowingElementDescriptors { get; private set; }

        public void Render()
        {
            var diagram = overviewControl.Diagram;
            diagram.Clear();
            DiagramElement previous = null;
            foreach (var elementObject in data ?? new DiagramElementObject[0])
                previous = Place(new DiagramElement(elementObject), previous, DiagramElementPosition.Right);
            foreach (var descriptor in FollowingElementDescriptors)
            {
                var element = new DiagramElement(descriptor.DiagramElementObject) { Enabled = !descriptor.Disabled };
                var from = previous;
                previous = Place(element, previous, descriptor.From == DiagramElementPosition.Top ? descriptor.To : descriptor.From);
                if (descriptor.Connected && from != null)
                    diagram.AddConnector(from, element);
            }
            diagram.Invalidate();
        }

        private DiagramElement Place(DiagramElement element, DiagramElement previous, DiagramElementPosition side)
        {
            if (previous != null)
                element.Location = side == DiagramElementPosition.Bottom ? new Point(previous.X, previous.Y + previous.Size.Height + Gap)
                    : new Point(previous.X + previous.Size.Width + Gap, previous.Y);
            overviewControl.Diagram.AddElement(element);
            return element;
        }
    }

    public partial class PrintServerOverviewControl
    {
        private PrintServerOverviewBusinessHandler businessHandler;

        public PrintServerOverviewBusinessHandler BusinessHandler
        {
            get { return businessHandler ?? (businessHandler = new PrintServerOverviewBusinessHandler(this)); }
        }
    }

    public partial class DiagramElementObject
    {
        /// <summary>The element's name and image.</summary>
        public object[] Data
        {
            get { return new object[] { Name, Image }; }
            set { Name = (string)value[0]; Image = (Image)value[1]; }
        }
    }
}
