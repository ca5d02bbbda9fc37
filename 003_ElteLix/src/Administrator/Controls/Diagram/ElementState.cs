namespace ElteLix.Administrator.Controls.Diagram {
    public enum ElementState {
        Normal,
        Hover,
        Pushed,
        Disabled,
        DragSource,
        DragTarget,
        Selected,
        ActiveSelected,
        Empty
    }
}
