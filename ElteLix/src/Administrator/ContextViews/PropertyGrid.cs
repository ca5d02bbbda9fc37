/*
 * Extends the Windows Forms property grid with four things: keyboard navigation between rows,
 * checks on what is typed into the in-place text box, reflection calls into the grid's non-public
 * view, and saving and restoring which rows are expanded. The constructor sets a service provider
 * as the grid's Site, so editors and value-UI handlers get their services from it, and it builds a
 * table of validation settings keyed by exact property type. Each selection change runs
 * UpdateEditControl. That copies the selected property's patterns into instance fields, which the
 * edit box's KeyPress and Validating handlers then read. Up and Down keys pass through
 * ProcessDialogKey and ProcessCmdKey into ProcessKeyNavigationRequest, which either moves the
 * selection or lets a list editor step through its values. Row lookup, splitter movement and the
 * top-level entry list all reach internal members by name through reflection, so they return null
 * or do nothing when those members cannot be found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Administrator.ContextViews.UIServiceProviders;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews
{
    /// <summary>
    /// Named like the framework grid and derived from it, so code in this namespace that writes
    /// PropertyGrid gets this version.
    /// </summary>
    public class PropertyGrid : System.Windows.Forms.PropertyGrid
    {
        #region NumericalTypeValidation inner class

        /// <summary>
        /// Validation settings for one numeric property type: the longest text allowed, a pattern
        /// each typed character must match, a pattern the whole text must match, and a range
        /// object.
        /// </summary>
        private class NumericalTypeValidation
        {
            private int maxLength;
            /// <summary>
            /// Matched against a single typed character in EditControl_KeyPress, not against the
            /// whole text.
            /// </summary>
            private string keySetPattern;
            /// <summary>
            /// Matched against the whole edit text when the edit box validates; a mismatch cancels
            /// validation.
            /// </summary>
            private string validInputPattern;
            private IRange range;

            public int MaxLength
            {
                get
                {
                    return maxLength;
                }
                set
                {
                    maxLength = value;
                }
            }

            public string KeySetPattern
            {
                get
                {
                    return keySetPattern;
                }
                set
                {
                    keySetPattern = value;
                }
            }

            public string ValidInputPattern
            {
                get
                {
                    return validInputPattern;
                }
                set
                {
                    validInputPattern = value;
                }
            }

            public IRange Range
            {
                get
                {
                    return range;
                }
                set
                {
                    range = value;
                }
            }
        }
        #endregion

        #region Class memebers
        private const int tooltipImageSize = 24;
        private const int tooltipMargin = 5;
        private const int tooltipSpacing = 3;

        /// <summary>
        /// Keyed by exact Type, so Int32 and Int32? each need their own entry; a type with no entry
        /// clears the patterns in SetDefaultNumericalTypeValidation.
        /// </summary>
        private Dictionary<Type, NumericalTypeValidation> numericalTypeValidations;

        // The handle to the internal grid view.
        private Control propertyGridView;

        // Used to invoke the grid's child ProcessDialogKey method.
        private MethodInfo processDialogKeyMethodInfo;
        private PropertyDescriptor lastUITypeEditorPropertyDescriptor;
        private DateTime lastUITypeEditorPropertyDescriptorUpdated;
        private bool handleClickEvent;
        private PropertyGridServiceProvider serviceProvider;
        private PropertyGridUIService gridUIService;
        private PropertyValueUIService valueUIService;
        /// <summary>
        /// Cached list-editor navigator fetched lazily from GridUIService; see
        /// ListEditorNavigationInterface.
        /// </summary>
        private IListEditorNavigation listEditorNavigationInterface;
        private ContextViewToolTip propertyToolTip;
        private Point invalidPosition;

        private Size captionSize;
        private Size bodySize;

        private bool autoLabelSizing;
        private int autoLabelSizingMargin;

        /// <summary>
        /// Working copies of the selected property's patterns, written by
        /// SetDefaultNumericalTypeValidation and read by the edit box event handlers.
        /// </summary>
        private string keySetPattern;
        private string validInputPattern;
        /// <summary>
        /// Passed as the options to every Regex call in the KeyPress, TextChanged and Validating
        /// handlers.
        /// </summary>
        private RegexOptions patternOptions;

        private IRange range;

        /// <summary>
        /// The validation entry for the selected property's type, or null when its type has no
        /// entry in numericalTypeValidations.
        /// </summary>
        private NumericalTypeValidation numericalTypeValidationMethod;

        private GridItem gridItem;
        /// <summary>
        /// The in-place text box that the key, click and validation handlers act on; most edit-box
        /// logic does nothing while it is null.
        /// </summary>
        private TextBox editControl;

        private bool isUINavigated;
        #endregion

        #region Native methods
        /// <summary>
        /// Win32 calls that show or hide the caret of the window with the given handle.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern long ShowCaret(IntPtr hwnd);

        [DllImport("user32.dll")]
        public static extern long HideCaret(IntPtr hwnd);
        #endregion

        public PropertyGrid()
            : base()
        {
            // Shows the help pane and groups rows by category, using the system message-box font
            // and a light line color.
            HelpVisible = true;
            PropertySort = PropertySort.Categorized;
            Font = SystemFonts.MessageBoxFont;
            LineColor = SystemColors.ControlLight;

            // Container is read here, before Site is assigned below, so the provider gets whatever
            // container the component had at construction.
            this.ServiceProvider = new PropertyGridServiceProvider
                                   {
                                       Name = "PropertyGrid",
                                       Container = Container
                                   };
            GridUIService = new PropertyGridUIService(this);
            this.ValueUIService = new PropertyValueUIService();
            // The handler adds the information glyphs from PropertyGridUIInformationService to the
            // rows it applies to.
            ValueUIService.AddPropertyValueUIHandler(new PropertyValueUIHandler(PropertyGridUIInformationService.InformationService));
            ServiceProvider.AddService<IUIService>(GridUIService);
            ServiceProvider.AddService<IPropertyValueUIService>(ValueUIService);
            ServiceProvider.AddService<IListBoxItemServiceProvider>(new ListBoxItemServiceProvider());
            
            // Once the provider is the Site, GetService calls from the grid and from its type
            // editors go through it, so every AddService call above must come before this line.
            this.Site = ServiceProvider;
            
            // Looked up through the new Site, not the field, so the subscription works only if the
            // provider really resolves the service it was given.
            var valueUiService = (Site.GetService(typeof(IPropertyValueUIService)) as IPropertyValueUIService);
            if (valueUiService != null)
            {
                // Repaints the grid whenever the set of value-UI glyphs changes; the handler stays
                // attached for the grid's lifetime.
                valueUiService.PropertyUIValueItemsChanged += (new EventHandler((object sender, EventArgs e) => PropertyValueUIServiceUpdate()));
            }

            // Inserted into the floating-point patterns so that the current culture's decimal
            // separator is accepted as a typed character.
            string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            numericalTypeValidations = new Dictionary<Type, NumericalTypeValidation>();
            // MaxLength matches the widest text for each type: UInt16 is 5 digits (65535), UInt32
            // is 10 (4294967295) and UInt64 is 20 (18446744073709551615).
            numericalTypeValidations.Add(typeof(UInt16), 
                                        new NumericalTypeValidation 
                                         {
                                             MaxLength = 5,
                                             KeySetPattern = "[0-9]{1,20}",
                                             ValidInputPattern = "^([0-9]{1,20})$",
                                             Range     = new UInt16Range { }
                                         });
            // Nullable types repeat their underlying type's entry, because lookups use the exact
            // property type.
            numericalTypeValidations.Add(typeof(UInt16?), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 5,
                                             KeySetPattern = "[0-9]{1,20}",
                                             ValidInputPattern = "^([0-9]{1,20})$",
                                             Range     = new UInt16Range { }
                                         });
            numericalTypeValidations.Add(typeof(UInt32), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 10,
                                             KeySetPattern = "[0-9]{1,20}",
                                             ValidInputPattern = "^([0-9]{1,20})$",
                                             Range     = new UInt32Range { }
                                         });
            numericalTypeValidations.Add(typeof(UInt32?), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 10,
                                             KeySetPattern = "[0-9]{1,20}",
                                             ValidInputPattern = "^([0-9]{1,20})$",
                                             Range     = new UInt32Range { }
                                         });
            numericalTypeValidations.Add(typeof(UInt64), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 20,
                                             KeySetPattern = "[0-9]{1,20}",
                                             ValidInputPattern = "^([0-9]{1,20})$",
                                             Range     = new UInt64Range { }
                                         });
            numericalTypeValidations.Add(typeof(UInt64?), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 20,
                                             KeySetPattern = "[0-9]{1,20}",
                                             ValidInputPattern = "^([0-9]{1,20})$",
                                             Range     = new UInt64Range { }
                                         });
            // Signed types allow one more character for the minus sign: Int16 is 6 (-32768), Int32
            // is 11 (-2147483648) and Int64 is 20 (-9223372036854775808).
            numericalTypeValidations.Add(typeof(Int16), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 6,
                                             KeySetPattern = "(?=[-0-9]+$)^-?[0-9]+$",
                                             ValidInputPattern = "^((-[1-9]{1,4})|[0]{0,1}|([0-9]{1,4}))$",
                                             Range     = new Int16Range { }
                                         });
            numericalTypeValidations.Add(typeof(Int16?), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 6,
                                             KeySetPattern = "(?=[-0-9]+$)^-?[0-9]+$",
                                             ValidInputPattern = "^((-[1-9]{1,4})|[0]{0,1}|([0-9]{1,4}))$",
                                             Range     = new Int16Range { }
                                         });
            numericalTypeValidations.Add(typeof(Int32), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 11,
                                             KeySetPattern = "(?=[-0-9]+$)^-?[0-9]+$",
                                             ValidInputPattern = "^((-[1-9]{1,9})|[0]{0,1}|([0-9]{1,9}))$",
                                             Range     = new Int32Range { }
                                         });
            numericalTypeValidations.Add(typeof(Int32?), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 11,
                                             KeySetPattern = "(?=[-0-9]+$)^-?[0-9]+$",
                                             ValidInputPattern = "^((-[1-9]{1,9})|[0]{0,1}|([0-9]{1,9}))$",
                                             Range     = new Int32Range { }
                                         });
            numericalTypeValidations.Add(typeof(Int64), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 20,
                                             KeySetPattern = "(?=[-0-9]+$)^-?[0-9]+$",
                                             ValidInputPattern = "^((-[1-9]{1,18})|[0]{0,1}|([0-9]{1,18}))$",
                                             Range     = new Int64Range { }
                                         });
            numericalTypeValidations.Add(typeof(Int64?), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 20,
                                             KeySetPattern = "(?=[-0-9]+$)^-?[0-9]+$",
                                             ValidInputPattern = "^((-[1-9]{1,18})|[0]{0,1}|([0-9]{1,18}))$",
                                             Range     = new Int64Range { }
                                         });
            // Single and Double share the same culture-built patterns and differ only in MaxLength
            // and range.
            numericalTypeValidations.Add(typeof(Single), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 32,
                                             KeySetPattern = string.Concat(@"(?=[", decimalSeparator, @"0-9]+$)^[.,]?-?[0-9]+$"),
                                             ValidInputPattern = string.Concat(@"^((-[1-9]{1,5})|[", decimalSeparator, @"]?0|([.,][0-9]{1,5})|([1-9]{1,1}[0-9]{0,5}[.,][0-9]{1,5}))$"),
                                             Range     = new SingleRange { }
                                         });
            numericalTypeValidations.Add(typeof(Single?), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 32,
                                             KeySetPattern = string.Concat(@"(?=[", decimalSeparator, @"0-9]+$)^[.,]?-?[0-9]+$"),
                                             ValidInputPattern = string.Concat(@"^((-[1-9]{1,5})|[", decimalSeparator, @"]?0|([.,][0-9]{1,5})|([1-9]{1,1}[0-9]{0,5}[.,][0-9]{1,5}))$"),
                                             Range     = new SingleRange { }
                                         });
            numericalTypeValidations.Add(typeof(Double), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 62,
                                             KeySetPattern = string.Concat(@"(?=[", decimalSeparator, @"0-9]+$)^[.,]?-?[0-9]+$"),
                                             ValidInputPattern = string.Concat(@"^((-[1-9]{1,5})|[", decimalSeparator, @"]?0|([.,][0-9]{1,5})|([1-9]{1,1}[0-9]{0,5}[.,][0-9]{1,5}))$"),
                                             Range     = new DoubleRange { }
                                         });
            numericalTypeValidations.Add(typeof(Double?), 
                                         new NumericalTypeValidation 
                                         {
                                             MaxLength = 62,
                                             KeySetPattern = string.Concat(@"(?=[", decimalSeparator, @"0-9]+$)^[.,]?-?[0-9]+$"),
                                             ValidInputPattern = string.Concat(@"^((-[1-9]{1,5})|[", decimalSeparator, @"]?0|([.,][0-9]{1,5})|([1-9]{1,1}[0-9]{0,5}[.,][0-9]{1,5}))$"),
                                             Range     = new DoubleRange { }
                                         });
        }

        public PropertyGridServiceProvider ServiceProvider
        {
            get { return serviceProvider; }
            private set { serviceProvider = value; }
        }

        public PropertyGridUIService GridUIService
        {
            get { return gridUIService; }
            private set { gridUIService = value; }
        }

        public PropertyValueUIService ValueUIService
        {
            get { return valueUIService; }
            private set { valueUIService = value; }
        }

        /// <summary>
        /// Returns a field that no code in this class assigns, so reflection calls that go through
        /// it first check it for null.
        /// </summary>
        public Control PropertyGridView
        {
            get { return this.propertyGridView; }
        }

        public PropertyValueUIService PropertyValueUIService
        {
            get { return this.ValueUIService; }
        }

        /// <summary>
        /// Shows the data object that the create function hands out, with its values reset first
        /// when asked.
        /// </summary>
        public void Initialize(Func<DataObject, DataObject> create, bool resetValues)
        {
            // The factory is always called with null; if it returns null, ResetValues throws when
            // resetValues is true, and otherwise the grid is simply left empty.
            DataObject dataObject = create(null);
            if (resetValues)
            {
                dataObject.ResetValues();
            }
            // Assigning SelectedObject rebuilds the grid's rows from the object's properties.
            this.SelectedObject = dataObject;
        }

        /// <summary>
        /// Whether every mandatory property of the shown object holds a value.
        /// </summary>
        public bool GetRequiredPropertiesSet()
        {
            object selectedObject = this.SelectedObject;
            // With nothing shown there is nothing to check, so the answer is false, not a vacuous
            // true.
            if (selectedObject == null)
            {
                return false;
            }

            // Reads the properties through TypeDescriptor, so custom type descriptors on the
            // object decide which descriptors are checked.
            foreach (PropertyDescriptor propertyDescriptor in TypeDescriptor.GetProperties(selectedObject))
            {
                DataObjectPropertyDescriptor dataObjectPropertyDescriptor = propertyDescriptor as DataObjectPropertyDescriptor;
                // Only DataObjectPropertyDescriptor rows with a behaviour marked mandatory are
                // checked; every other property is ignored.
                if (dataObjectPropertyDescriptor != null && dataObjectPropertyDescriptor.PropertyBehaviour != null
                    && dataObjectPropertyDescriptor.PropertyBehaviour.IsMandatory)
                {
                    object value = propertyDescriptor.GetValue(selectedObject);
                    // Null and the empty string count as unset; a string of spaces or a numeric 0
                    // counts as set.
                    if (value == null || (value is string && ((string)value).Length == 0))
                    {
                        return false;
                    }
                }
            }
            // Also returned when the object has no mandatory properties at all.
            return true;
        }

        // This is an overloaded version of IndexOf that compares GridItems in a GridItemCollection
        // by reference or by comparing the underlying PropertyDescriptors.

        private int IndexOf(GridItemCollection gridItemCollection, GridItem gridItem)
        {
            // Stays -1 when gridItem is null or no entry matches.
            int gridItemIndex = -1;
            if (gridItem != null)
            {
                PropertyDescriptor propertyDescriptor = gridItem.PropertyDescriptor;
                for (int i = 0; i < gridItemCollection.Count; i++)
                {
                    GridItem tempGridItem = gridItemCollection[i];
                    PropertyDescriptor tempPropertyDescriptor = tempGridItem.PropertyDescriptor;
                    // The type check keeps two entries that share a descriptor (both null, for
                    // example) from matching unless they are also the same kind of row.
                    if ((tempGridItem == gridItem) ||
                        ((tempPropertyDescriptor == propertyDescriptor)
                         && (tempGridItem.GridItemType == gridItem.GridItemType)))
                    {
                        gridItemIndex = i;
                        break;
                    }
                }
            }
            return gridItemIndex;
        }

        #region IListEditorNavigation
        private IListEditorNavigation ListEditorNavigationInterface
        {
            get
            {
                // Asked for again on each access while it is null, and kept once the UI service
                // supplies one.
                if (listEditorNavigationInterface == null)
                {
                    listEditorNavigationInterface = GridUIService.GetEditor(typeof(IListEditorNavigation), null) as IListEditorNavigation;
                }
                return listEditorNavigationInterface;
            }
            set
            {
                listEditorNavigationInterface = value;
            }
        }

        private void ListEditorNavigation(Keys keys)
        {
            // Does nothing when no list editor is available, so the key is swallowed without
            // moving the selection.
            if (ListEditorNavigationInterface != null)
            {
                // the value taken from the list is a change of the property, as the drop-down's would be
                GridItem item = SelectedGridItem;
                // Captured before navigation so a change can be detected with object.Equals
                // afterwards.
                object oldValue = item == null ? null : item.Value;
                ListEditorNavigationInterface.Navigate(this, keys);
                // Raised only when the value actually changed, so stepping onto the same value
                // fires no event.
                if (item != null && !object.Equals(oldValue, item.Value))
                    OnPropertyValueChanged(new PropertyValueChangedEventArgs(item, oldValue));
            }
        }

        private bool IsNavigatableKey(Keys keyData)
        {
            // Modifiers are masked off, so Shift+Up or Ctrl+Down still count as navigation keys.
            Keys keys = keyData & Keys.KeyCode;

            return (keys == Keys.Up) || (keys == Keys.Down);
        }
        #endregion IListEditorNavigation

        private static object InvokeNonVirtual(MethodInfo method, object[] args)
        {
            // Called with a null target, so the method must be static; the grid is passed in as
            // its first argument.
            return method.Invoke(null, args);
        }

        // Overrides Control.ProcessDialogKey to call the ContextViewsPropertyGrid.ProcessCmdKey
        // If that returns false then it deligates to the expando ProcessDialogKey method
        protected override bool ProcessDialogKey(Keys keyData)
        {
            Message message = new Message();
            // Order: navigation keys first when the edit box is not focused, then ProcessCmdKey,
            // then the reflected dialog-key method, and only then the base grid. An earlier step
            // returning true stops the later ones.
            bool editorVisible = EditControl != null && EditControl.Focused;

            // Handle special cases like DialogKeys etc. so the nested property grid works
            if (!editorVisible && IsNavigatableKey(keyData) && ProcessKeyNavigationRequest(ref message, keyData))
            {
                return true;
            }
            // ProcessCmdKey also routes Up and Down to ProcessKeyNavigationRequest, which returns
            // true for them, so these keys never reach the base handler.
            if (ProcessCmdKey(ref message, keyData))
            {
                return true;
            }
            // processDialogKeyMethodInfo is not assigned anywhere in this class, so this branch
            // runs only if it was set some other way.
            if (processDialogKeyMethodInfo != null)
            {
                object[] args = new object[] { this, keyData };
                return (bool)InvokeNonVirtual(processDialogKeyMethodInfo, args);
            }
            // Reached for keys that neither navigation nor ProcessCmdKey handled.
            return base.ProcessDialogKey(keyData);
        }

        // Overrides Control.ProcessCmdKey to focus the edit control on Ctrl+M and to
        // handle up/down navigation.
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool processedKey = false;
         
            // Ctrl+M counts as handled whenever an edit box exists, even when it already has
            // focus.
            if ((keyData == (Keys.Control | Keys.M)) && EditControl != null)
            {
                processedKey = true;

                if (!editControl.Focused)
                {
                    editControl.Focus();
                }                    
            }

            // Any Up or Down key is reported as handled here, whether or not the selection moved.
            if (ProcessKeyNavigationRequest(ref msg, keyData) == true)
            {
                processedKey = true;
            }
            // The base method runs only when neither check above handled the key.
            return processedKey || base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Expects a non-null item; it reads item.Parent straight away.
        /// </summary>
        private GridItem PreviousGridItem(GridItem item)
        {
            // Rows are located through their parent's GridItems list, so a row without a parent
            // cannot be compared with siblings.
            GridItem parentItem = item.Parent;
            // return parent
            if (parentItem != null)
            {
                GridItemCollection gridItems = parentItem.GridItems;
                int itemIndex = IndexOf(gridItems, item);
                // Moving up from a row that has an earlier sibling lands on that sibling's last
                // visible descendant: if A is expanded with children A1 and A2, and A2 is
                // collapsed, the row before B is A2.
                if (itemIndex > 0)
                {
                    item = gridItems[itemIndex - 1];

                    GridItem lastChild = item;
                    // Descends only through expanded rows that have children, so the result is the
                    // row displayed just above.
                    while ((lastChild.Expanded) && (lastChild.GridItems.Count > 0))
                    {
                        lastChild = lastChild.GridItems[lastChild.GridItems.Count - 1];
                    }
                    return lastChild;
                }
                // The first child moves up to its parent unless that parent is the topmost row,
                // whose Parent is null.
                if (parentItem.Parent != null)
                {
                    return parentItem;
                }
                // The first child of the topmost row has nowhere to go and stays where it is.
                return item;
            }

            // For a row without a parent the current selection is returned, so Up leaves the
            // selection unchanged.
            item = SelectedGridItem;
            return item;
        }

        /// <summary>
        /// With enterChild true an expanded row moves into its first child; recursion passes false
        /// so that climbing out of a group does not re-enter it.
        /// </summary>
        private GridItem NextGridItem(GridItem item, bool enterChild)
        {
            // A collapsed row, or one with no children, falls through to its next sibling.
            if ((enterChild) && item.Expanded && (item.GridItems.Count > 0))
            {
                return item.GridItems[0];
            }
            GridItem parentItem = item.Parent;

            if (parentItem != null)
            {
                GridItemCollection gridItems = parentItem.GridItems;
                int index = IndexOf(gridItems, item);
                GridItem gridItem;
                if (index >= 0)
                {
                    // For the last child, the step is repeated on the parent: if A1 is A's last
                    // child and B follows A, Down from A1 gives B.
                    if (index >= gridItems.Count - 1)
                    {
                        return NextGridItem(parentItem, false);
                    }
                    gridItem = gridItems[index + 1];
                    return gridItem;
                }
            }
            else
            {
                // At the top, where Parent is null, the current selection is returned, so Down
                // past the last row leaves the selection where it is.
                item = SelectedGridItem;
            }
            // Also reached when the row is not found among its parent's children (index -1), which
            // returns the row itself.
            return item;
        }

        #region Newly added methods
        // Selects next/previous GridItem from the propertygrid.
        public bool SelectGridItem(bool upDirection)
        {
            // Works from the current SelectedGridItem, which must not be null.
            PropertyGrid pg = this;
            GridItem selGridItem = null;
            if (upDirection == false)
            {
                selGridItem = NextGridItem(pg.SelectedGridItem, true);
            }
            else
            {
                selGridItem = PreviousGridItem(pg.SelectedGridItem);
            }

            // Returns false only when the neighbour lookup gives null; staying on the same row
            // still returns true.
            if (selGridItem != null)
            {
                pg.SelectedGridItem = selGridItem;
                return true;
            }

            return false;
        }

        private bool ProcessKeyNavigationRequest(ref Message msg, Keys keyData)
        {
            // Everything except Up and Down is left to the caller.
            if (IsNavigatableKey(keyData) == false)
            {
                return false;
            }

            Keys keys = keyData & Keys.KeyCode;

            bool isUpDirection;
            // The edit box having focus decides which kind of navigation applies.
            bool hsEditor = EditControl != null && EditControl.Focused;

            if (keys == Keys.Up)
            {
                isUpDirection = true;
            }
            else
            {
                isUpDirection = false;
            }

            // Without the edit box focused, Up and Down go to the list editor and do not move the
            // grid's selection.
            if (hsEditor == false)
            {
                ListEditorNavigation(keys);
            }
            else
            {
                // With the edit box focused, the selection moves to the neighbouring row in the
                // order PreviousGridItem and NextGridItem define.
                GridItem adjacentItem = isUpDirection ? PreviousGridItem(SelectedGridItem) : NextGridItem(SelectedGridItem, true);
                if (adjacentItem != null)
                {
                    SelectedGridItem = adjacentItem;
                    // Repaints so the newly selected row shows at once.
                    Refresh();
                }
            }

            // Reports any Up or Down as handled, so the base grid never gets these keys.
            return true;                
        }
        #region Debuging Funcs
        // Sets focus to the control and to each of its parents that can take it.
        private void SetupControlFocus(Control thisControl)
        {
            // Focuses the control first and then each ancestor in turn, so the outermost ancestor
            // that can take focus is the last one focused.
            if (thisControl != null)
            {
                if (thisControl.CanFocus == true)
                {
                    thisControl.Focus();
                }
                SetupControlFocus(thisControl.Parent);
            }
        }
        #endregion

        #endregion

        #region Handle tooltips
        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            // Runs on every layout pass, but only the first pass creates a tooltip.
            SetupPropertyToolTip();
        }

        private ContextViewToolTip PropertyToolTip
        {
            get
            {
                return propertyToolTip;
            }
            set
            {
                // Disposes the previous tooltip before replacing it, so an instance stored here
                // must not be used again after being replaced.
                if (propertyToolTip != null)
                {
                    propertyToolTip.Dispose();
                }

                propertyToolTip = value;
            }
        }

        private Point InvalidPosition
        {
            get
            {
                return invalidPosition;
            }
            set
            {
                invalidPosition = value;
            }
        }

        private Size CaptionSize
        {
            get
            {
                return captionSize;
            }
            set
            {
                captionSize = value;
            }
        }

        private Size BodySize
        {
            get
            {
                return bodySize;
            }
            set
            {
                bodySize = value;
            }
        }

        #endregion

        #region Label Auto Size Feature

        // Create new tooltip element.
        private void SetupPropertyToolTip()
        {
            if (PropertyToolTip == null)
            {
                PropertyToolTip = new ContextViewToolTip();
            }
        }
        #region Grid fetch methods
        public static PropertyDescriptor MergePropertyDescriptorCheck(PropertyDescriptor propertyDescriptor)
        {
            // A merged descriptor, used when several objects are selected at once, is replaced by
            // the descriptor of the first object behind it.
            if (propertyDescriptor is MergePropertyDescriptor)
            {
                propertyDescriptor = ((MergePropertyDescriptorCollection)((MergePropertyDescriptor)propertyDescriptor).Descriptors)[0];
            }
            return propertyDescriptor;
        }

        private Point GetPropertyGridViewRowColumn(Point location)
        {
            // Get information from PropertyGridView for cursor position. 
            PropertyInfo pvi = null;
            // Passing true makes GetType throw if the internal view type cannot be loaded, instead
            // of returning null.
            Type pgv = Type.GetType("System.Windows.Forms.PropertyGridInternal.PropertyGridView, System.Windows.Forms", true);
            // Asks the internal view for an indexed, non-public property that converts a client
            // point to a row and column.
            pvi = pgv.GetProperty("GridEntryHitTestInfo", BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.GetProperty);
            if (pvi != null)
            {
                // The cursor point is in screen coordinates, so it is converted to this control's
                // client coordinates before the hit test.
                object[] glocation = { PointToClient(location) };
                return (Point)pvi.GetValue(PropertyGridView, glocation);
            }
            else
            {
                // Returned when the hit-test property is missing; this field is not assigned
                // anywhere in this class.
                return invalidPosition;
            }
        }

        private object GetGridEntryFromRow(Point point)
        {
            // Return the dependency object from the grid at the cursor location
            PropertyInfo piGridEntry = propertyGridView.GetType().GetProperty("SelectedGridEntry", BindingFlags.NonPublic | BindingFlags.Instance);
            // Reads the view's non-public SelectedGridEntry property by name.
            return piGridEntry.GetValue(propertyGridView, null);
        }

        private PropertyDescriptor GetPropertyDescriptorAtRow(Point point)
        {
            // Return the propertyDescriptor under the mouse as long as it is not categorized
            object ge = GetGridEntryFromRow(point);
            if (ge == null)
            {
                return null;
            }
            // Gets the entry's PropertyDescriptor by reflection because the entry type is not
            // public.
            PropertyDescriptor pd = ge.GetType().GetProperty("PropertyDescriptor").GetValue(ge, null) as PropertyDescriptor;
            // Category rows give null so that callers only ever receive real properties.
            if (pd is CategorizedPropertyDescriptor)
            {
                return null;
            }
            // Unwrapped so callers get a single object's descriptor even when several objects are
            // selected.
            pd = MergePropertyDescriptorCheck(pd);
            return pd;
        }

        private PropertyDescriptor PropertyDescriptorUnderMouse
        {
            get
            {
                // Searches Cursor for a non-public instance getter named get_Position; when it is
                // absent the property is null.
                MethodInfo mi = typeof(Cursor).GetMethod("get_Position", BindingFlags.NonPublic | BindingFlags.Instance);
                if (mi != null)
                {
                    // Invoked on Cursor.Current, and the point it returns goes through the row hit
                    // test before the entry lookup.
                    Point pt = (Point)mi.Invoke(Cursor.Current, null);
                    return GetPropertyDescriptorAtRow(GetPropertyGridViewRowColumn(pt));
                }

                return null;
            }
        }

        // Locate an ITypeDescriptorContext from context menu
        private ITypeDescriptorContext TypeDescriptorContextUnderMouse
        {
            get
            {
                MethodInfo mi = typeof(Cursor).GetMethod("get_Position", BindingFlags.NonPublic | BindingFlags.Instance);
                if (mi != null)
                {
                    Point pt = (Point)mi.Invoke(Cursor.Current, null);
                    return GetGridEntryFromRow(GetPropertyGridViewRowColumn(pt)) as ITypeDescriptorContext;
                }

                return null;
            }
        }

        public ITypeDescriptorContext TypeDescriptorContextSelected
        {
            get
            {
                if (SelectedGridItem != null)
                {
                    // Reads the non-public SelectedGridEntry of this grid and then that entry's
                    // non-public Context, both matched by name without regard to case.
                    object obExp = GetType().InvokeMember("SelectedGridEntry", BindingFlags.IgnoreCase | BindingFlags.NonPublic |
                                        BindingFlags.GetProperty | BindingFlags.Instance, null, this, null);
                    // Returns null when the Context value does not implement
                    // ITypeDescriptorContext.
                    return obExp.GetType().InvokeMember("Context", BindingFlags.IgnoreCase | BindingFlags.NonPublic |
                                        BindingFlags.GetProperty | BindingFlags.Instance, null, obExp, null) as ITypeDescriptorContext;
                }

                return null;
            }
        }

        /// <summary>
        /// Only stored here; AutoBestFitLabelColumn is the method that actually resizes the label
        /// column.
        /// </summary>
        [Category("Label Column Sizing"),
        Description("Move the splitter automatically to best fit all properties shown"),
        DisplayName("Auto Size")]
        public bool AutoLabelSizing
        {
            get { return autoLabelSizing; }
            set { autoLabelSizing = value; }
        }

        /// <summary>
        /// Added to the measured label width in AutoBestFitLabelColumn.
        /// </summary>
        [DisplayName("Label Right Margin"),
        Category("Label Column Sizing"),
        Description("Margin to the right of the label when auto sized.")]
        public int AutoLabelSizingMargin
        {
            get
            {
                return autoLabelSizingMargin;
            }
            set
            {
                autoLabelSizingMargin = value;
            }
        }
        #endregion

        #region Splitter


        /// <summary>
        /// Moves the splitter to x pixels
        /// </summary>
        /// <param name="x"></param>
        public void MoveSplitter(int x)
        {
            // Quietly does nothing when the internal view is unknown.
            if (PropertyGridView == null)
            {
                return;
            }

            // MoveSplitterTo is a non-public method of the internal view; when it is missing the
            // call is skipped without an error.
            MethodInfo moveSplitterTo = PropertyGridView.GetType().GetMethod("MoveSplitterTo", BindingFlags.NonPublic | BindingFlags.Instance);
            if (moveSplitterTo != null)
            {
                moveSplitterTo.Invoke(PropertyGridView, new object[] { x });
            }
        }

        /// <summary>
        /// Walks the rows recursively and returns the widest label plus its indentation, where
        /// depth * padding is the indent; a label 80 pixels wide at depth 2 with padding 10 counts
        /// as 100.
        /// </summary>
        private int GetGridGroupBestFit(GridItemCollection gridItems, int longestName, int depth, int padding)
        {
            foreach (GridItem prop in gridItems)
            {
                // Rows with no descriptor or an empty label are not measured, but their children
                // still are.
                if (prop.PropertyDescriptor != null && !String.IsNullOrEmpty(prop.Label))
                {
                    // Measuring needs the grid to be inside a form, because the Graphics comes
                    // from FindForm's handle; a new one is created and disposed for every row.
                    using (Graphics graphics = Graphics.FromHwnd(FindForm().Handle))
                    {
                        longestName = Math.Max(
                                                (int)(graphics.MeasureString(
                                                    prop.Label, Font).Width) + depth * padding,
                                                longestName
                                                );
                    }
                }

                // Collapsed rows are measured too, so the width fits every row, not only the
                // visible ones.
                if (prop.Expandable)
                {
                    longestName = GetGridGroupBestFit(prop.GridItems, longestName, depth + 1, padding);
                }
            }
            return longestName;
        }

        // Set label column width. 
        public void AutoBestFitLabelColumn(int padding)
        {
            // Calculate extra padding to allow for depth of the property.
            GridItemCollection gridItems = GetGridItems();
            // Without the internal view's entries the column is left as it is.
            if (gridItems == null)
            {
                return;
            }
            int longestName = GetGridGroupBestFit(gridItems, 0, 0, padding);
            // Example: longest label 100 with a margin of 8 moves the splitter to 108.
            longestName = longestName + AutoLabelSizingMargin;
            // Never narrower than padding: with no labels and a margin of 0 the result is 0, which
            // is raised to padding.
            longestName = (longestName < padding) ? padding : longestName;
            MoveSplitter(longestName);
        }
        #endregion
        #endregion
        
        #region NumericalTypeValidation Properties
        /// <summary>
        /// The selected property's keystroke pattern, copied from its validation entry.
        /// </summary>
        private string KeySetPattern
        {
            get
            {
                return keySetPattern;
            }
            set
            {
                keySetPattern = value;
            }
        }

        /// <summary>
        /// The selected property's whole-text pattern, copied from its validation entry.
        /// </summary>
        private string ValidInputPattern
        {
            get
            {
                return validInputPattern;
            }
            set
            {
                validInputPattern = value;
            }
        }

        private RegexOptions PatternOptions
        {
            get
            {
                return patternOptions;
            }
            set
            {
                patternOptions = value;
            }
        }

        private IRange Range
        {
            get
            {
                return range;
            }
            set
            {
                range = value;
            }
        }

        private NumericalTypeValidation NumericalTypeValidationMethod
        {
            get
            {
                return numericalTypeValidationMethod;
            }

            set
            {
                numericalTypeValidationMethod = value;
            }
        }
        #endregion

        #region Editcontrol limitations
        private GridItem SelectedItem
        {
            get
            {
                return gridItem;
            }
            set
            {
                gridItem = value;
            }
        }

        public TextBox EditControl
        {
            get
            {
                return editControl;
            }
            private set
            {
                editControl = value;
            }
        }

        private void UpdateEditControl()
        {
            // Nothing is set up until an edit box exists.
            if (EditControl != null)
            {
                // Caluclate maximum length required for the return value.
                PropertyDescriptor pd = SelectedGridItem != null ? SelectedGridItem.PropertyDescriptor : null;
                // With no selected property the limits stay as they were, but the handlers below
                // are still attached.
                if (pd != null)
                {
                    Type type = pd.PropertyType;

                    // Ensure validation properties are set.
                    SetDefaultNumericalTypeValidation(type);
                    // Range follows the selected type's entry and is null for types that have
                    // none.
                    Range = NumericalTypeValidationMethod != null ? NumericalTypeValidationMethod.Range : null;

                    // The checks run in order, so a property whose type a Char can be assigned to
                    // (Char itself, or object) takes this first branch.
                    if (type.IsAssignableFrom(typeof(Char)))
                    {
                        EditControl.MaxLength = 2;
                    }
                    else if (type.IsAssignableFrom(typeof(String)))
                    {
                        EditControl.MaxLength = 0;
                    }
                    else if (type.IsSubclassOf(typeof(Enum)))
                    {
                        int val = 0;
                        EditControl.MaxLength = val.ToString().Length;
                    }
                    else if (NumericalTypeValidationMethod != null)
                    {
                        // Numeric types get the MaxLength from their table entry.
                        EditControl.MaxLength = NumericalTypeValidationMethod.MaxLength;
                    }
                }

                // Removing each handler before adding it keeps exactly one subscription, even
                // though this runs on every selection change on the same edit box.
                EditControl.TextChanged -= new EventHandler(EditControl_TextChanged);
                EditControl.TextChanged += new EventHandler(EditControl_TextChanged);
                EditControl.Validating -= new CancelEventHandler(EditControl_Validating);
                EditControl.Validating += new CancelEventHandler(EditControl_Validating);
                EditControl.KeyPress -= new KeyPressEventHandler(EditControl_KeyPress);
                EditControl.KeyPress += new KeyPressEventHandler(EditControl_KeyPress);
                EditControl.Disposed -= new EventHandler(EditControl_Disposed);
                EditControl.Disposed += new EventHandler(EditControl_Disposed);

                // A Boolean row whose text already shows True or False tries to open its editor
                // right away.
                if (SelectedGridItem != null && SelectedGridItem.PropertyDescriptor != null)
                {
                    if ((typeof(Boolean).IsAssignableFrom(SelectedGridItem.PropertyDescriptor.PropertyType)))
                    {
                        if (EditControl.Text == "True" || EditControl.Text == "False")
                        {
                            ShowInlineEditor();
                        }
                    }
                }
            }
        }

        void EditControl_Disposed(object sender, EventArgs e)
        {
            // Detaches the same four handlers that UpdateEditControl attached, using the disposed
            // box passed as sender.
            if (sender is TextBox)
            {
                (sender as TextBox).Disposed -= new EventHandler(EditControl_Disposed);
                (sender as TextBox).TextChanged -= new EventHandler(EditControl_TextChanged);
                (sender as TextBox).Validating -= new CancelEventHandler(EditControl_Validating);
                (sender as TextBox).KeyPress -= new KeyPressEventHandler(EditControl_KeyPress);
            }
        }

        private void SetDefaultNumericalTypeValidation(Type type)
        {
            // The lookup uses the exact type, so a subclass or an unlisted numeric type such as
            // Decimal gets no entry.
            if (numericalTypeValidations.ContainsKey(type))
            {
                NumericalTypeValidation num = numericalTypeValidations[type];
                NumericalTypeValidationMethod = num;
                KeySetPattern = num.KeySetPattern;
                ValidInputPattern = num.ValidInputPattern;
            }
            else
            {
                // Types without an entry clear the numeric settings, so settings from the previous
                // row are not left behind.
                NumericalTypeValidationMethod = null;
                KeySetPattern = String.Empty;
                ValidInputPattern = String.Empty;
            }
        }

        protected override void OnSelectedGridItemChanged(SelectedGridItemChangedEventArgs e)
        {
            // The base method runs first, so SelectedGridItem already names the new row when the
            // edit box is reconfigured.
            base.OnSelectedGridItemChanged(e);
            UpdateEditControl();
        }
        #endregion

        #region Inline TypeEditors
        // Handles situation where tbool isnt switching in inline editor.
        private bool NeedsDropDown()
        {
            // True when the property type both has a public DropDown property and implements
            // ICustomTypeDescriptor, or when the descriptor carries NotifyParentProperty(true).
            return (SelectedGridItem != null &&
                    SelectedGridItem.PropertyDescriptor != null &&
                    SelectedGridItem.PropertyDescriptor.PropertyType != null &&
                    SelectedGridItem.PropertyDescriptor.PropertyType.GetProperty("DropDown") != null &&
                    typeof(ICustomTypeDescriptor).IsAssignableFrom(SelectedGridItem.PropertyDescriptor.PropertyType)) ||
                        (SelectedGridItem != null &&
                         SelectedGridItem.PropertyDescriptor != null &&
                         SelectedGridItem.PropertyDescriptor.Attributes.Contains(NotifyParentPropertyAttribute.Yes));
        }

        private void ShowInlineEditor()
        {
            if (SelectedGridItem != null && SelectedGridItem.PropertyDescriptor != null)
            {
                // Property types that implement RSEditor.IInlineEditor are excluded; the others
                // act only when NeedsDropDown agrees.
                if ((typeof(RSEditor.IInlineEditor).IsAssignableFrom(SelectedGridItem.PropertyDescriptor.PropertyType) == false) && NeedsDropDown())
                {
                    // SendKeys queues an F4 keystroke for the active window instead of opening an
                    // editor directly.
                    SendKeys.Send("{F4}");
                    EditControl.LostFocus -= new EventHandler(EditControl_GotFocus);
                }
            }
        }

        public PropertyDescriptor LastUITypeEditorPropertyDescriptor
        {
            get
            {
                return this.lastUITypeEditorPropertyDescriptor;
            }
            set
            {
                this.lastUITypeEditorPropertyDescriptor = value;
            }
        }

        /// <summary>
        /// A one-shot flag: EditControl_Click clears it before showing the editor, so only the next
        /// click acts on it.
        /// </summary>
        public bool ClickToShowEditor
        {
            get
            {
                return this.handleClickEvent;
            }
            set
            {
                this.handleClickEvent = value;
            }
        }

        void EditControl_Click(object sender, EventArgs e)
        {
            if (ClickToShowEditor)
            {
                ClickToShowEditor = false;
                ShowInlineEditor();
            }
        }

        void EditControl_GotFocus(object sender, EventArgs e)
        {
            // When every selected object implements RSEditor.IInlineEditor, the editor is shown
            // whatever the property type.
            if (AllObjectOfType(typeof(RSEditor.IInlineEditor)))
            {
                ShowInlineEditor();
            }
            else if (SelectedGridItem != null && SelectedGridItem.PropertyDescriptor != null)
            {
                // Otherwise only Boolean rows that show True or False trigger it, the same check
                // UpdateEditControl makes.
                if ((typeof(Boolean).IsAssignableFrom(SelectedGridItem.PropertyDescriptor.PropertyType)))
                {
                    if (EditControl.Text == "True" || EditControl.Text == "False")
                    {
                        ShowInlineEditor();
                    }
                }
            }
        }

        private bool AllObjectOfType(Type requiredType)
        {
            // Starts false when nothing is selected, and the checks below can only turn it false,
            // so a null SelectedObject always gives false.
            bool allOfType = SelectedObject != null;

            // With several objects selected, every one of them must be of the type; the first
            // mismatch stops the loop.
            if (SelectedObjects != null && SelectedObjects.Length > 0)
            {
                foreach (Object obj in SelectedObjects)
                {
                    if (!requiredType.IsInstanceOfType(obj))
                    {
                        allOfType = false;
                        break;
                    }
                }
            }
            else if (!requiredType.IsInstanceOfType(SelectedObject))
            {
                allOfType = false;
            }

            return allOfType;
        }
        #endregion

        #region EditControl_KeyPress
        void EditControl_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (sender is TextBox && keySetPattern != null)
            {
                TextBox temp = sender as TextBox;
                // Once the caret is at or past MaxLength, every key except Backspace and Escape is
                // blocked; the test is on the caret position, not on the text length.
                if (!(e.KeyChar == (char)Keys.Back || e.KeyChar == (char)Keys.Escape) && temp.SelectionStart >= temp.MaxLength)
                {
                    e.Handled = true;
                    return;
                }
                // Backspace and Escape always pass; any other key passes only if the single typed
                // character matches the keystroke pattern.
                if (e.KeyChar == (char)Keys.Back || e.KeyChar == (char)Keys.Escape || Regex.IsMatch(e.KeyChar.ToString(), keySetPattern, patternOptions))
                {
                    return;
                }
                // Marking the key handled stops the text box from inserting it.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Called from the value-UI items-changed handler that the constructor attaches.
        /// </summary>
        public void PropertyValueUIServiceUpdate()
        {
            Refresh();
        }

        /// <summary>Shows the shown object's values again, its selected row staying selected.</summary>
        public void RefreshValues()
        {
            // Goes through the base grid's value-UI change handler instead of calling Refresh.
            OnNotifyPropertyValueUIItemsChanged(this, EventArgs.Empty);
        }
        #endregion

        #region EditControl_Update
        void EditControl_TextChanged(object sender, EventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox temp = sender as TextBox;

                // A null pattern skips the check; SetDefaultNumericalTypeValidation sets it to a
                // string for every selection.
                if (validInputPattern != null)
                {
                    if (temp.Text.Length == 0 || Regex.IsMatch(temp.Text, validInputPattern, patternOptions))
                    {
                        // Value is valid, make sure it is validated when the editor loses focus.
                        editControl.Validating -= EditControl_Validating;
                        editControl.Validating += EditControl_Validating;
                    }
                    else
                    {
                        // Value is invalid, make sure it is rejected when the editor loses focus.
                        editControl.Validating -= EditControl_Validating;
                        editControl.Validating += EditControl_Validating;
                    }
                }
            }
        }

        void EditControl_Validating(object sender, CancelEventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox temp = sender as TextBox;

                // With no pattern there is nothing to check, so validation always succeeds.
                if (validInputPattern != null)
                {
                    if (!(Regex.IsMatch(temp.Text, validInputPattern, patternOptions)))
                    {
                        // Cancelling keeps focus in the edit box, so the text cannot be committed
                        // until it matches the pattern.
                        e.Cancel = true;
                        return;
                    }
                }
            }
        }
        #endregion

        #region Expanded Properties
        private GridItem FindGridItem(string propertyName, IEnumerable gridItems)
        {
            // A null collection or an empty name finds nothing.
            if (gridItems == null || String.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            foreach (GridItem gridItem in gridItems)
            {
                // Only rows with a descriptor can match, so a category row whose label equals the
                // name is searched into but never returned.
                if (gridItem.PropertyDescriptor != null)
                {
                    if (gridItem.Label == propertyName)
                    {
                        return gridItem;
                    }
                }
                // Recursively search grid items if they have children.
                if (gridItem.Expandable)
                {
                    // Depth-first, so with duplicate labels the first match in pre-order wins,
                    // even inside collapsed rows.
                    GridItem moreGridItem = FindGridItem(propertyName, gridItem.GridItems);
                    if (moreGridItem != null)
                    {
                        return moreGridItem;
                    }
                }
            }

            // Could not be found.
            return null;
        }

        public GridItem FindGridItem(string propertyName)
        {
            if (String.IsNullOrEmpty(propertyName))
            {
                return null;
            }

            // Searches from the top-level entries of the internal view; returns null when they
            // cannot be read.
            return FindGridItem(propertyName, GetGridItems());
        }

        /// <summary>
        /// path must have at least one element, because path[level] is read for every row at the
        /// current level.
        /// </summary>
        private GridItem FindGridItem(string[] path, int level, GridItemCollection gridItems)
        {
            if (gridItems == null)
            {
                return null;
            }

            foreach (GridItem item in gridItems)
            {
                // Labels are compared exactly, segment by segment: ["Layout", "Size"] finds the
                // row Size under the top-level row Layout.
                if (item.Label == path[level])
                {
                    if (level == path.Length - 1)
                    {
                        return item;
                    }

                    // If the deeper search fails, the loop goes on to later rows with the same
                    // label at this level.
                    GridItem moreItem = FindGridItem(path, level + 1, item.GridItems);

                    if (moreItem != null)
                    {
                        return moreItem;
                    }
                }
            }

            // Unable to find item.
            return null;
        }

        /// <summary>
        /// Obtains a GridItemCollection as returned by GridItem.GridItems.
        /// </summary>
        /// <returns>Null if unable to perform the get operation.</returns>
        private GridItemCollection GetGridItems()
        {
            // Checks each level of the assumed nesting of child controls, so a different layout
            // returns null instead of throwing.
            if (Controls == null || Controls.Count < 1 || Controls[0].Controls == null ||
                    Controls[0].Controls.Count < 1 || Controls[0].Controls[0].Controls == null ||
                    Controls[0].Controls[0].Controls.Count < 1 || Controls[0].Controls[0].Controls[0].Controls == null)
            {
                return null;
            }

            foreach (Control c2 in Controls[0].Controls[0].Controls[0].Controls)
            {
                // The internal view is recognised by its type name, since the type itself is not
                // public.
                if (c2.GetType().Name == "PropertyGridView")
                {
                    // Calls the view's non-public EnumParentPropEntries with true and returns the
                    // result only if it is a GridItemCollection.
                    return
                        c2.GetType().InvokeMember("EnumParentPropEntries", BindingFlags.IgnoreCase | BindingFlags.Instance |
                        BindingFlags.NonPublic | BindingFlags.InvokeMethod, null, c2, new object[] { true }) as GridItemCollection;
                }
            }

            // Unable to find.
            return null;
        }

        /// <summary>
        /// Only top-level rows are recorded, by label; use GetExpandedPaths to capture nested rows.
        /// </summary>
        public List<string> GetExpandedGridItems()
        {
            List<string> retValue = new List<string>();
            GridItemCollection items = GetGridItems();

            if (items == null)
            {
                return retValue;
            }

            foreach (GridItem item in items)
            {
                if (item.Label != null && item.Expanded)
                {
                    retValue.Add(item.Label);
                }
            }

            return retValue;
        }

        /// <summary>
        /// Expands only the last row of each path; paths from GetExpandedPaths list every expanded
        /// ancestor before its descendants, so replaying them in order expands the parents first.
        /// </summary>
        public void SetExpandedPaths(IList<string[]> paths)
        {
            GridItemCollection gridItems = GetGridItems();

            // An empty grid or an empty path list does nothing.
            if (gridItems == null || gridItems.Count < 1 || paths == null || paths.Count < 1)
            {
                return;
            }

            foreach (String[] path in paths)
            {
                GridItem item = FindGridItem(path, 0, gridItems);

                // Paths that no longer match a row are skipped.
                if (item != null)
                {
                    item.Expanded = true;
                }
            }
        }

        /// <summary>
        /// Example: with Layout expanded and its child Size expanded, the result is ["Layout"]
        /// followed by ["Layout", "Size"].
        /// </summary>
        public IList<string[]> GetExpandedPaths()
        {
            GridItemCollection gridItems = GetGridItems();
            List<String[]> retValue = new List<String[]>();

            if (gridItems == null || gridItems.Count < 1)
            {
                // No expanded items to expand things.
                return retValue;
            }

            // Each top-level row starts with an empty parent path.
            foreach (GridItem gridItem in gridItems)
            {
                // Recursively enumerate expanded items.
                retValue.AddRange(GetExpandedPath(gridItem, new String[] { }));
            }

            return retValue;
        }

        private IList<String[]> GetExpandedPath(GridItem gridItem, String[] parentPath)
        {
            String[] gridItemPath = null;

            // A row with a null label cuts off its whole subtree, children included.
            if (gridItem.Label == null)
            {
                return new List<String[]>();
            }

            if (parentPath != null && parentPath.Length > 0)
            {
                // Each row gets a new array, so a path already added to the result is never
                // changed by a later one.
                gridItemPath = new String[parentPath.Length + 1];
                Array.Copy(parentPath, gridItemPath, parentPath.Length);
                gridItemPath[parentPath.Length] = gridItem.Label;
            }
            else
            {
                gridItemPath = new String[] { gridItem.Label };
            }

            List<String[]> retValue = new List<String[]>();

            // The row's path is added before its children's paths, which is the order
            // SetExpandedPaths needs.
            if (gridItem.Expanded)
            {
                retValue.Add(gridItemPath);
            }

            // Children of collapsed rows are visited too, so an expanded row inside a collapsed
            // parent is still recorded.
            foreach (GridItem childGridItem in gridItem.GridItems)
            {
                // Recursively enumerate expanded items.
                retValue.AddRange(GetExpandedPath(childGridItem, gridItemPath));
            }

            return retValue;
        }

        /// <summary>
        /// Only top-level rows are matched, and expandedItems must not be null.
        /// </summary>
        public void SetExpandedGridItems(List<string> expandedItems)
        {
            GridItemCollection items = GetGridItems();

            if (items == null)
            {
                return;
            }

            foreach (string expandedItem in expandedItems)
            {
                foreach (GridItem item in items)
                {
                    // With duplicate labels only the first top-level row is expanded.
                    if (item.Label != null && item.Label == expandedItem)
                    {
                        item.Expanded = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Matches the first row with this label at any depth, then expands it and selects it.
        /// </summary>
        public void ExpandGridItem(string propertyName)
        {
            GridItem gridItem = FindGridItem(propertyName);

            if (gridItem != null)
            {
                gridItem.Expanded = true;
                SelectedGridItem = gridItem;
            }
        }

        /// <summary>Expands a GridItem in the PropertyGrid.</summary>
        /// <param name="path">The path of the object in the GridItem hierarchy.</param>
        /// <param name="expandAllChildren">If true expands all children of the object.</param>
        public void ExpandGridItem(string[] path, bool expandAllChildren)
        {
            // Walks the path from the top-level entries; nothing happens if any segment fails to
            // match.
            GridItem gridItem = FindGridItem(path, 0, GetGridItems());

            if (gridItem != null)
            {
                gridItem.Expanded = true;

                // The subtree is expanded before the row is selected.
                if (expandAllChildren)
                {
                    ExpandAllChildGridItems(gridItem);
                }

                SelectedGridItem = gridItem;
            }
        }

        /// <summary>Expands all GridItems in the given GridItem as well as all the child items.</summary>
        private void ExpandAllChildGridItems(GridItem gridItem)
        {
            // Sets Expanded on every row in the subtree, leaves included, depth-first.
            gridItem.Expanded = true;
            foreach (GridItem item in gridItem.GridItems)
            {
                ExpandAllChildGridItems(item);
            }
        }

        /// <summary>
        /// Collapses the first row with this label at any depth and selects it; nothing happens
        /// when no row matches.
        /// </summary>
        public void CollapseGridItem(string propertyName)
        {
            GridItem gridItem = FindGridItem(propertyName);

            if (gridItem != null)
            {
                gridItem.Expanded = false;
                SelectedGridItem = gridItem;
            }
        }
        #endregion
    }
}
