/*
 * Extends the title control with a settable ScopeNode reference and a stats label. RecordCount
 * formats the label text from the total and filtered record counts.
 */
using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole;

namespace ElteLix.Administrator
{
	public partial class ScopeNodeTitleControl : TitleControl
	{
		protected bool bUserLargeIcons = false;


		private ScopeNode _scopeNode;
        private System.ComponentModel.IContainer components;

        public ScopeNodeTitleControl() : base()
		{
            InitializeComponent();
			bUserLargeIcons = false;

        }

        public virtual ScopeNode ScopeNode
        {
            get { return (_scopeNode); }
            set { _scopeNode = value; }
        }

        public void RecordCount(int totalRecords, int filteredRecords)
        {
            // Total is passed as format argument 0 and filtered as argument 1 of
            // Strings.TitleStatsFormat.
            lblStats.Text = String.Format(Strings.TitleStatsFormat, totalRecords, filteredRecords);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
