/*
 * Builds collapsible panels that show one entry per licence limit, each with a description label,
 * a read-only limit box and read-only usage boxes. The base constructor asks the virtual Sort for
 * the limits in LicenceLimit.UsageManager.ResourceUsages and builds an entry panel for each limit
 * it yields, so a subclass picks which limits get entries, and their order, by overriding Sort.
 * Subclass constructors then fill ShowLicenceLimits with the IDs to refresh. UpdateDisplay walks
 * that list and copies each ID's current value from the usage manager into the matching limit box,
 * so it has to run after the usage data is populated.
 */
using System.Linq;
using System.Windows.Forms;
using ElteLix.Administrator.Controls;
using ElteLix.Administrator.ContextViews;
using ElteLix.Uniprint.BaseComClient;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using TextBox = System.Windows.Forms.TextBox;

namespace ElteLix.Administrator.ContextViews.LicenceLimits
{
    class LicenceLimitContentPanel : CollapsablePanel
    {
        // Layout of a limit's entry: its label, then its limit and usage fields (pixels)
        protected const int LblHorizontal = 10;
        protected const int LblVerticalUsageTop = 8;
        protected const int LblHeight = 20;
        protected const int TxtHorizontal = 260;
        protected const int TxtWidth = 80;
        protected const int TxtSpacing = 4;
        protected const int PnlMargin = 8;
        /// <summary>
        /// Two rows plus the gap between them, 2 * 20 + 4 = 44, so each entry panel is 8 * 2 + 44 =
        /// 60 pixels tall.
        /// </summary>
        protected const int PnlLabelHeight = 2 * LblHeight + TxtSpacing;
        /// <summary>
        /// Minimum height of the whole content panel, applied once the entries are built.
        /// </summary>
        protected const int PnlHeightWithUsages = 200;

        // The contents of this panel, in the expected order
        private List<PSLicence.ELimitIDs> licenceLimitIds;

        protected LicenceLimitContentPanel()
            : base()
        {
            // Runs from the base constructor, so a derived Sort override runs before the derived
            // constructor body and cannot rely on anything that body sets; ShowLicenceLimits is
            // also still null at this point.
            InitializeComponents();
            ShowLicenceLimits = new List<PSLicence.ELimitIDs>();
        }

        private void InitializeComponents()
        {
            // Add a column (label/display) pair for each Licence Limit for display
            foreach (LicenceLimit licenceLimit in this.Sort(LicenceLimit.UsageManager.ResourceUsages))
            {
                // Child controls of the entry are named from the limit's numeric ID, which is how
                // UpdateDisplay finds them later.
                CollapsablePanel licenceLimitEntry = CreateLicenceLimitEntry(licenceLimit);
                Controls.Add(licenceLimitEntry);
            }

            // Only grows the panel: one already 200 pixels or taller keeps its height.
            if (Height < PnlHeightWithUsages)
                Height = PnlHeightWithUsages;
        }

        /// <summary>
        /// Subclasses add IDs to this list in their constructors; outside code can change its
        /// contents but cannot replace the list.
        /// </summary>
        public List<PSLicence.ELimitIDs> ShowLicenceLimits
        {
            get { return this.licenceLimitIds; }
            protected set { licenceLimitIds = value; }
        }

        /// <summary>
        /// The base yields no limits, so a subclass that does not override this gets no entry
        /// panels.
        /// </summary>
        public virtual IEnumerable<LicenceLimit> Sort(BindingList<LicenceLimit> licenceLimits)
        {
            return new List<LicenceLimit>();
        }

        public void UpdateDisplay()
        {
            // Update the display contents from the resource usage table (call once the table is populated)
            for (int i = 0; i != this.licenceLimitIds.Count; ++i)
            {
                // The search is recursive because the limit boxes sit inside entry panels; for an
                // ID whose value is 3 the key is "limit3". Controls.Find matches whole names, so
                // the "limit3Label" caption is not returned.
                Control[] limits = Controls.Find("limit" + ((int)this.licenceLimitIds[i]).ToString(), true);
                // IDs with no matching entry are skipped without error.
                if (0 < limits.Length)
                {
                    ((TextBox)limits[0]).Text = LicenceLimit.UsageManager[this.licenceLimitIds[i]].ToString();
                }
            }
        }

