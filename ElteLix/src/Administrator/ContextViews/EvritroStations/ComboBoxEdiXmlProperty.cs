namespace ElteLix.Administrator.ContextViews.EvritroStations
{
	#region Namespaces

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Xml;

	#endregion Namespaces

	/// <summary>
	/// The combobox EDI XML property allows carries a list of strings as a property.
	/// These strings are stored as a selection list and we provide mechanisms for
	/// accessing the selection list and for setting the current item.
	/// </summary>
	/// <seealso cref="ElteLix.Administrator.ContextViews.EvritroStations.EdiXmlProperty" />
	/// <seealso cref="System.ICloneable" />
	/// <seealso cref="ElteLix.Administrator.ContextViews.EvritroStations.IListEdiXmlListItems" />
	public class ComboBoxEdiXmlProperty : EdiXmlProperty, ICloneable, IListEdiXmlListItems
	{
		/// <summary>
		/// The combobox selection options
		/// </summary>
		private List<SelectionOption> selectionOptions;

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboBoxEdiXmlProperty"/> class from another object
		/// </summary>
		/// <param name="comboBoxEdiXmlProperty">The combo box edi XML property.</param>
        public ComboBoxEdiXmlProperty(ComboBoxEdiXmlProperty comboBoxEdiXmlProperty) :
			base(comboBoxEdiXmlProperty)
		{
			this.selectionOptions = new List<SelectionOption>(comboBoxEdiXmlProperty.selectionOptions);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ComboBoxEdiXmlProperty"/> class from an xml node.
		/// This usually comes from a config or state file.
		/// </summary>
		/// <param name="xmlNode">The XML node.</param>
        public ComboBoxEdiXmlProperty(XmlNode xmlNode) :
			base(xmlNode)
		{
			this.selectionOptions = new List<SelectionOption>();
			this.TypeConverter = typeof(EdiXmlListTypeConverter);
			this.Editor = typeof(EdiXmlListEditor);

			// add options from node
			var xmlElement = xmlNode["Options"];
			if (xmlElement != null)
			{
				foreach (XmlNode optionNode in xmlElement.SelectNodes("Option"))
				{
	                this.selectionOptions.Add(new SelectionOption(
						optionNode.Attributes["Value"].Value,
						optionNode.Attributes["Display"].Value));
				}
			}

			// should have at least one
			if (this.selectionOptions.Count == 0)
			{
				this.selectionOptions.Add(new SelectionOption(string.Empty, Resources.None));
			}

			// frist by default
			var defauleValue = this.selectionOptions.First();

			// see if there is a default
			xmlElement = xmlNode[Resources.Default];
			if (xmlElement != null)
			{
				if (!string.IsNullOrWhiteSpace(xmlElement.InnerText))
				{
					defauleValue = this.selectionOptions
												.FirstOrDefault(s => s.Value.Equals(
													xmlElement.InnerText, 
													StringComparison.CurrentCultureIgnoreCase));

					if (defauleValue == null)
					{
						defauleValue = this.selectionOptions.FirstOrDefault();
						if(defauleValue == null)
						{
							throw new NullReferenceException(Resources.NullValue + this.Name);
						}
					}
				}
			}

			this.Value = defauleValue;
			this.DefalutValue = defauleValue;
		}

		/// <summary>
		/// Converts one type of value to another. In this case from the xml
		/// value to the type it will be used as by the property browser. Here
		/// the inverse of ToXml
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="formatProvider">The format provider.</param>
		/// <returns>
		/// The converted value.
		/// </returns>
		/// <exception cref="System.ArgumentException">Missing selection option value.</exception>
		public override object ConvertValue(object value, IFormatProvider formatProvider)
		{
            var selection = this.selectionOptions.FirstOrDefault(s => s.Value.Equals(
						value as string,
						StringComparison.CurrentCultureIgnoreCase));

			if (selection == null)
			{
				throw new ArgumentException(Resources.MissingSelectionOption);
			}

			return selection;
		}

		/// <summary>
		/// Returns the value as a string.
		/// </summary>
		/// <returns>
		/// The xml string representation.
		/// </returns>
		/// <exception cref="System.NullReferenceException">Null selection option.</exception>
		public override string IniValue()
		{
			var option = this.Value as SelectionOption;
			if (option == null)
			{
				throw new NullReferenceException(Resources.NullSelectionOption);
			}

			return option.Value;
		}

		/// <summary>
		/// Gets the selection list.
		/// </summary>
		/// <returns>
		/// The option list.
		/// </returns>
		public List<SelectionOption> SelectionList()
		{
			return this.selectionOptions;
		}
		
		/// <summary>
		/// Clones this instance
		/// </summary>
		/// <returns>
		/// A clone of this object.
		/// </returns>
		public override object Clone()
		{
			return new ComboBoxEdiXmlProperty(this);
		}
	}
}
