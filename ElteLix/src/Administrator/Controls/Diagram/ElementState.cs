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
        Empty,
        // The names the overview diagram uses for the states above.
        Unselected = Normal,
        Droppable = DragTarget,
        Ignore = Normal
    }
}
