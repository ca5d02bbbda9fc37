/*
 * Animation lifecycle: Begin with a panel, then FrameTick and Render, then End. The animation also
 * exposes a clip path.
 */
namespace ElteLix.Administrator.Controls {
    using System.Drawing;

    public interface IAnimation {
        void Begin(AnimationPanel animationPanel);
        void FrameTick();
        void Render(Graphics graphics);
        void End();
        System.Drawing.Drawing2D.GraphicsPath ClipPath { get; }
    }
}
