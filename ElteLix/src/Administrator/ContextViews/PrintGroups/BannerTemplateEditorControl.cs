/*
 * Drop-down control that holds a banner template string, shown and edited in a multiline text box,
 * with buttons to load it from or save it to a .bnr file through Parser. The template field and
 * the modified flag are its shared state: the Template setter, a file load or typing into the box
 * update the text, but only a load or a user edit sets modified. BannerTemplateEditor reads
 * Modified to choose between this template and the original property value.
 */
using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.PrintGroups
{
    public class BannerTemplateEditorControl : BaseEditorControl
    {
        #region Fields
        string template;
        bool modified;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox StatusText;
        private System.Windows.Forms.Button SaveButton;
        private System.Windows.Forms.Button LoadButton;
        #endregion
        #region Constructors
        public BannerTemplateEditorControl()
            : this(null)
        {
        }

        public BannerTemplateEditorControl(IWindowsFormsEditorService editorService)
            : base(editorService)
        {
            InitializeComponent();
        }
        #endregion

        #region Properties
        public string Template
        {
            get { return template; }
            // Assigning Text in code leaves the TextBox's own Modified flag false, so
            // StatusText_TextChanged ignores this change and the value is not marked as edited.
            set { template = value; StatusText.Text = template; }
        }
        #endregion

        #region Methods
        void LoadButton_Click(object sender, EventArgs e)
        {
            var dlg = new OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.CheckPathExists = true;
            dlg.DefaultExt = "bnr";
            dlg.DereferenceLinks = true;
            dlg.Filter = "Banner Templates (*.bnr)|*.bnr";

            if(dlg.ShowDialog() == DialogResult.OK)
            {
                template = Parser.Load(dlg.FileName);

                // A null result from Parser.Load leaves the text box and the modified flag as they
                // were.
                if(template != null)
                {
                    StatusText.Text = template;
                    modified = true;
                }
            }
            dlg.Dispose();
        }

        void SaveButton_Click(object sender, EventArgs e)
        {
            var dlg = new SaveFileDialog();
            dlg.CheckPathExists = true;
            dlg.DefaultExt = "bnr";
            dlg.DereferenceLinks = true;
            dlg.Filter = "Banner Templates (*.bnr)|*.bnr";

            if(dlg.ShowDialog() == DialogResult.OK)
            {
                // Saving writes whatever is in the box and copies it into template, but does not
                // set modified; a failed save only shows a message.
                template = StatusText.Text;
                if(!Parser.Save(template, dlg.FileName))
                {
                    MessageBox.Show("Unable to save banner template file.");
                }
            }
            dlg.Dispose();
        }

        void StatusText_TextChanged(object sender, EventArgs e)
        {
            // TextBox.Modified is true only after user edits, which keeps setter-driven text
            // changes from counting as edits.
            if(StatusText.Modified)
            {
                template = StatusText.Text;
                modified = true;
            }
        }
        #endregion


        /// <summary>
        /// When this stays false, BannerTemplateEditor.Value returns the original value unchanged.
        /// </summary>
        public override bool Modified 
        {
            get { return modified; }
            set { modified = value; }
        }

        protected override void Dispose( bool disposing )
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.StatusText = new System.Windows.Forms.TextBox();
            this.SaveButton = new System.Windows.Forms.Button();
            this.LoadButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // StatusText
            // 
            this.StatusText.AccessibleName = "StatusText";
            this.StatusText.AccessibleDescription = "Technician Editor Status Text";
            this.StatusText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.StatusText.Location = new System.Drawing.Point(2, 2);
            this.StatusText.Multiline = true;
            this.StatusText.Name = "StatusText";
            this.StatusText.TabIndex = 0;
            this.StatusText.Size = new System.Drawing.Size(378, 264);
            this.StatusText.TextChanged += new System.EventHandler(this.StatusText_TextChanged);

            // 
            // SaveButton
            // 
            this.SaveButton.AccessibleName = "Save Button";
            this.SaveButton.Location = new System.Drawing.Point(2, 268);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(184, 24);
            this.SaveButton.TabIndex = 2;
            this.SaveButton.Text = "Save To File";
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // LoadButton
            // 
            this.LoadButton.AccessibleName = "Load Button";
            this.LoadButton.Location = new System.Drawing.Point(196, 268);
            this.LoadButton.Name = "LoadButton";
            this.LoadButton.Size = new System.Drawing.Size(184, 24);
            this.LoadButton.TabIndex = 1;
            this.LoadButton.Text = "Load From File";
            this.LoadButton.Click += new System.EventHandler(this.LoadButton_Click);
            // 
            // BannerTemplateEditorControl
            // 
            this.AccessibleName = "BannerTemplateEditorControl";
            this.AccessibleDescription = "A control for editing button labels";
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.StatusText);
            this.Controls.Add(this.SaveButton);
            this.Controls.Add(this.LoadButton);
            this.Name = "BannerTemplateEditorControl";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
