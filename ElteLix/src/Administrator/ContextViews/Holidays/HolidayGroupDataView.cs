/*
 * Provides the holiday group list view with a Calendar Import action. AddActions builds the menu
 * item and registers it with the context actions, and UpdateActions enables it only while the task
 * pad has at least one selection. Choosing the action opens a file dialog for a single iCalendar
 * file and reads it through the DevExpress importer into a scheduler storage that lives only for
 * that call. It then raises DataChanged so the view reloads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using Microsoft.ManagementConsole;
using System.Management;
using ElteLix.Administrator.Security;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraScheduler.iCalendar;
using DevExpress.XtraScheduler;
using System.IO;
using ElteLix.Library.Utility;
using System.Diagnostics.CodeAnalysis;
using ElteLix.Uniprint.BaseComClient;


namespace ElteLix.Administrator.ContextViews.Holidays
{
    [ToolboxItem(false)]
    internal class HolidayGroupDataView : DataObjectView
    {
        private DevExpress.XtraScheduler.SchedulerStorage schedulerStorage1;

        /// <summary>
        /// Passes HolidayGroup to the base view as the type of object this view lists.
        /// </summary>
        public HolidayGroupDataView()
            : base(typeof(HolidayGroup))
        {
            
        }

        public override void Initialize(FormView parentSelectionFormView)
        {
            base.Initialize(parentSelectionFormView);
        }

        public override void UpdateActions()
        {
            base.UpdateActions();
            // Any() stops at the first selected item, and with nothing selected the import stays
            // disabled. AddActions must have run first, or CalendarImportAction is still null
            // here.
            CalendarImportAction.Enabled = SelectedObjects().Any();
        }

        public ContextViewMenuItem CalendarImportAction { get; set; }

        public override void AddActions()
        {
            base.AddActions();
            CalendarImportAction = new ContextViewMenuItem(
                    "Calendar Import...",
                    "Import a list a holiday dates from Microsoft Outlook or an iCalendar file.",
                    System.Windows.Forms.Shortcut.None,
                    new EventHandler(CalendarImport)
                    );
            this.ContextActions.Add(CalendarImportAction);
        }

        /// <summary>
        /// Supports importing holiday dates using DevEx Scheduler so we only have to support a single Outlook file format (not a mixture of a .ics and an .msg if it was exported from Outlook)
        /// </summary>
        private void CalendarImport(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.AddExtension = true;
                ofd.DefaultExt = ".ics";
                ofd.Multiselect = false;
                ofd.ValidateNames = true;
                ofd.Title = "Import Holiday File";
                ofd.Filter = "iCalendar Files|*.ics|All files|*.*";
                // Only an OK result continues; cancelling leaves the view untouched and skips
                // DataChanged.
                if (DialogResult.OK == ofd.ShowDialog())
                {
                    // The storage is disposed when this using block ends, so appointments read
                    // into it don't outlive the call.
                    using (SchedulerStorage ss = new SchedulerStorage())
                    {
                        iCalendarImporter importer = new iCalendarImporter(ss);
                        importer.CalendarStructureCreated += new iCalendarStructureCreatedEventHandler(importer_CalendarStructureCreated);
                        importer.Import(ofd.FileName);
                    }
                    // Runs after every confirmed import so the view reloads its data.
                    DataChanged(null, null);
                }
            }
        }

        private IEnumerable<HolidayGroup> SelectedObjects()
        {
            // Cast is lazy: each item is checked only when it is enumerated, and an item that
            // isn't a HolidayGroup throws InvalidCastException at that point.
            return this.TaskPad.SelectedObjects.Cast<HolidayGroup>();
        }

        private void importer_CalendarStructureCreated(object sender, iCalendarStructureCreatedEventArgs e)
        {
        }
    }
}