        /// <summary>
        /// The entry is 10 pixels narrower than this panel and inset 5; the label spans 260 - 10 =
        /// 250 pixels up to the limit box at x = 260, and the caption after the box starts at 260 +
        /// 80 + 5 = 345.
        /// </summary>
        private CollapsablePanel CreateLicenceLimitEntry(LicenceLimit licenceLimit)
        {
            CollapsablePanel panel = new CollapsablePanel();
            panel.Width = Width - 10;
            panel.Left = 5;
            panel.Top = 20;

            Label label = new Label();
            label.Left = LblHorizontal;
            label.Top = LblVerticalUsageTop;
            label.Name = "label" + ((int)licenceLimit.Id).ToString();
            label.Text = licenceLimit.Description;
            label.Width = TxtHorizontal - LblHorizontal;
            panel.Controls.Add(label);

            TextBox limitField = new TextBox();
            limitField.Left = TxtHorizontal;
            limitField.Top = LblVerticalUsageTop;
            limitField.Name = "limit" + ((int)licenceLimit.Id).ToString();
            limitField.Width = TxtWidth;
            limitField.Height = LblHeight;
            limitField.TextAlign = HorizontalAlignment.Center;
            limitField.ReadOnly = true;
            panel.Controls.Add(limitField);

            Label limitFieldLabel = new Label();
            limitFieldLabel.Left = TxtHorizontal + TxtWidth + 5;
            limitFieldLabel.Top = LblVerticalUsageTop;
            limitFieldLabel.Name = "limit" + ((int)licenceLimit.Id).ToString() + "Label";
            // Captures the box's text as it is at this moment; later changes to the box, such as
            // those made by UpdateDisplay, do not reach this caption.
            limitFieldLabel.Text = "(" + limitField.Text + ")";
            limitFieldLabel.Width = TxtWidth;
            panel.Controls.Add(limitFieldLabel);

            // Each call of the delegate adds one usage box named "exp" plus the visited limit's
            // ID, showing its LicenceStatus, at y = 8 + 20 + 4 = 32; UpdateDisplay searches only
            // for "limit" names, so it never refreshes these boxes.
            LicenceLimit.Visit(licenceLimit, delegate(LicenceLimit ll)
            {
                TextBox usageField = new TextBox();
                usageField.Left = TxtHorizontal;
                usageField.Top = LblVerticalUsageTop + LblHeight + TxtSpacing;
                usageField.Name = "exp" + ((int)ll.Id).ToString();
                usageField.Text = ll.LicenceStatus.ToString();
                usageField.Width = TxtWidth;
                usageField.Height = LblHeight;
                usageField.TextAlign = HorizontalAlignment.Center;
                usageField.ReadOnly = true;
                panel.Controls.Add(usageField);
            });

            // Fixed at 8 * 2 + 44 = 60 pixels, however many usage boxes the visitor added.
            panel.Height = PnlMargin * 2 + PnlLabelHeight;
            return panel;
        }
    }

    /// <summary>
    /// Lists the IDs to refresh but does not override Sort, so the base constructor builds no entry
    /// panels for it.
    /// </summary>
    class InternalLicenceLimits : LicenceLimitContentPanel
    {
        public InternalLicenceLimits()
            : base()
        {
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTUserLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTAssetLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTAssetUnmappedContainerLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTTemplateWebLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTDeviceLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTEventChargingLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTGhostscriptLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTUniversalPrintDriverLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTWebAccessLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTWebGraphicalFrontEnd);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTCardReaderDevicelimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTCloudEnabled);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTAccountingLated);
        }
    }

    class ExternalDeviceLicenceLimits : LicenceLimitContentPanel
    {
        public ExternalDeviceLicenceLimits()
            : base()
        {
            // Set after the base constructor has already built the entries.
            Caption = "External device licence limits";
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTCanonDeviceLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTEpsonDeviceLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTRicohDeviceLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTKyoceraDeviceLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTXeroxDeviceLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTHPDeviceLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTKonicaDeviceLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTSharpDeviceLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTToshibaDeviceLimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTXMLPlus);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTEIPPlus);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTSmartSDKPlus);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTOpenXdPlus);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTWebCountOnly);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTKIPPlus);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTJetPlusDevicelimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTConvergeDevicelimit);
            ShowLicenceLimits.Add(PSLicence.ELimitIDs.PSLMTUSSDevicelimit);
        }

        /// <summary>
        /// Orders entries alphabetically by description; since the base constructor calls this, it
        /// sets the order in which entry panels are added.
        /// </summary>
        public override IEnumerable<LicenceLimit> Sort(BindingList<LicenceLimit> licenceLimits)
        {
            return licenceLimits.OrderBy(ll => ll.Description);
        }
    }
}
