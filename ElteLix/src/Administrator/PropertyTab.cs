/*
 * Named list of properties shown together on one tab of a context's property view.
 */
using System.Collections.Generic;

namespace ElteLix.Administrator {
    public class PropertyTab : List<BaseProperty> {
        public string Name;

        public PropertyTab(string Name) {
            this.Name = Name;
        }
    }
}
