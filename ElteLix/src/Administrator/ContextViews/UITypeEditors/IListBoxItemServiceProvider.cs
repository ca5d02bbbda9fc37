namespace ElteLix.Administrator.ContextViews.UITypeEditors {
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    /// <summary>The service a property grid gives its editors: the console's list of the data objects of a type.</summary>
    public interface IListBoxItemServiceProvider {
        IList GetListItems(Type type);
    }

    /// <summary>The lists the console keeps (BindingListCache), as the console's property grid serves them.</summary>
    public class ListBoxItemServiceProvider : IListBoxItemServiceProvider {
        public IList GetListItems(Type type) {
            return BindingListCache.Cache.Populate(type);
        }
    }

    public static class ServiceProviderExtensions {
        /// <summary>
        /// The service of the type. Mono's property grid hands an editor no service but its drop-down service (a control
        /// of the grid), so the grid's own site is asked next, as the .NET grid does.
        /// </summary>
        public static T GetService<T>(this IServiceProvider provider) where T : class {
            T service = provider.GetService(typeof(T)) as T;
            Control control = provider.GetService(typeof(IWindowsFormsEditorService)) as Control;
            while (service == null && control != null && !(control is System.Windows.Forms.PropertyGrid))
                control = control.Parent;
            return service ?? (control == null || control.Site == null ? null : control.Site.GetService(typeof(T)) as T);
        }
    }
}
