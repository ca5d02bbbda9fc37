/*
 * Modal UI type editor that edits a string path with an OpenFileDialog set up from the property's
 * FilenameSelectorAttribute, returning the chosen file, or the original value on cancel.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using ElteLix.Administrator.Properties;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// This class provides a UITypeEditor for managing filenames.
    /// It is active when the Filename attribute is applied to a property.
    /// </summary>
    /// <example>
    /// [Editor(typeof(FilenameEditor), typeof(UITypeEditor))]
    /// public string Filename { get; set; }
    /// </example>
    class FilenameEditor : UITypeEditor
    {
        public FilenameEditor()
        {
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context){
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
            string title = string.Empty;
            bool checkFileExists = false;
            string filter = string.Empty;

            // context and its PropertyDescriptor must not be null. Without the attribute the
            // dialog opens with no title, no filter and no check that the file exists.
            FilenameSelectorAttribute filenameSelectorAttribute = (FilenameSelectorAttribute)context.PropertyDescriptor.Attributes[typeof(FilenameSelectorAttribute)];
            if (filenameSelectorAttribute != null)
            {
                title = filenameSelectorAttribute.Title;
                filter = filenameSelectorAttribute.Filter;
                checkFileExists = filenameSelectorAttribute.CheckFileExists;
            }

            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.AddExtension = true;
                dialog.AutoUpgradeEnabled = true;
                dialog.CheckFileExists = checkFileExists;
                dialog.Filter = filter;
                dialog.Multiselect = false;
                // The current value must be a string or null. The same path seeds both the file
                // name and the starting folder, and RestoreDirectory puts the working directory
                // back afterwards.
                dialog.FileName = (String)value;
                dialog.InitialDirectory = (String)value;
                dialog.RestoreDirectory = true;
                dialog.Title = title;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    value = dialog.FileName;
                }
            }

            // Any result other than OK returns the value unchanged.
            return value;
        }
    }
}
