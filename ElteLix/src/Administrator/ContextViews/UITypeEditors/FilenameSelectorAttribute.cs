/*
 * Settings for FilenameEditor's OpenFileDialog, at most one per property. The constructor loads
 * the title and filter from localized resources and requires the chosen file to exist; named
 * arguments on the attribute can override any of the three.
 */
using System;
using ElteLix.Administrator.Properties;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// This attribute class provides some information that the FilenameEditor attribute can use.
    /// [Editor(typeof(FilenameEditor), typeof(UITypeEditor))]
    /// public string Filename { get; set; }
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    class FilenameSelectorAttribute : Attribute
    {
        string title;
        string filter;
        bool checkFileExists;

        public FilenameSelectorAttribute()
        {
            this.title = Resources.strings.FILENAME_EDITOR_DEFAULT_TITLE;
            // The filter is assigned to the dialog's Filter unchanged, so it must use the
            // description|pattern form that OpenFileDialog expects.
            this.filter = Resources.strings.FILENAME_EDITOR_DEFAULT_EXTENSION;
            this.checkFileExists = true;
        }

        public string Title
        {
            get { return this.title; }
            set { this.title = value; }
        }

        public string Filter
        {
            get { return this.filter; }
            set { this.filter = value; }
        }

        public bool CheckFileExists
        {
            get { return this.checkFileExists; }
            set { this.checkFileExists = value; }
        }
    }
}
