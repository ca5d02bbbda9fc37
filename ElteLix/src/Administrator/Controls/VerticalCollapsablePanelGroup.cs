/*
 * Keeps a vertical stack of collapsible panels working like an accordion and saves which ones are
 * collapsed. The group subscribes to each collapsible panel's caption click when the panel is
 * added and unsubscribes when it is removed. A click collapses every other panel and passes the
 * clicked one to FlashPanel. State turns the Collapsed flags into a name-keyed string and back,
 * and SaveSettings and LoadSettings move that string through FormMdiMain. VerticalLayout hands
 * layout to a content panel's owner, but only when AutoSizeLastControl is set.
 */
using System;
using System.Windows.Forms;
using DevExpress.Utils.Animation;
using System.Windows.Forms.Layout;

namespace ElteLix.Administrator.Controls
{
    /// <summary>
    /// Vertical, expandible panel, that aggregates any number of PanelWithAutoHeight inside 
    /// </summary>
    internal partial class VerticalCollapsablePanelGroup : VerticalLayoutPanel
    {
        #region Constructors

        public VerticalCollapsablePanelGroup()
        {            
            // Double buffering reduces flicker while several panels change size together.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }
        #endregion

        #region Overrides

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
        
            VerticalCollapsablePanel panel = e.Control as VerticalCollapsablePanel;
            if (panel != null)
            {
                // Only VerticalCollapsablePanel children are wired to caption clicks.
                panel.CaptionClicked += new EventHandler(VerticalCollapsablePanelGroup_CaptionClicked);   
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            
            VerticalCollapsablePanel panel = e.Control as VerticalCollapsablePanel;
            if (panel != null)
            {
                // Unsubscribing stops a removed panel from still driving this group's collapse
                // logic.
                panel.CaptionClicked -= VerticalCollapsablePanelGroup_CaptionClicked;
            }
        }

        void VerticalCollapsablePanelGroup_CaptionClicked(object sender, EventArgs e)
        {
            VerticalCollapsablePanel clickedPanel = (sender as VerticalCollapsablePanel);
            if (clickedPanel == null)
            {
                return;
            }

            // The loop skips children that are not VerticalCollapsablePanel controls.
            foreach (Control control in Controls)
            {
                VerticalCollapsablePanel panel = control as VerticalCollapsablePanel;
                if (panel == null)
                {
                    continue;
                }

                //Exclude the one selected, because we'll change its state later, depend
                //on current status.
                if (panel != clickedPanel)
                {
                    panel.Collapsed = true;
                }
                
                //Hide content of each control (Collapsed = true), but don't hide controls themselves,
                //they should stay visible, because we don't want to break automatic layout.
                panel.HideContent();
            }

            //Remember if control was Collapsed, therefor if its content was visible.
            bool wasCollapsed = clickedPanel.Collapsed;
            //Collapse control if it was expanded, to hide its content too (if we just expand it).
            clickedPanel.Collapsed = !wasCollapsed;
            //Hide content (Collapsed = true), don't hide control
            clickedPanel.HideContent();

            //We are doing here "inverse" logic: we reverse collapsed status, before refresh (later,
            //in next statement we expand, and refresh seems using old values, so reverse preliminary.
            clickedPanel.Collapsed = !clickedPanel.Collapsed;

            //Show content of clicked panel, force it to expand.
            FlashPanel(clickedPanel, wasCollapsed); 
          
        }

        #endregion

        #region Public Functions and Properties

        /// <summary>
        /// Collapses every panel, then hands the first child to FlashPanel, which therefore always
        /// gets true as its second argument. The group needs at least one child, because
        /// Controls[0] is read without checking the count.
        /// </summary>
        public void ExpandSinglePanel()
        {
            //We collapse all panels, and then expand first, just imitating 
            //similar override logic
            foreach (VerticalCollapsablePanel panel in Controls)
            {
                panel.Collapsed = true; 
            }

            VerticalCollapsablePanel firstPanel = Controls[0] as VerticalCollapsablePanel;
            if (firstPanel != null)
            {
                FlashPanel(firstPanel, firstPanel.Collapsed); 
            }
        }

        #region Persistence

        /// <summary>
        /// Gets/sets state of the panel. State is string descriped of current panel status in form of hash table.
        /// Each entry of hash table represents name of panel and its state:
        /// "chk=1|pcu=1|tsi=1|qfs=1|qpi=1|qmsg=1|ukn=0|"
        /// i.e. "|" is entry separator, "=" splits name from state.
        /// </summary>
        public string State
        {   //It is strongly indented that we use just short names of panels, not full names, because
            //this is value, which is saved in registry, and it should be as short as possible.
            //We don't need namespaces to be saved, because we are saving just state of thse panels,
            //not the list of panels as a whole.

            //get string in format: ctrlName=collapsed|ctrlName=collapsed|ctrlName=collapsed|
            get 
            {
                //Our target is Hash table: control name as a key, control state (Collapsed, Expanded)
                //as a value
                System.Collections.Specialized.NameValueCollection state = 
                    new System.Collections.Specialized.NameValueCollection(); 
                // Walks the children in Controls order. Non-panel children are skipped, so the
                // string carries only panel names.
                foreach (Control control in Controls)
                {
                    VerticalCollapsablePanel panel = control as VerticalCollapsablePanel;
                    if (panel != null)
                    {
                        //Name, state
                        state.Add(panel.Name, FormUtilities.SqlBoolToCheckedString(panel.Collapsed)); 
                    }
                }

                //Hash table -> string
                return FormUtilities.NameValueCollectionAsString(state); 
            }
            set 
            { 
                System.Collections.Specialized.NameValueCollection state =
                      FormUtilities.NameValueAsCollection(value);
                 
                // Only panels already in Controls are updated, so set this after the panels are
                // added. Names in the string with no matching panel are ignored, and a panel
                // missing from the string gets null passed to CheckedStringToBool.
                foreach (Control control in Controls)
                {
                    VerticalCollapsablePanel panel = control as VerticalCollapsablePanel;
                    if (panel != null)
                    {
                        panel.Collapsed = FormUtilities.CheckedStringToBool(state[panel.Name]);
                    }
                }
            }
        } 

        /// <summary>
        /// Saves state of each panel in group by saving each state into specified registry.
        /// Each state is hash table: first value is cotrol Name, second one is control state.
        /// Essense of the hash table is to save space, because there may be too many panels 
        /// therefor too many states.
        /// </summary>
        /// <param name="registryKey">Registry key, where to save values of each control</param>
        /// <param name="registryValueName">Name of registry to save state value</param>
        public void SaveSettings(string registryKey, string registryValueName)
        {
            // Writes the current State string under the given key and value name.
            FormMdiMain.SaveFormState(registryKey, registryValueName, this.State);
        }

        /// <summary>
        /// Sets state of each panel as registry representation of the group state, that was saved before
        /// </summary>
        /// <param name="registryKey">Registry key to load states from</param>
        /// <param name="registryValueName">Registry Value to hold given panel's state</param>
        public void LoadSettings(string registryKey, string registryValueName)
        {
            // The third argument is a literal state string in the same layout that State produces.
            this.State = FormMdiMain.LoadFormState(registryKey, registryValueName, "chk=1|sec=1|tsi=1|qfs=1|qpi=1|qmsg=1|ukn=0|");
        }
        #endregion

        #endregion
    }

