/*
 * Designer attached to MultiSelectProvider through its Designer attribute; its Verbs property
 * returns null, so it adds no verbs to the design surface.
 */
namespace ElteLix.Administrator {
    using System;
    using System.ComponentModel.Design;

    internal class MultiSelectProviderDesigner : ComponentDesigner {
        private DesignerVerb connectAllVerb;

        public MultiSelectProviderDesigner() {
        }

        private void OnConnectDDProvider(object sender, EventArgs e) {
        }

        public override DesignerVerbCollection Verbs {
            get {
                return null;
            }
        }
    }
}
