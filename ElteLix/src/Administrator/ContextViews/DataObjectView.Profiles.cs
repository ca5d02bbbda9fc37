/*
 * Members a data view reaches on its base (the import profiles' view is written against them): the view's custom
 * properties and the ones whose pane edits it hears of, the import profile it shows and the custom properties named
 * after that profile's settings, the database context the view works in, its data state, an insert of a prepared
 * object and an action with its string resources. Also the context and manager types these return, an action's form
 * with image and name, and the placeholder image of an edit menu item.
 */
namespace ElteLix.Administrator.ContextViews
{
    using System;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using Microsoft.ManagementConsole;
    using ElteLix.Administrator.ContextViews.ImportExportProfiles;

    public partial class DataObjectView
    {
        private Collection<DataObjectCustomProperty> customProperties;
        private DBContextView contextView;
        private ImportProfile blankImportProfile;

        /// <summary>The custom properties of the view; the named ones below are found here by their property name.</summary>
        protected Collection<DataObjectCustomProperty> CustomProperties
        {
            get { return this.customProperties ?? (this.customProperties = new Collection<DataObjectCustomProperty>()); }
        }

        /// <summary>The properties whose edits in the property pane the view hears of.</summary>
        protected DataObjectCustomProperty[] DisplayProperties { get; set; }

        protected DataObjectCustomProperty Incremental
        {
            get { return this.CustomProperty("Incremental"); }
        }

        protected DataObjectCustomProperty OverwriteRates
        {
            get { return this.CustomProperty("OverwriteRates"); }
        }

        protected DataObjectCustomProperty ChargingModel
        {
            get { return this.CustomProperty("ChargingModel"); }
        }

        protected DataObjectCustomProperty GeneralDetailTemplateSitesRow
        {
            get { return this.CustomProperty("GeneralDetailTemplateSitesRow"); }
        }

        protected DataObjectCustomProperty GeneralDetailTemplateGroupCategoriesRow
        {
            get { return this.CustomProperty("GeneralDetailTemplateGroupCategoriesRow"); }
        }

        protected DataObjectCustomProperty GeneralDetailTemplateRatesRow
        {
            get { return this.CustomProperty("GeneralDetailTemplateRatesRow"); }
        }

        /// <summary>The units of the import profile shown (enumerating the property enumerates them).</summary>
        protected DataObjectCustomProperty Units
        {
            get
            {
                DataObjectCustomProperty units = this.CustomProperty("Units");
                units.EvaluateDelegate = units.EvaluateDelegate ?? new Func<object>(() => this.ImportProfile.Units);
                return units;
            }
        }

        /// <summary>The import profile selected in the view, else a blank one with no units; its units know it.</summary>
        protected ImportProfile ImportProfile
        {
            get
            {
                ImportProfile profile = this.SelectedDataObject as ImportProfile
                    ?? (this.blankImportProfile ?? (this.blankImportProfile = new ImportProfile(null)));
                profile.AdoptUnits();
                return profile;
            }
        }

        /// <summary>The database context the view works in.</summary>
        protected DBContextView ContextView
        {
            get { return this.contextView ?? (this.contextView = new DBContextView(this.View)); }
        }

        protected DataObjectViewManager GetManager()
        {
            return new DataObjectViewManager(this.SelectedDataObject == null ? DataObjectManagerDataState.None : DataObjectManagerDataState.Update, this.SelectedObjects);
        }

        /// <summary>Opens the insert form on the prepared object; the object is created when the form is confirmed.</summary>
        protected void Insert(DataObject dataObject)
        {
            this.dataObjectGrid1.InsertRecord(new InsertPropertyGrid(dataObject));
        }

        /// <summary>
        /// Puts the action in the action pane (once), after a separator when it begins a group; an action that needs a
        /// selection acts on the selected rows only. An action without a description takes the display name of the
        /// type whose string resources describe it.
        /// </summary>
        protected void AddAction(ContextViewMenuItem action, Type stringResourceType, bool beginGroup, bool selectionRequired)
        {
            if (this.TaskPadMenuItems.Contains(action))
                return;
            if (string.IsNullOrEmpty(action.Description) && stringResourceType != null)
                action.Description = TypeDescriptor.GetAttributes(stringResourceType).OfType<DisplayNameAttribute>().Select(a => a.DisplayName).FirstOrDefault();
            action.NonRangeDependent = !selectionRequired;
            if (beginGroup)
                this.TaskPadMenuItems.Add(ContextViewMenuItem.Separator);
            this.TaskPadMenuItems.Add(action);
        }

        private DataObjectCustomProperty CustomProperty(string propertyName)
        {
            DataObjectCustomProperty property = this.CustomProperties.FirstOrDefault(p => p.PropertyName == propertyName);
            if (property == null)
            {
                property = new DataObjectCustomProperty(propertyName);
                this.CustomProperties.Add(property);
            }
            return property;
        }
    }

    /// <summary>The database context a view works in: the host that contains it, and whether the logon was a remembered one.</summary>
    public class DBContextView
    {
        public DBContextView(ContextViewHost containerHost)
        {
            this.ContainerHost = containerHost;
        }

        public ContextViewHost ContainerHost { get; private set; }

        /// <summary>No logon of this console is remembered.</summary>
        public bool IsRememberMe { get; set; }
    }

    public partial class ContextViewHost
    {
        /// <summary>The console's form view that shows the hosted view.</summary>
        public FormView FormView
        {
            get { return this.control.FromView; }
        }
    }

    /// <summary>What a view does with its objects: nothing yet, inserting, or updating the selected ones.</summary>
    public enum DataObjectManagerDataState
    {
        None,
        Insert,
        Update,
    }

    /// <summary>A view's state and the objects it shows (the selected ones).</summary>
    public class DataObjectViewManager
    {
        private readonly System.Collections.Generic.IEnumerable<DataObject> dataObjects;

        public DataObjectViewManager(DataObjectManagerDataState dataState, System.Collections.Generic.IEnumerable<DataObject> dataObjects)
        {
            this.DataState = dataState;
            this.dataObjects = dataObjects;
        }

        public DataObjectManagerDataState DataState { get; private set; }

        /// <summary>The object of the type that the view shows, or null.</summary>
        public DataObject GetDataObjectView(Type type)
        {
            return this.dataObjects.FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public partial class ContextViewMenuItem
    {
        /// <summary>An action with its image, named in its namespace (the parts joined by dots).</summary>
        public ContextViewMenuItem(string displayName, string description, System.Drawing.Image image, EventHandler actionEvent, string actionName, string[] actionNamespace)
            : this(string.Join(".", actionNamespace), actionName, displayName, description, -1, actionEvent)
        {
            this.Image = image;
        }

        /// <summary>The item in the grid's menu.</summary>
        public static implicit operator System.Windows.Forms.MenuItem(ContextViewMenuItem item)
        {
            return item.GridMenuItem;
        }
    }

    public static class ContentUtils
    {
        /// <summary>The image of an edit menu item: a blank placeholder (the console's images are not in the repository).</summary>
        public static System.Drawing.Image GetMenuEditImage()
        {
            return new System.Drawing.Bitmap(16, 16);
        }
    }

    public partial class DataObjectCustomProperty
    {
        /// <summary>The items of the property's value (worked out by its evaluate delegate when it has one).</summary>
        public IEnumerator GetEnumerator()
        {
            object value = this.EvaluateDelegate != null ? this.EvaluateDelegate.DynamicInvoke() : this.Value;
            return ((value as IEnumerable) ?? new object[0]).GetEnumerator();
        }
    }
}
