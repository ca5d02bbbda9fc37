using System;
using System.Linq.Expressions;
using System.Windows.Forms;

namespace ElteLix.Administrator.ContextViews.SystemSettings
{
    internal static class ControlBindingExtensions
    {
        /// <summary>Binds the control's property (c => c.Visible) to the source's current value, converted for the property.</summary>
        public static void Bind<TControl>(this TControl control, Expression<Func<TControl, bool>> property, BindingSource source, Func<object, bool> convert)
            where TControl : Control
        {
            Binding binding = new Binding(((MemberExpression)property.Body).Member.Name, source, null, true);
            binding.Format += (sender, e) => e.Value = convert(e.Value);
            control.DataBindings.Add(binding);
        }
    }
}
