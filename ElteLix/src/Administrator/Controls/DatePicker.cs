/*
 * Provides a DevExpress date editor that is registered under its own editor name and exposes its
 * Properties as RepositoryItemDatePicker. When IsSqlDate is set, it maps an empty DateTime to the
 * smallest SQL datetime before the value is committed. The static constructor registers the
 * repository item, so the name returned by EditorTypeName resolves to that class.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;

namespace ElteLix.Administrator.Controls
{
    [ToolboxBitmap(typeof(DateEdit))]
    public partial class DatePicker : DateEdit
    {
        static DatePicker()
        {
            RepositoryItemDatePicker.Register();
        }

        public DatePicker()
        {
        }

        protected override void InitializeDefaultProperties()
        {
            // Date parsing and display follow the culture of the thread that initializes the
            // editor.
            Properties.Mask.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            Properties.Mask.MaskType = MaskType.DateTimeAdvancingCaret;
            Properties.Mask.UseMaskAsDisplayFormat = true;
            Properties.Mask.BeepOnError = true;
        }

        /// <summary>
        /// The substitution only applies to boxed DateTime values. DateTime.MinValue lies below the
        /// range SqlDateTime accepts, so it becomes SqlDateTime.MinValue; null and values of other
        /// types pass through unchanged.
        /// </summary>
        protected override void OnEditValueChanging(ChangingEventArgs e)
        {
            if (e.NewValue != null && e.NewValue.GetType() == typeof(DateTime))
            {
                if (this.Properties.IsSqlDate 
                    && (DateTime)e.NewValue == DateTime.MinValue)
                {
                    e.NewValue = System.Data.SqlTypes.SqlDateTime.MinValue.Value;
                }
            }
            base.OnEditValueChanging(e);
        }

        [DefaultValue(BorderStyles.Style3D)]
        public override BorderStyles BorderStyle
        {
            get { return base.BorderStyle; }
            set { base.BorderStyle = value; }
        }

        protected override bool CanShowPopup
        {
            get { return base.CanShowPopup; }
        }

        public override string EditorTypeName
        {
            get { return RepositoryItemDatePicker.EditorName; }
        }

        [
            Category(CategoryName.Properties),
            Description("Gets settings specific to the DatePicker editor."),
            DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public new RepositoryItemDatePicker Properties
        {
            get { return (RepositoryItemDatePicker)base.Properties; }
        }
    }
}
