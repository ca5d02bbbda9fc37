/*
 * Contract for stepping through a list editor's values. First and Last take only the context,
 * while Previous, Next and the prefix search NextValueStartingWith start from a given value;
 * Nullable is a read-only flag.
 */
namespace ElteLix.Administrator.ContextViews.UITypeEditors {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Drawing.Design;

    public interface IListEditorNavigation {
        Object First(ITypeDescriptorContext typeDescriptorContext);
        Object Previous(ITypeDescriptorContext typeDescriptorContext, Object value);
        Object Next(ITypeDescriptorContext typeDescriptorContext, Object value);
        Object Last(ITypeDescriptorContext typeDescriptorContext);
        Object NextValueStartingWith(ITypeDescriptorContext typeDescriptorContext, Object value, String text);
        Boolean Nullable { get; }
    }
}
