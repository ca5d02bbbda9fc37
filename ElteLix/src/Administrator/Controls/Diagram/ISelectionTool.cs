/*
 * Contract for a mouse-driven tool bound to a Canvas view. It takes down, move, up and wheel
 * events, each with an element, draws itself on a Graphics, and raises Complete; MouseDown returns
 * a Boolean.
 */
namespace ElteLix.Administrator.Controls.Diagram {
    using System;
    using System.Windows.Forms;

    public interface ISelectionTool {
        Canvas View { get; set; }

        event EventHandler Complete;

        void Reset();
        Boolean MouseDown(MouseEventArgs e, Element element);
        void MouseMove(MouseEventArgs e, Element element);
        void MouseUp(MouseEventArgs e, Element element);
        void MouseWheel(MouseEventArgs e, Element element);
        void Draw(System.Drawing.Graphics graphics);
    }
}
