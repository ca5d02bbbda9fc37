using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;

using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews;
using ElteLix.Administrator.ContextViews.Queues;
using ElteLix.Administrator.ContextViews.Helpers;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;

namespace ElteLix.Administrator.ContextViews.QuestionGroups
{
	[DataObjectGridVersion(Version="8.4")]
	[RefreshDataObjectPolicy(typeof(QuestionGroup), DisableCascadeRefresh=true)]
	[ElteLix.Administrator.Security.ResourceDefinitionAttribute(ManagementZonePrivileges = false, ReferenceType = "Context:Popup Questions")]
	[DebuggerDisplay("Question: name={ListBoxDisplayName}")]
	partial class Question : DataObject, IDatabaseRefreshAction, IDatabaseUpdateAction, IDatabaseDeleteAction, ICreateDataObject, IListBoxItem, IFindObjectWithDataRow, IGroupRowObject, IEnumItemPredication, IComparable, IListBoxItemPredication, IBindingListInsertionCheck
	{
		int _id;
		Byte[] _timestamp;
		QuestionGroup _questionGroup;
		string _name;
		string _prompt;
		string _description;
		public SaveLastAnswer _saveLastAnswer;
		string _costCenterCategoryName;
		QuestionType _type;
		bool _hideAnswer;
		bool _confirm;
		bool _mandatory;
		bool _skipIfOneChoice;
		string _defaultListItem;
		string _listItems;
		string _defaultString;
		int? _length;
		int? _minimumInteger;
		int? _maximumInteger;
		int? _defaultInteger;
		double? _minimumFloat;
		double? _maximumFloat;
		double? _defaultFloat;
		int? _decimalPlaces;
		double? _minimumMoney;
		double? _maximumMoney;
		double? _defaultMoney;
		string _defaultPhoneNumber;
		int? DBQuestionGroupID;
		public Question() : 
				this(null)
		{
		}
		
		public Question(DataRow dataRow)
			: base(dataRow)
		{
			if (dataRow == null)
			{
				_type = QuestionType.String;
				_listItems = string.Empty;
			}
		}
		
		public override void Populate(DataRow dataRow)
		{
			_id = DataRowValue<int>(dataRow, "Id");
			_timestamp = DataRowValue<byte[]>(dataRow, "Timestamp");
			_name = DataRowValue<string>(dataRow, "Name");
			DBQuestionGroupID = DataRowValue<int?>(dataRow, "QuestionGroupId");
			_questionGroup = DBQuestionGroupID == null ? null : DataObject.Cache.FindObject<QuestionGroup>(new UniquenessConstraint("Id", DBQuestionGroupID));
			int? printerId = DataRowValue<int?>(dataRow, "PrinterId");
			Printer = printerId == null ? null : DataObject.Cache.FindObject<ElteLix.Administrator.ContextViews.PrinterDevices.PrinterDevice>(new UniquenessConstraint("Id", printerId));
			_type = (QuestionType)DataRowValue<int>(dataRow, "QuestionType");
			Enabled = DataRowValue<bool>(dataRow, "Enabled");
			AllowMultipleResponses = DataRowValue<bool>(dataRow, "AllowMultipleResponses");
			OrderedAnswers = DataRowValue<string>(dataRow, "OrderedAnswers");
			_listItems = DataRowValue<string>(dataRow, "ListItems") ?? string.Empty;
			_defaultString = DataRowValue<string>(dataRow, "DefaultValue");
			OrderValue = DataRowValue<int>(dataRow, "OrderValue");
			string language = DataRowValue<string>(dataRow, "Language");
			Language = language == null ? null : new QuestionLanguage(language);
		}
		
		internal void SetAsDummyQuestion()
		{
		}
		
