using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using ElteLix.Administrator.ContextViews.AccessTimes;

namespace ElteLix.Administrator.ContextViews.AccessTimes
{
    /// <summary>
    /// Provides UI edit support for the <see cref="AccessTimeBlockList"/> class.
    /// </summary>
    class AccessTimeEditorControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private AccessTimeDayView accessTimeDayView1;

        public event EventHandler ValueEdited
        {
            add { accessTimeDayView1.ValueEdited += value; }
            remove { accessTimeDayView1.ValueEdited -= value; }
        }

        /// <summary>
        /// Designer control initialization.
        /// </summary>
        public AccessTimeEditorControl()
        {
            InitializeComponent();
        }

        public bool IsReadOnly
        {
            get { return !accessTimeDayView1.ViewEnabled; }
            set
            {
                accessTimeDayView1.ViewEnabled = !value;
            }
        }

        /// <summary>
        /// Loads a set of <see cref="AccessTimeBlock"/> instances into the UI for editing.
        /// </summary>
        /// <param name="accessTimeList">The collection of <see cref="AccessTimeBlock"/> instances.</param>
        public void PopulateData(AccessTimeBlockList accessTimeList)
        {
            try
            {
                if (accessTimeList != null)
                {
                    foreach (AccessTimeBlock block in accessTimeList)
                    {
                        accessTimeDayView1.addBlock(block);
                    }
                    accessTimeDayView1.Refresh();
                }
                else
                {
                    Debug.WriteLine("AccessTimeEditorControl.PopulateData: accessTimeList was null");
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Gets the UI data as a collection of <see cref="AccessTimeBlock"/> instances.
        /// </summary>
        public List<AccessTimeBlock> GetAccessTimeBlockList()
        {
            List<AccessTimeBlock> accessTimeBlockList = new List<AccessTimeBlock>();

            AccessTimeElement root = accessTimeDayView1.Root;
            if (root != null)
            {
                foreach (AccessTimeElement dayElement in root.Children)
                {
                    foreach (AccessTimeElement element in dayElement.Children)
                    {
                        if (element.EntryType == AccessTimeElement.AccessTimeEntryType.Start)
                        {
                            accessTimeBlockList.Add(new AccessTimeBlock(element.StartDay, element.TimeOfDay, ((AccessTimeElement)element.Children[0]).TimeOfDay));
                        }
                    }
                }
            }

            return accessTimeBlockList;
        }

        /// <summary>
        /// Cleans up the control on exit.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
            }
            finally
            {
                base.Dispose(disposing);
            }
        }
        #region UI initialize Designer code.

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.accessTimeDayView1 = new ElteLix.Administrator.ContextViews.AccessTimes.AccessTimeDayView();
            this.SuspendLayout();
            // 
            // accessTimeDayView1
            // 
            this.accessTimeDayView1.Enabled = false;
            this.accessTimeDayView1.Location = new System.Drawing.Point(0, 0);
            this.accessTimeDayView1.Name = "accessTimeDayView1";
            this.accessTimeDayView1.Size = new System.Drawing.Size(416, 376);
            this.accessTimeDayView1.TabIndex = 0;
            // 
            // AccessTimeEditorControl
            // 
            this.Controls.Add(this.accessTimeDayView1);
            this.Name = "AccessTimeEditorControl";
            this.Size = new System.Drawing.Size(416, 376);
            this.ResumeLayout(false);

        }


        #endregion
    }
}
