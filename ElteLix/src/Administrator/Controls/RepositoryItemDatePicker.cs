/*
 * Holds the settings behind the DatePicker editor and registers the pair with DevExpress under the
 * name DatePicker, together with the stock date-edit view info and painter. Beyond the inherited
 * date-edit settings, it adds an IsSqlDate flag, which DatePicker reads when a value changes. It
 * also adds a lazily created read-only appearance whose changes raise OnPropertiesChanged. Assign
 * copies these extra settings between instances, and DestroyAppearances disposes the read-only
 * appearance along with the inherited ones.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.Utils;
using DevExpress.Utils.Serializing;

namespace ElteLix.Administrator.Controls
{
    /// <summary>
    /// The attribute names Register as the method DevExpress calls to add this repository item to
    /// the editor registry.
    /// </summary>
    [UserRepositoryItem("Register")]
    public class RepositoryItemDatePicker : RepositoryItemDateEdit
    {
        internal const string EditorName = "DatePicker";

        private bool isSqlDate;
        private AppearanceObject appearanceReadOnly;

        static RepositoryItemDatePicker()
        {
            Register();
        }

        public override void Assign(RepositoryItem item)
        {
            // BeginUpdate and EndUpdate group the copied settings into one change notification.
            // The finally block keeps EndUpdate paired even when the method returns early for a
            // source of another type.
            BeginUpdate();
            try
            {
                base.Assign(item);
                
                RepositoryItemDatePicker source = item as RepositoryItemDatePicker;
                // A source that is not a RepositoryItemDatePicker contributes only the inherited
                // settings.
                if (source == null)
                {
                    return;
                }

                AppearanceReadOnly.Assign(source.AppearanceReadOnly);
                this.isSqlDate = source.IsSqlDate;
            }
            finally
            {
                EndUpdate();
            }
        }

        protected override void DestroyAppearances()
        {
            if (this.appearanceReadOnly != null)
            {
                this.appearanceReadOnly.Dispose();
            }
            // Clearing the field lets the AppearanceReadOnly getter build a fresh object if it is
            // read again.
            this.appearanceReadOnly = null;
            base.DestroyAppearances();
        }

        public override string EditorTypeName
        {
            get { return EditorName; }
        }

        public static void Register()
        {
            Image image = null;
            
            // This registration links EditorName to DatePicker and to this class, which is what
            // lets DatePicker cast its Properties to RepositoryItemDatePicker.
            EditorRegistrationInfo.Default.Editors.Add(
                new EditorClassInfo(
                    EditorName, 
                    typeof(DatePicker), 
                    typeof(RepositoryItemDatePicker),
                    typeof(DateEditViewInfo), 
                    new DateEditPainter(), 
                    true, 
                    image));
        }

        public override AppearanceObject Appearance
        {
            get { return base.Appearance; }
        }

        [
            Category(CategoryName.Appearance),
            Description("Gets the appearance settings used to paint the editor when it's read-only."),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        ]
        public virtual AppearanceObject AppearanceReadOnly
        {
            get
            {
                if(this.appearanceReadOnly == null)
                {
                    this.appearanceReadOnly = new AppearanceObject();
                    // Any change to the appearance raises OnPropertiesChanged, so editors using
                    // these settings pick it up.
                    this.appearanceReadOnly.Changed += delegate { OnPropertiesChanged(); };
                }
                return this.appearanceReadOnly;
            }
        }

        private void ResetAppearanceReadOnly()
        {
            // The check avoids creating an appearance object only to reset it.
            if(ShouldSerializeAppearanceReadOnly())
                AppearanceReadOnly.Reset();
        }

        private bool ShouldSerializeAppearanceReadOnly()
        {
            // Once the appearance exists it is always serialized, even if every setting is still
            // at its default.
            return this.appearanceReadOnly != null;
        }

        /// <summary>
        /// DefaultValue only tells the designer which value to leave out of generated code and show
        /// as unmodified; it does not set the value.
        /// </summary>
        [DefaultValue(BorderStyles.Style3D)]
        public override BorderStyles BorderStyle
        {
            get { return base.BorderStyle; }
            set { base.BorderStyle = value; }
        }

        [DefaultValue(BorderStyles.Style3D)]
        public override BorderStyles ButtonsStyle
        {
            get { return base.ButtonsStyle; }
            set { base.ButtonsStyle = value; }
        }

        [
            Description("Determines whether the value represented by the control is intended to be stored in an SQL database."),
            DefaultValue(true),
            Category(".Evritro")
        ]
        public virtual bool IsSqlDate
        {
            get
            {
                return this.isSqlDate;
            }
            set
            {
                this.isSqlDate = value;
            }
        }

        [DefaultValue(false)]
        public override bool ReadOnly
        {
            get
            {
                return base.ReadOnly;
            }
            set
            {
                base.ReadOnly = value;
            }
        }

        [DefaultValue(false)]
        public override bool ShowClear
        {
            get
            {
                return base.ShowClear;
            }
            set
            {
                base.ShowClear = value;
            }
        }

        [DefaultValue(TextEditStyles.HideTextEditor)]
        public override TextEditStyles TextEditStyle
        {
            get
            {
                return base.TextEditStyle;
            }
            set
            {
                base.TextEditStyle = value;
            }
        }
    }
}
