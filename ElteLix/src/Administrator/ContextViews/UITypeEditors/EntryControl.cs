/*
 * The dialog in which the obscure string editor takes a secret twice: a title, an entry and a
 * confirmation box, an error line and an accept button. The editor checks the two entries and
 * closes the dialog itself.
 */
namespace ElteLix.Administrator.ContextViews.UITypeEditors
{
    using System;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;

    internal class EntryControl : Form
    {
        public Label errorLabel;

        public EntryControl(IWindowsFormsEditorService editorService)
        {
            var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true };
            this.EntryBox = new EntryBoxPanel(this, layout);
            this.errorLabel = new Label { AutoSize = true, ForeColor = System.Drawing.Color.Red };
            layout.Controls.Add(this.errorLabel);
            layout.Controls.Add(this.EntryBox.AcceptButton);
            this.Controls.Add(layout);
            this.AcceptButton = this.EntryBox.AcceptButton;
            this.AutoSize = true;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
        }

        public EntryBoxPanel EntryBox { get; private set; }

        public Action<string> SetErrorMessage;

        /// <summary>Whether the user entered a new value that both boxes agree on.</summary>
        public bool ValueModified { get; set; }

        internal class EntryBoxPanel
        {
            private readonly Form form;

            public EntryBoxPanel(Form form, Control container)
            {
                this.form = form;
                this.Title = new Label { AutoSize = true };
                this.Entry = new EntryField(container);
                this.Confirm = new EntryField(container);
                this.AcceptButton = new Button { Text = "OK" };
                container.Controls.Add(this.Title);
                container.Controls.SetChildIndex(this.Title, 0);
            }

            public Label Title { get; private set; }

            public EntryField Entry { get; private set; }

            public EntryField Confirm { get; private set; }

            public Button AcceptButton { get; private set; }

            public void Close()
            {
                this.form.DialogResult = DialogResult.OK;
                this.form.Close();
            }
        }

        internal class EntryField
        {
            private readonly Label label = new Label { AutoSize = true };
            private readonly TextBox textBox = new TextBox { UseSystemPasswordChar = true, Width = 200 };

            public EntryField(Control container)
            {
                container.Controls.Add(this.label);
                container.Controls.Add(this.textBox);
            }

            public string Label
            {
                get { return this.label.Text; }
                set { this.label.Text = value; }
            }

            public string String
            {
                get { return this.textBox.Text; }
                set { this.textBox.Text = value; }
            }
        }
    }
}
