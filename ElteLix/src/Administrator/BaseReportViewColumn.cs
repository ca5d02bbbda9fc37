/*
 * Layout state for one report view column: its width, position index, visibility and enabled flag,
 * plus an abstract name and tooltip.
 */
using System;

namespace ElteLix.Administrator {
    [CLSCompliant(true)]
    public abstract class BaseReportViewColumn {
        public int Width;
        public int Index;
        public bool Visible;
        public bool Enabled;

        public abstract string GetName();
        public abstract string GetToolTip();

        protected BaseReportViewColumn() {
        }
    }
}
