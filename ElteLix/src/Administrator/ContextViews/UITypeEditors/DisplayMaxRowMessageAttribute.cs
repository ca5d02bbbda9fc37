/*
 * Property-level flag that ConstraintsEditor.SetupEntryControl reads to decide whether the
 * constraints editor shows its row-limit warning. The parameterless form and the editor's own
 * default both mean show, so only an explicit false hides it.
 */
using System;

namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    /// <summary>
    /// This is used to indicate whether an editor should display a message notifying the
    /// user that the server can only return 1000 or less rows of data.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    class DisplayMaxRowMessageAttribute : Attribute
    {
        bool show;

        public DisplayMaxRowMessageAttribute( bool show )
        {
            this.show = show;
        }

        public DisplayMaxRowMessageAttribute()
        {
            this.show = true;
        }

        public bool Show
        {
            get
            {
                return show;
            }

            set
            {
                show = value;
            }
        }
    }
}
