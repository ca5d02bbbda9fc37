using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.Users;

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    public class BannerTemplateEditor : BaseUITypeEditor
    {
        #region Overriden Members
        /// <summary>
        /// Constructor
        /// </summary>
        public BannerTemplateEditor()
            : base(typeof(BannerTemplateEditorControl))
        {
		}

		public override bool IsDropDownResizable
		{
			get
			{
				return true;
			}
		}

		/// <summary>
        /// Determines the value representation style, either modal, drop-down, or none.
        /// </summary>
        /// <remarks>
        /// If the drop-down style is used the <see cref="System.Drawing.Design.UITypeEditor.EditValue(System.ComponentModel.ITypeDescriptorContext,System.IServiceProvider,System.Object)"/>
        /// method is called when the drop-down portion of the property is clicked.
        /// </remarks>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        /// <summary>
        /// Setup the control with the appropriate value
        /// </summary>
        public override void SetupEntryControl(Control control, ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            var bannerTemplateEditorControl = control as BannerTemplateEditorControl;
            bannerTemplateEditorControl.Template = value as string;
        }

        /// <summary>
        /// Get/Set the value of the control
        /// </summary>
        public override object Value(Control control, object originalValue)
        {
            var bannerTemplateEditorControl = control as BannerTemplateEditorControl;
            return bannerTemplateEditorControl.Modified 
                ? bannerTemplateEditorControl.Template 
                : originalValue;
        }
        #endregion
    }
}