		public static DataTable Populate(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
		{
			return dbClient.ExecuteDataTable("SELECT * FROM Question ORDER BY OrderValue");
		}
		
		protected static string NoneListItem()
		{
			return default(string);
		}
		
		public void Refresh(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
		{
			DataTable result = dbClient.ExecuteDataTable("SELECT * FROM Question WHERE Id = @p0", _id);
			if (result != null && result.Rows.Count > 0)
				Populate(result.Rows[0]);
		}
		
		public void Update(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
		{
			dbClient.ExecuteDataTable("UPDATE Question SET QuestionGroupId = @p1, Name = @p2, PrinterId = @p3, QuestionType = @p4, Enabled = @p5, " +
				"AllowMultipleResponses = @p6, OrderedAnswers = @p7, ListItems = @p8, DefaultValue = @p9, OrderValue = @p10, Language = @p11 WHERE Id = @p0",
				_id, _questionGroup == null ? (object)null : _questionGroup.Id, _name, Printer == null ? (object)null : Printer.Id, (int)_type, Enabled,
				AllowMultipleResponses, OrderedAnswers, _listItems, _defaultString, OrderValue, Language == null ? null : Language.Language);
		}
		
		public void Delete(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
		{
			dbClient.ExecuteDataTable("DELETE FROM Question WHERE Id = @p0", _id);
		}
		
		public string ListBoxDisplayName {
			get { return _name; }
		}
		
		public Func<DataRow, bool> GetObjectMatchFunction()
		{
			return row => DataRowValue<int>(row, "Id") == _id;
		}
		
		public Type CreateDataObjectType {
			get { return typeof(QuestionCreate); }
		}
		
		public DataObject GroupRowObject(object groupObjectValue)
		{
			return default(DataObject);
		}
		
		public bool IsGroupEmpty(object groupObject)
		{
			return default(bool);
		}
		
		public bool ParentHasErrorCondition()
		{
			return default(bool);
		}
		
		public override bool HasPermission(string privilege)
		{
			return base.HasPermission(privilege);
		}
		
		public override ResourceObject GetResourceObject()
		{
			return base.GetResourceObject();
		}
		
		public override IEnumerable<string> NewDataObjectPrivileges()
		{
			return base.NewDataObjectPrivileges();
		}
		
		public override bool CanDeleteDataObject()
		{
			return !IsSystemQuestion() && base.CanDeleteDataObject();
		}
		
		public override Func<object, bool> UniqueObjectFunc()
		{
			return base.UniqueObjectFunc();
		}
		
		public override InformationMessage GetInformationMessage(string propertyName, InformationReason reason)
		{
			return base.GetInformationMessage(propertyName, reason);
		}
		
		protected void GetPropertiesForDBOperation(out string typeAsString, out QuestionFlags flags, out double? maxValue, out double? minValue, out string defaultValue, out int? _length)
		{
			typeAsString = default(string);
			flags = default(QuestionFlags);
			maxValue = default(double?);
			minValue = default(double?);
			defaultValue = default(string);
			_length = default(int?);
		}
		
		bool IsStringQuestionType()
		{
			return default(bool);
		}
		
		bool IsListQuestionType()
		{
			return default(bool);
		}
		
		internal bool IsSystemQuestion()
		{
			return _type != QuestionType.None && (_type & QuestionType.SystemQuestion) == _type;
		}
		
		bool IsCostCenterQuestion()
		{
			return default(bool);
		}
		
		protected void SetPropertyBehaviours()
		{
		}
		
		int NumberOfDecimalPlaces(double? value)
		{
			return default(int);
		}
		
		public override void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
		}
		
		[Browsable(false)]
		public int Id { get { return _id; } set { _id = value; } }
		
		[Browsable(false)]
		public byte[] Timestamp { get { return _timestamp; } set { _timestamp = value; } }
		
		[Browsable(false)]
		public int AskOrder { get; set; }
		
		[SRCategory("Question.Category.General")]
		[TypeConverter(typeof(ListBoxItemTypeConverter<QuestionGroup>))]
		[DataObjectGridColumn(FormatProvider = typeof(ListBoxItemTypeConverter<QuestionGroup>), GroupByOrder=1)]
		[PropertySortOrder(1)]
		[Editor(typeof(ListBoxEditor<QuestionGroup>), typeof(UITypeEditor))]
		[MergableProperty(false)]
		public QuestionGroup QuestionGroup { get { return _questionGroup; } set { _questionGroup = value; } }
		
		[MergableProperty(false)]
		[PropertySortOrder(0)]
		[SRCategory("Question.Category.General")]
		[DataObjectEntry(Length=32)]
		[DataObjectGridColumn]
		public string Name { get { return _name; } set { _name = value; } }
		
		[MergableProperty(true)]
		[SRCategory("Question.Category.General")]
		[PropertySortOrder(4)]
		[DataObjectGridColumn(HideByDefault=true)]
		public string Prompt { get { return _prompt; } set { _prompt = value; } }
		
		[DataObjectGridColumn(HideByDefault=true)]
		[PropertySortOrder(5)]
		[SRCategory("Question.Category.General")]
		[MergableProperty(true)]
		public string Description { get { return _description; } set { _description = value; } }
		
		[TypeConverter(typeof(EnumDescriptionConverter))]
		[DataObjectGridColumn(FormatProvider = typeof(EnumValueFormatter), Alignment = DataObjectGridColumnAlignment.Near)]
		[PropertySortOrder(5)]
		[Editor(typeof(EnumListBoxEditor<SaveLastAnswer>), typeof(UITypeEditor))]
		[MergableProperty(true)]
		[SRCategory("Question.Category.General")]
		public SaveLastAnswer SaveLastAnswer { get { return _saveLastAnswer; } set { _saveLastAnswer = value; } }
		
		[MergableProperty(false)]
		[PropertySortOrder(2)]
		[SRCategory("Question.Category.General")]
		public string ChargingModelName { get {
			return default(string);
		} }
		
		[MergableProperty(false)]
		[SRCategory("Question.Category.General")]
		[PropertySortOrder(3)]
		public string CostCenterCategoryName { get { return _costCenterCategoryName; } set { _costCenterCategoryName = value; } }
		
		[MergableProperty(false)]
		[PropertySortOrder(1)]
		[SRCategory("Question.Category.Type")]
		[TypeConverter(typeof(EnumDescriptionConverter))]
		[DefaultValue(QuestionType.String)]
		[DataObjectGridColumn(FormatProvider = typeof(EnumValueFormatter), Alignment = DataObjectGridColumnAlignment.Near)]
		[Editor(typeof(EnumListBoxEditor<QuestionType>), typeof(UITypeEditor))]
		public QuestionType Type { get { return _type; } set { _type = value; } }
		
		[SRCategory("Question.Category.Type")]
		[TypeConverter(typeof(YesNoTypeConverter))]
		[MergableProperty(false)]
		[PropertySortOrder(8)]
		[Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
		public bool HideAnswer { get { return _hideAnswer; } set { _hideAnswer = value; } }
		
		[TypeConverter(typeof(YesNoTypeConverter))]
		[SRCategory("Question.Category.Type")]
		[PropertySortOrder(9)]
		[Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
		[MergableProperty(false)]
		public bool Confirm { get { return _confirm; } set { _confirm = value; } }
		
		[MergableProperty(false)]
		[TypeConverter(typeof(YesNoTypeConverter))]
		[PropertySortOrder(10)]
		[Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
		[SRCategory("Question.Category.Type")]
		public bool Mandatory { get { return _mandatory; } set { _mandatory = value; } }
		
		[MergableProperty(false)]
		[SRCategory("Question.Category.Type")]
		[PropertySortOrder(6)]
		[TypeConverter(typeof(YesNoTypeConverter))]
		[Editor(typeof(EnumListBoxEditor<bool>), typeof(UITypeEditor))]
		public bool SkipIfOneChoice { get { return _skipIfOneChoice; } set { _skipIfOneChoice = value; } }
		
		[SRCategory("Question.Category.Type")]
		[PropertySortOrder(3)]
		[MergableProperty(false)]
		[TypeConverter(typeof(QuestionListConverter))]
		public string DefaultListItem { get { return _defaultListItem; } set { _defaultListItem = value; } }
		
		[MergableProperty(false)]
		[Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
		[SRCategory("Question.Category.Type")]
		[TypeConverter(typeof(MultilineToSingleTypeConverter))]
		[PropertySortOrder(2)]
		public string ListItems { get { return _listItems; } set { _listItems = value; } }
		
		[SRCategory("Question.Category.Type")]
		[MergableProperty(false)]
		[PropertySortOrder(3)]
		public string DefaultString { get { return _defaultString; } set { _defaultString = value; } }
		
		[DataObjectEntry(Length=3)]
		[DefaultValue(10)]
		[MergableProperty(false)]
		[PropertySortOrder(2)]
		[SRCategory("Question.Category.Type")]
		public int? Length { get { return _length; } set { _length = value; } }
		
		[SRCategory("Question.Category.Type")]
		[PropertySortOrder(2)]
		[DefaultValue(0)]
		[MergableProperty(false)]
		public int? MinimumInteger { get { return _minimumInteger; } set { _minimumInteger = value; } }
		
		[SRCategory("Question.Category.Type")]
		[PropertySortOrder(3)]
		[DefaultValue(100)]
		[DataObjectEntry(Length=8)]
		[MergableProperty(false)]
		public int? MaximumInteger { get { return _maximumInteger; } set { _maximumInteger = value; } }
		
		[PropertySortOrder(4)]
		[DefaultValue(0)]
		[MergableProperty(true)]
		[SRCategory("Question.Category.Type")]
		public int? DefaultInteger { get { return _defaultInteger; } set { _defaultInteger = value; } }
		
		[SRCategory("Question.Category.Type")]
		[PropertySortOrder(3)]
		[DefaultValue(0d)]
		[MergableProperty(false)]
		public double? MinimumFloat { get { return _minimumFloat; } set { _minimumFloat = value; } }
		
		[SRCategory("Question.Category.Type")]
		[PropertySortOrder(4)]
		[MergableProperty(false)]
		[DefaultValue(100d)]
		public double? MaximumFloat { get { return _maximumFloat; } set { _maximumFloat = value; } }
		
		[SRCategory("Question.Category.Type")]
		[DefaultValue(0d)]
		[PropertySortOrder(5)]
		[MergableProperty(false)]
		public double? DefaultFloat { get { return _defaultFloat; } set { _defaultFloat = value; } }
		
		[SRCategory("Question.Category.Type")]
		[DefaultValue(5)]
		[PropertySortOrder(2)]
		[MergableProperty(false)]
		public int? DecimalPlaces { get { return _decimalPlaces; } set { _decimalPlaces = value; } }
		
		[PropertySortOrder(2)]
		[DefaultValue(0d)]
		[SRCategory("Question.Category.Type")]
		[DataObjectEntry(Length=20)]
		[TypeConverter(typeof(CurrencyConverter))]
		[MergableProperty(false)]
		public double? MinimumMoney { get { return _minimumMoney; } set { _minimumMoney = value; } }
		
		[SRCategory("Question.Category.Type")]
		[DefaultValue(100d)]
		[TypeConverter(typeof(CurrencyConverter))]
		[MergableProperty(false)]
		[DataObjectEntry(Length=20)]
		[PropertySortOrder(3)]
		public double? MaximumMoney { get { return _maximumMoney; } set { _maximumMoney = value; } }
		
		[SRCategory("Question.Category.Type")]
		[DataObjectEntry(Length=20)]
		[TypeConverter(typeof(CurrencyConverter))]
		[PropertySortOrder(4)]
		[DefaultValue(0d)]
		[MergableProperty(false)]
		public double? DefaultMoney { get { return _defaultMoney; } set { _defaultMoney = value; } }
		
		[PropertySortOrder(3)]
		[MergableProperty(false)]
		[SRCategory("Question.Category.Type")]
		public string DefaultPhoneNumber { get { return _defaultPhoneNumber; } set { _defaultPhoneNumber = value; } }
		
		public bool EnumItemPredication(ITypeDescriptorContext context, Type enumType, Enum value)
		{
			return default(bool);
		}
		
		public Func<object, bool> ListBoxItemPredication(ITypeDescriptorContext context, Type listType, ref string filterDescription)
		{
			return default(Func<object, bool>);
		}
		
		public int CompareTo(object obj)
		{
			Question other = obj as Question;
			return other == null ? -1 : OrderValue != other.OrderValue ? OrderValue.CompareTo(other.OrderValue) : string.Compare(_name, other._name, StringComparison.CurrentCulture);
		}
		
		public override bool Equals(object obj)
		{
			Question other = obj as Question;
			return other != null && other.GetType() == GetType() && (_id != 0 ? other._id == _id : ReferenceEquals(other, this));
		}
		
		public override int GetHashCode()
		{
			return _id != 0 ? _id : base.GetHashCode();
		}
		
		public bool CanInsertDataObject(IBindingList bindingList, DataObject item)
		{
			// a question made in the view joins its grid at once (a group goes to the cached group list: QuestionGroupCreate)
			return item is Question;
		}
		
		public override DataObjectPropertyBehaviour GetPropertyBehaviour(string propertyName)
		{
			return base.GetPropertyBehaviour(propertyName);
		}
	}
}
