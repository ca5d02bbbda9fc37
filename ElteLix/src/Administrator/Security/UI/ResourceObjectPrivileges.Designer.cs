namespace ElteLix.Administrator.Security.UI
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;

    partial class ResourceObjectPrivileges
    {
        /// <summary>The privileges (the columns of the role privilege table) the panel offers.</summary>
        private static readonly string[] PrivilegeNames = { "AD", "VW", "AP", "DL", "CH" };

        /// <summary>The resource privilege the panel shows.</summary>
        internal ResourcePrivilege ResourcePrivilege
        {
            set {
                if (value != null)
                    UpdatePrivileges(new[] { value });
            }
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.groupBox1 = new GroupBox();
            this.objectPrivilegesPanel = new FlowLayoutPanel();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // objectPrivilegesPanel
            // 
            this.objectPrivilegesPanel.Dock = DockStyle.Fill;
            this.objectPrivilegesPanel.Name = "objectPrivilegesPanel";
            this.objectPrivilegesPanel.TabIndex = 0;
            foreach (string privilege in PrivilegeNames)
            {
                CheckBox checkBox = new CheckBox();
                checkBox.AutoSize = true;
                checkBox.Name = "checkBox" + privilege;
                checkBox.Text = privilege;
                checkBox.CheckedChanged += this.ResourceObjectPrivileges_CheckedChanged;
                this.objectPrivilegesPanel.Controls.Add(checkBox);
            }
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.objectPrivilegesPanel);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // ResourceObjectPrivileges
            // 
            this.Controls.Add(this.groupBox1);
            this.Name = "ResourceObjectPrivileges";
            this.Size = new System.Drawing.Size(300, 80);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }

    /// <summary>A check box drawn as a button that stays pressed.</summary>
    public class ToggleButton : CheckBox
    {
        public ToggleButton()
        {
            Appearance = Appearance.Button;
        }
    }

    /// <summary>An inherited privilege must be overridden before it can be changed.</summary>
    public class ForcedOverridePropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public ForcedOverridePropertyChangedEventArgs(string privilege, object parent) : base("ForcedOverride")
        {
            Privilege = privilege;
            Parent = parent;
        }

        public string Privilege { get; private set; }

        public object Parent { get; private set; }
    }

    /// <summary>Cancels a change in a view after the user has been warned.</summary>
    public class ContextViewWarningException : System.Exception
    {
        public ContextViewWarningException(string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>A role must be chosen for a privilege.</summary>
    public class MustSelectRolePropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public MustSelectRolePropertyChangedEventArgs(string message, string role) : base("MustSelectRole")
        {
            Message = message;
            Role = role;
        }

        public string Message { get; private set; }

        public string Role { get; private set; }
    }
}

namespace ElteLix.Administrator.ContextViews.Generic.Extensions
{
    using System;
    using System.Collections.Generic;

    /// <summary>Runs an action on every item of a sequence.</summary>
    public static class EnumerableExtensions
    {
        /// <summary>Runs the action on each item at once and returns the items.</summary>
        public static IEnumerable<T> ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            List<T> items = new List<T>(source);
            foreach (T item in items)
                action(item);
            return items;
        }
    }
}
