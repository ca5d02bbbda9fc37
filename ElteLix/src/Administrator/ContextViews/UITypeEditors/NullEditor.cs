using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.Controls;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// Simple UiTypeEditor that presents a modal edit style for properties
    /// whose value is not edited by the editor itself.
    /// </summary>
    class NullEditor : UITypeEditor
    {
        public NullEditor()
            : base()
        { }

        /// <summary>
        /// Easy overriddable method that returns <code>UITypeEditorEditStyle.Modal</code>
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }
    }
}
