using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Security.Permissions;
using System.Text;
using System.Xml;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Shared.Library;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
    [DebuggerDisplay("Property = {PropertyName}")]
    public class EdiXmlProperty : DataObjectCustomProperty, ICloneable
    {
        #region Constructors

        protected EdiXmlProperty(string propertyName, XmlNode xmlNode)
            : base(propertyName)
        {
            ModifiedValue = DOMUtilities.GetBooleanAttributeValue(xmlNode, "Modified", false);
            Clonable = DOMUtilities.GetBooleanAttributeValue(xmlNode, "Clonable", false);
            Advanced = DOMUtilities.GetBooleanAttributeValue(xmlNode, "Advanced", false);

            if (ReadOnly)
            {
                ReadOnly = false; // EDI Properties (Which are editable) are in this list 
            }

            XmlElement attributs = DOMUtilities.SelectSingleChild(xmlNode, "Attributes");
            if (attributs != null)
            {
                try
                {
                    XmlAttribute enumbs = attributs.Attributes["Editable"];

                    if (enumbs != null)
                    {
                        Obscured = Boolean.Parse(enumbs.Value);
                    }
                }
                catch
                {
                    Obscured = false;
                }

                Hidden = (DOMUtilities.GetBooleanAttributeValue(attributs, "Hidden", false) ? true : false);
            }

            IniSection = DOMUtilities.GetStringAttributeValue(xmlNode, "Section");
            IniLabel = DOMUtilities.GetStringAttributeValue(xmlNode, "Label");
            DisplayName = DOMUtilities.GetStringAttributeValue(xmlNode, "DisplayName");
            Description = DOMUtilities.GetStringAttributeValue(xmlNode, "Description");
            ReadOnly = DOMUtilities.GetBooleanAttributeValue(xmlNode, "ReadOnly", false);
            if (TagName.Equals("AdbEnabled", StringComparison.CurrentCultureIgnoreCase) || TagName.Equals("AdbConfigType", StringComparison.CurrentCultureIgnoreCase))
            {
                ReadOnly = false;
                Clonable = false;
            }
        }

        protected EdiXmlProperty(XmlNode xmlNode)
            : this("XMLTag", xmlNode)
        {
            Category = Strings.ResourceManager.GetString(DisplayName + ".category", Strings.CurrentCulture);
        }

        protected EdiXmlProperty(EdiXmlProperty ediXmlProperty)
            : base(ediXmlProperty)
        {
            ModifiedValue = ediXmlProperty.ModifiedValue;
            Clonable = ediXmlProperty.Clonable;
            Advanced = ediXmlProperty.Advanced;
            Obscured = ediXmlProperty.Obscured;
            IniSection = ediXmlProperty.IniSection;
            IniLabel = ediXmlProperty.IniLabel;
        }

        #endregion Constructors

        #region Methods

        public static bool GetBoolAttribute(XmlNode xmlNode, string attributeName, bool defaultValue)
        {
            return DOMUtilities.GetBooleanAttributeValue(xmlNode, attributeName, defaultValue);
        }

        public static string GetStringElementValue(XmlNode xmlNode, string name)
        {
            return DOMUtilities.GetStringValue(xmlNode, name);
        }

        public object ConvertValue(object value)
        {
            return ConvertValue(value, null);
        }

        public virtual object ConvertValue(object value, IFormatProvider formatProvider)
        {
            return value;
        }

        public virtual string IniValue()
        {
            return Value.ToString();
        }

        #endregion Methods

        #region Properties

        /// <summary>Whether the EDI XML marks the property as modified.</summary>
        public bool ModifiedValue { get; private set; }

        /// <summary>The value the property had when read; cleared once the value is saved.</summary>
        public object OriginalValue { get; set; }

        /// <summary>The value the property is read with from the EDI XML (its default).</summary>
        public object DefalutValue { get; protected set; }

        public bool Clonable { get; private set; }

        public bool Advanced { get; private set; }

        public bool Obscured { get; private set; }

        public bool Hidden
        {
            get;
            set;
        }

        public string IniSection { get; private set; }

        public string IniLabel { get; private set; }

        /// <summary>The tag the property is known by in the EDI configuration: its ini key.</summary>
        protected string TagName { get { return IniLabel ?? string.Empty; } }

        #endregion Properties

        #region Methods

        public static EdiXmlProperty CreateXmlProperty(XmlNode xmlNode)
        {
            switch (DOMUtilities.GetStringAttributeValue(xmlNode, "Type"))
            {
                case "Integer":
                    return new IntegerEdiXmlProperty(xmlNode);
                case "Double":
                    return new DoubleEdiXmlProperty(xmlNode);
                case "Boolean":
                    return new BooleanEdiXmlProperty(xmlNode);
                default:
                    return new StringEdiXmlProperty(xmlNode);
            }
        }

        public virtual object Clone()
        {
            return new EdiXmlProperty(this);
        }

        public override bool Equals(object obj)
        {
            EdiXmlProperty other = obj as EdiXmlProperty;
            if (other == null)
            {
                return false;
            }

            return PropertyName == other.PropertyName && IniSection == other.IniSection && IniLabel == other.IniLabel;
        }

        public override int GetHashCode()
        {
            return (PropertyName ?? "").GetHashCode() ^ (IniSection ?? "").GetHashCode() ^ (IniLabel ?? "").GetHashCode();
        }

        #endregion Methods
    }

    public class IntegerEdiXmlProperty : EdiXmlProperty, ICloneable
    {
        #region Constructors

        public IntegerEdiXmlProperty(IntegerEdiXmlProperty integerEdiXmlProperty)
            : base(integerEdiXmlProperty)
        {
        }

        public IntegerEdiXmlProperty(XmlNode xmlNode)
            : base(xmlNode)
        {
            XmlElement attributs = DOMUtilities.SelectSingleChild(xmlNode, "Attributes");
            if (attributs != null)
            {
                if (!TagName.Equals("AdbConfigType", StringComparison.CurrentCultureIgnoreCase))
                {
                    try
                    {
                        int port;
                        int maxport;
                        port = Convert.ToInt32(attributs.Attributes["Minimum"].Value, CultureInfo.CurrentCulture);
                        maxport = Convert.ToInt32(attributs.Attributes["Maximum"].Value, CultureInfo.CurrentCulture);
                        ConstructionValue = new ElteLix.Administrator.ContextViews.Helpers.Int32Range(port, maxport);
                    }
                    catch (FormatException)
                    {
                    }
                    catch (OverflowException)
                    {
                    }
                }
            }

            int constructedValue = 0;

            attributs = DOMUtilities.SelectSingleChild(xmlNode, "AttributeValue");
            if (attributs != null)
            {
                constructedValue = (Int32)ConvertValue(attributs.InnerText, CultureInfo.CurrentCulture);
            }

            Value = constructedValue;
            OriginalValue = constructedValue;
        }

        #endregion Constructors

        #region Methods

        public override object ConvertValue(object value, IFormatProvider formatProvider)
        {
            return Convert.ToInt32(value, formatProvider);
        }

        #endregion Methods

        #region Properties

        public override Type PropertyType
        {
            get
            {
                return typeof(int);
            }
        }

        #endregion Properties

        #region Methods

        public override object Clone()
        {
            return new IntegerEdiXmlProperty(this);
        }

        #endregion Methods
    }

    public class DoubleEdiXmlProperty : EdiXmlProperty, ICloneable
    {
        #region Constructors

        public DoubleEdiXmlProperty(DoubleEdiXmlProperty doubleEdiXmlProperty)
            : base(doubleEdiXmlProperty)
        {
        }

        public DoubleEdiXmlProperty(XmlNode xmlNode)
            : base(xmlNode)
        {
            XmlElement attributs = DOMUtilities.SelectSingleChild(xmlNode, "Attributes");
            if (attributs != null)
            {
                try
                {
                    double port;
                    double maxport;
                    port = Convert.ToDouble(attributs.Attributes["Minimum"].Value, CultureInfo.CurrentCulture);
                    maxport = Convert.ToDouble(attributs.Attributes["Maximum"].Value, CultureInfo.CurrentCulture);
                    ConstructionValue = new ElteLix.Administrator.ContextViews.Helpers.DoubleRange(port, maxport);
                }
                catch (FormatException)
                {
                }
                catch (OverflowException)
                {
                }
            }

            double constructedValue = 0;

            attributs = DOMUtilities.SelectSingleChild(xmlNode, "AttributeValue");
            if (attributs != null)
            {
                constructedValue = (Double)ConvertValue(attributs.InnerText, CultureInfo.CurrentCulture);
            }

            Value = constructedValue;
            OriginalValue = constructedValue;
        }

        #endregion Constructors

        #region Methods

        public override object ConvertValue(object value, IFormatProvider formatProvider)
        {
            return Convert.ToDouble(value, formatProvider);
        }

        #endregion Methods

        #region Properties

        public override Type PropertyType
        {
            get
            {
                return typeof(double);
            }
        }

        #endregion Properties

        #region Methods

        public override object Clone()
        {
            return new DoubleEdiXmlProperty(this);
        }

        #endregion Methods
    }

    public class BooleanEdiXmlProperty : EdiXmlProperty, ICloneable
    {
        #region Constructors

        public BooleanEdiXmlProperty(BooleanEdiXmlProperty booleanEdiXmlProperty)
            : base(booleanEdiXmlProperty)
        {
        }

        public BooleanEdiXmlProperty(XmlNode xmlNode)
            : base(xmlNode)
        {
            bool constructedValue = false;
            XmlElement attributs = DOMUtilities.SelectSingleChild(xmlNode, "AttributeValue");

            if (attributs != null)
            {
                constructedValue = (bool)ConvertValue(attributs.InnerText, CultureInfo.CurrentCulture);
            }

            Value = constructedValue;
            ConverterType = typeof(YesNoTypeConverter);
            Editor = typeof(EnumListBoxEditor<bool>);
        }

        #endregion Constructors

        #region Methods

        public override object ConvertValue(object value, IFormatProvider formatProvider)
        {
            return Convert.ToBoolean(value, formatProvider);
        }

        public override string IniValue()
        {
            return (((bool)Value == true) ? "1" : "0");
        }

        public override object Clone()
        {
            return new BooleanEdiXmlProperty(this);
        }

        #endregion Methods
    }

    public class StringEdiXmlProperty : EdiXmlProperty, ICloneable
    {
        #region Constructors

        public StringEdiXmlProperty(StringEdiXmlProperty stringEdiXmlProperty)
            : base(stringEdiXmlProperty)
        {
        }

        public StringEdiXmlProperty(XmlNode xmlNode)
            : base(xmlNode)
        {
            XmlElement attributs = DOMUtilities.SelectSingleChild(xmlNode, "Attributes");

            if (attributs != null)
            {
                ReadOnly = (DOMUtilities.GetBooleanAttributeValue(attributs, "ReadOnly", false) ? true : false);
            }


            attributs = DOMUtilities.SelectSingleChild(xmlNode, "AttributeValue");
            string constructedValue = "";
            if (attributs != null)
            {
                constructedValue = (string)ConvertValue(attributs.InnerText, CultureInfo.CurrentCulture);
            }

            Value = constructedValue;
            if (Obscured == true)
            {
                ConverterType = typeof(ObscureStringConverter);
                Editor = typeof(ObscureStringEditor);

                TypeDescriptor.AddAttributes(this.GetType(), new ObscureStringAttribute(IniSection,null,null));

            }
        }

        #endregion Constructors

        #region Methods

        public override object ConvertValue(object value, IFormatProvider formatProvider)
        {
            return Convert.ToString(value, formatProvider);
        }

        public override string IniValue()
        {
            return (string)(Value ?? "");
        }

        public override object Clone()
        {
            return new StringEdiXmlProperty(this);
        }

        #endregion Methods
    }

    [DebuggerDisplay("Option = {IniValue} : { DisplayValue}")]
    public class SelectionOption : IListBoxItem, IComparable
    {
        #region Fields

        private string _iniValue;
        private string _displayValue;
        private int _id;

        #endregion Fields

        #region Constructors

        public SelectionOption(string iniValue, string displayValue)
        {
            _iniValue = iniValue;
            _displayValue = displayValue;
        }

        #endregion Constructors

        #region Properties

        public string IniValue
        {
            get
            {
                return _iniValue;
            }
            set
            {
                _iniValue = value;
            }
        }

        public string DisplayValue
        {
            get
            {
                return _displayValue;
            }
            set
            {
                _displayValue = value;
            }
        }

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Name
        {
            get;
            set;
        }

        #endregion Properties

        #region IListBoxItem Members

        public string ListBoxDisplayName
        {
            get
            {
                return _displayValue;
            }
        }

        public int ListBoxId
        {
            get { return _id; }
        }

        public string DisplayText
        {
            get { return _displayValue; }
        }

        object IListBoxItem.Value
        {
            get { return this; }
        }

        /// <summary>The ini value the option stands for.</summary>
        public string Value
        {
            get { return _iniValue; }
        }

        /// <summary>The text the option is shown by.</summary>
        public string Display
        {
            get { return _displayValue; }
        }

        #endregion IListBoxItem Members

        #region IComparable Members

        public int CompareTo(object obj)
        {
            if (obj == null)
            {
                return 1;
            }

            if (obj as SelectionOption == null)
            {
                return -1;
            }
            int result = _iniValue.CompareTo((obj as SelectionOption)._iniValue);
            if (result == 0)
            {
                result = _displayValue.CompareTo((obj as SelectionOption)._displayValue);
            }
            return result;
        }

        #endregion IComparable Members
        
    }


    internal class EdiXmlListTypeConverter : ListBoxItemTypeConverter<SelectionOption>
    {
    }
}
