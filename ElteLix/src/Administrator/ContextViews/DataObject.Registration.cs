namespace ElteLix.Administrator.ContextViews
{
    using System.Collections.Generic;

    public abstract partial class DataObject
    {
        /// <summary>
        /// The properties a class registers as read through the change tracker and as revalidating the object when
        /// set. The data object tracks and revalidates every property on its change, so the lists only name them.
        /// </summary>
        protected IList<string> PropertyGetterRequiresChangeTracker { get; } = new List<string>();

        protected IList<string> PropertySetterCausesRevalidation { get; } = new List<string>();

        /// <summary>The registration of the property (whether through its base class's is not told apart here).</summary>
        protected string OsqlPropertyGetterRequiresChangeTracker(string propertyName, bool inherited)
        {
            return propertyName;
        }

        protected string OsqlPropertySetterCausesRevalidation(string propertyName, bool inherited)
        {
            return propertyName;
        }

        public partial class InformationMessage
        {
            /// <summary>A message with its title and the link to where more is told about it.</summary>
            public InformationMessage(string message, string title, string link) : this(message, title)
            {
                this.Link = link;
            }
        }
    }
}