    /// <summary>
    /// VerticalLayout Non-Mdi class, because built-in layout system gave us some problems in our mdi environment
    /// </summary>
    internal class VerticalLayout : LayoutEngine
    {
        /// <summary>
        /// While this is false, Layout always returns false and arranges nothing.
        /// </summary>
        bool _autoSizeLastControl;

        #region Constructors

        public VerticalLayout() : base()
        {
        }

        #endregion

        #region Public

        public bool AutoSizeLastControl
        {
            get
            {
                return _autoSizeLastControl;
            }

            set
            {
                _autoSizeLastControl = value;
            }
        }

        /// <summary>
        /// Arrange Controls inside container for vertical displaying
        /// </summary>
        /// <param name="container"></param>
        /// <param name="layoutEventArgs"></param>
        /// <returns></returns>
        public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
        {
            // Delegates only for a PanelWithAutoHeight whose IsContentPanel is set, and returns
            // its Owner's LayoutVertically result. LayoutEngine uses that result to decide whether
            // the parent must lay out again; the false returned otherwise means no further pass.
            if (_autoSizeLastControl)
            {
                PanelWithAutoHeight panel = container as PanelWithAutoHeight;
                if (panel != null && panel.IsContentPanel)
                {
                    return panel.Owner.LayoutVertically();
                }
            }

            //We are here because we don't need special LayoutEngine anyway
            return false; 
        }
       
        #endregion
    }
}
