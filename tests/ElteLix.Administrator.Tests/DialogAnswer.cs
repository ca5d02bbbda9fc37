using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ElteLix.Administrator.Tests
{
    /// <summary>
    /// Answers each modal dialog that opens on this thread while it is in use, as soon as the dialog has appeared (a
    /// timer looks for one on each tick of the thread's message loops, a dialog's own included), and counts them.
    /// </summary>
    public sealed class DialogAnswer : IDisposable
    {
        private readonly DialogResult answer;
        private readonly Action<Form> fill;
        private readonly HashSet<Form> seen = new HashSet<Form>(System.Windows.Forms.Application.OpenForms.Cast<Form>());
        private readonly Timer look = new Timer { Interval = 20 };

        /// <param name="fill">What the user enters in each dialog before answering it.</param>
        public DialogAnswer(DialogResult answer, Action<Form> fill = null)
        {
            this.answer = answer;
            this.fill = fill;
            this.look.Tick += this.OnTick;
            this.look.Start();
        }

        /// <summary>The titles and texts of the dialogs answered, in turn.</summary>
        public List<string> Answered { get; } = new List<string>();

        private void OnTick(object sender, EventArgs e)
        {
            foreach (Form dialog in System.Windows.Forms.Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && this.seen.Add(f)).ToList())
            {
                this.Answered.Add(dialog.Text + ": " + string.Join(" ", dialog.Controls.Cast<Control>().Select(c => c.Text)));
                this.fill?.Invoke(dialog);
                dialog.DialogResult = this.answer;
            }
        }

        public void Dispose()
        {
            this.look.Dispose();
        }
    }
}
