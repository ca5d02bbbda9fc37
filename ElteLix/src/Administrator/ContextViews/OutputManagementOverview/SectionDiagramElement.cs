using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ElteLix.Administrator.Controls.Diagram;
using ElteLix.Library.Utility;
using Microsoft.Win32;

namespace ElteLix.Administrator.ContextViews.OutputManagementOverview
{
    /// <summary>
    /// Expandable and collapsable diagram elements.
    /// </summary>
    public class SectionDiagramElement : DiagramElement
    {
        // Whether expanded or not.
        bool expanded;

        // The default expand state, used if the corresponding registry value can't be found.
        protected bool defaultExpandedState;

        // Expand/collapse images.
        Bitmap bmpCollapseNormal;
        Bitmap bmpExpandNormal;

        // The name of the element.
        string name;

        /// <summary>
        /// Construct with the default expanded state, which is used in case a corresponding registry entry can't be found.
        /// </summary>
        /// <param name="defaultExpandedState"></param>
        public SectionDiagramElement(bool defaultExpandedState)
        {
            ColumnTypeRestricted = true;
            ColumnType = (int)DiagramColumnType.DefaultColumn;
            Alignment = DiagramElementAlignment.Left;
            DrawConnectorFrom = false;
            DrawConnectorTo = false;
            this.defaultExpandedState = defaultExpandedState;
            expanded = GetExpandedState();
            createBitmaps();
        }

        /// <summary>
        /// Called when the element is drawn in the normal state.
        /// </summary>
        /// <param name="graphics">The device context.</param>
        public override void OnDrawBackground(Graphics graphics)
        {
            base.OnDrawBackground(graphics);
            /*
             * Draw the expand/collapse indicator.
             */
            graphics.DrawImage(Expanded ? bmpCollapseNormal : bmpExpandNormal, new Point(3, 3));
        }

        /// <summary>
        /// Called to draw the element in the foreground in the normal state.
        /// </summary>
        /// <param name="graphics">The device context.</param>
        public override void OnDrawForeground(Graphics graphics)
        {
            base.OnDrawForeground(graphics);

            /*
             * Decide on the left hand text.
             */
            string left = DiagramObjectInterface == null ? Name : DiagramObjectInterface.Name;

            /*
             * Print the section name.
             */
            using (Font font = new Font("Tahoma", 15, FontStyle.Bold))
            {
                graphics.DrawString(DiagramElementObject.MakeMessage("<" + left + ">", Localization.Load("LookupLists", mapCode: "07FA0057"/* STR_NONE */)), font, Brushes.Black, new Point(18, 7));
            }
        }

        /// <summary>
        /// The name of the element.
        /// </summary>
        public string Name
        {
            get { return name; }
            protected set { name = value; }
        }

        /// <summary>
        /// Whether the section has been fully expanded or not.
        /// </summary>
        public bool Expanded
        {
            get
            {
                return expanded;
            }
            set
            {
                expanded = value;
            }
        }

        /// <summary>
        /// What the separation height should be.
        /// </summary>
        public override int SeparationHeight
        {
            get
            {
                return 48;
            }
        }

        /// <summary>
        /// Get the registry value - must override this in derived classes.
        /// </summary>
        public virtual string RegistryValue
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Read the current state from the registry.
        /// </summary>
        /// <returns></returns>
        bool GetExpandedState()
        {
            if (RegistryValue != string.Empty)
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Preferences.ConsoleSubKey))
                {
                    if (key == null)
                    {
                        return defaultExpandedState;
                    }
                    else
                    {
                        object v = key.GetValue(RegistryValue);
                        if (v is int)
                        {
                            return (int)v != 0;
                        }
                        bool state;
                        return v != null && bool.TryParse(v.ToString(), out state) ? state : defaultExpandedState;
                    }
                }
            }
            // Default
            else
            {
                return defaultExpandedState;
            }
        }

        /// <summary>
        /// Create the collapse and expand toggles.
        /// </summary>
        private void createBitmaps()
        {
            bmpExpandNormal = ElteLix.Administrator.Resources.Images.PlusMinus.Collapsed;
            bmpCollapseNormal = ElteLix.Administrator.Resources.Images.PlusMinus.Expanded;
        }
    }

    /// <summary>
    /// Secure release section
    /// </summary>
    public class SecureReleaseSectionDiagramElement : SectionDiagramElement
    {
        public SecureReleaseSectionDiagramElement()
            : base(true)
        {
            Name = Localization.Load("OutputManagementOverview.NodeType", Utils.nodeTypeList, mapCode: "0D390006"/* STR_SECURE_RELEASE_QUEUE */);
        }

        public override string RegistryValue
        {
            get
            {
                return "SROverview_SecureReleaseSection_Expanded";
            }
        }
    }

    /// <summary>
    /// Direct printing section
    /// </summary>
    public class DirectPrintingSectionDiagramElement : SectionDiagramElement
    {
        public DirectPrintingSectionDiagramElement()
            : base(true)
        {
            Name = Localization.Load("OutputManagementOverview.NodeType", Utils.nodeTypeList, mapCode: "0D390004"/* STR_DIRECT_PRINT_QUEUE */);
        }

        public override string RegistryValue
        {
            get
            {
                return "SROverview_DirectPrintingSection_Expanded";
            }
        }
    }

    /// <summary>
    /// Direct print group section.
    /// </summary>
    public class DirectPrintGroupSectionDiagramElement : SectionDiagramElement
    {
        public DirectPrintGroupSectionDiagramElement()
            : base(true)
        {
            Name = Localization.Load("OutputManagementOverview.NodeType", Utils.nodeTypeList, mapCode: "0D390051"/* STR_DIRECT_PRINT_GROUP */);
        }

        public override string RegistryValue
        {
            get
            {
                return "SROverview_DirectPrintGroupSection_Expanded";
            }
        }
    }

    /// <summary>
    /// Incomplete configurations section
    /// </summary>
    public class IncompleteConfigurationsSectionDiagramElement : SectionDiagramElement
    {
        public IncompleteConfigurationsSectionDiagramElement()
            : base(false)
        {
            Name = Localization.Load("OutputManagementOverview.NodeType", Utils.nodeTypeList, mapCode: "0D390076"/* STR_INCOMPLETE_CONFIGURATIONS */);
        }

        public override string RegistryValue
        {
            get
            {
                return "SROverview_IncompleteConfigurationsSection_Expanded";
            }
        }
    }

    /// <summary>
    /// Copiers section
    /// </summary>
    public class CopiersSectionDiagramElement : SectionDiagramElement
    {
        public CopiersSectionDiagramElement()
            : base(true)
        {
            Name = Localization.Load("OutputManagementOverview.NodeType", Utils.nodeTypeList, mapCode: "0D39000A"/* STR_COPIER */);
        }

        public override string RegistryValue
        {
            get
            {
                return "SROverview_CopierSection_Collapsed";
            }
        }
    }

    /// <summary>
    /// Kiosks section
    /// </summary>
    public class KiosksSectionDiagramElement : SectionDiagramElement
    {
        public KiosksSectionDiagramElement()
            : base(true)
        {
            Name = Localization.Load("OutputManagementOverview.NodeType", Utils.nodeTypeList, mapCode: "0D39000F"/* STR_KIOSK */);
        }

        public override string RegistryValue
        {
            get
            {
                return "SROverview_KioskSection_Collapsed";
            }
        }
    }
}
