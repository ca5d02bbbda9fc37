namespace ElteLix.Administrator.Interfaces {
    using System;

    public interface IPropertyControl
    {
        // Property to use when populating the changed property
        BaseProperty Property { get; set; }

        // Has the Control Been Modified
        Boolean Modified { get; }

        // Text for transaction labels
        string Text { get; }

        void PopulateControl();
        Boolean ValidateProperty(Boolean ShowError);
    }
}
