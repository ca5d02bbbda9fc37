using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ElteLix.Administrator.Tests
{
    /// <summary>
    /// Answers each modal dialog that opens while it is in use, once the dialog has appeared (its message loop is idle
    /// with it open), and counts them.
    /// </summary>
    public sealed class DialogAnswer : IDisposable
    {
        private readonly DialogResult answer;
        private readonly HashSet<Form> seen = new HashSet<Form>(System.Windows.Forms.Application.OpenForms.Cast<Form>());

        public DialogAnswer(DialogResult answer)
        {
            this.answer = answer;
            System.Windows.Forms.Application.Idle += this.OnIdle;
        }

        /// <summary>The titles and texts of the dialogs answered, in turn.</summary>
        public List<string> Answered { get; } = new List<string>();

        private void OnIdle(object sender, EventArgs e)
        {
            foreach (Form dialog in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && this.seen.Add(f)).ToList())
            {
                this.Answered.Add(dialog.Text + ": " + string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text)));
                dialog.DialogResult = this.answer;
            }
        }

        public void Dispose()
        {
            System.Windows.Forms.Application.Idle -= this.OnIdle;
        }
    }
}
