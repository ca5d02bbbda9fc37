namespace ElteLix.Administrator {
    using System;
    using System.Windows.Forms;

    /// <summary>The provider's bookkeeping of the controls it extends.</summary>
    public partial class MultiSelectProvider {
        /// <summary>The value a control gives back when it should leave the selection's values as they are.</summary>
        public static readonly object SameAsSelected = new object();

        /// <summary>True while the provider fills its controls, so that their changes are not reported.</summary>
        protected bool UpdatingData {
            get { return this.changeMonitorCount > 0; }
        }

        /// <summary>The provider's information on a control, made on first use.</summary>
        public MultiSelectProviderInfo GetMultiSelectProviderInfo(Control ctrl) {
            if (ctrl == null) {
                throw new ArgumentNullException("ctrl");
            }
            return this.EnsureInfoExists(ctrl);
        }

        /// <summary>Forgets the changes recorded so far.</summary>
        public void ResetDataDictionaryProviders() {
            this.changedControls.Clear();
        }

        private void OnExtendedComponentDisposed(object sender, EventArgs e) {
            this.ExtendedComponents.Remove(sender);
            this.changedControls.Remove(sender);
        }
    }
}
