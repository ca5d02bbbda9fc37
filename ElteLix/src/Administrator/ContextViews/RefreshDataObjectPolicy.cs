using System;

namespace ElteLix.Administrator.ContextViews
{
	#region RefreshDataObjectPolicy

	[AttributeUsage( AttributeTargets.Class, AllowMultiple = false )]
	internal class RefreshDataObjectPolicy : Attribute
	{
		#region RefreshDataObjectPolicy() constructors

		public RefreshDataObjectPolicy()
		{
			this.RefreshType = RefreshDataObjectType.Default;
		}

		public RefreshDataObjectPolicy( params Type[ ] dataObjectTypes ) : this()
		{
			this.AlsoRefresh = dataObjectTypes;
		}

		#endregion

		private bool autoRefreshDataView;
		private bool clearOnNullResponse;

		private bool disableCascadeRefresh;
		private RefreshDataObjectType refreshType;

		private Type[ ] refreshArray;
		private Type refreshSingle;

		public bool ClearOnNullResponse
		{
			get { return this.clearOnNullResponse; }
			set { this.clearOnNullResponse = value; }
		}

		public bool AutoRefreshDataView
		{
			get
			{
				return this.autoRefreshDataView;
			}
			set
			{
				this.autoRefreshDataView = value;
			}
		}

		public RefreshDataObjectType RefreshType
		{
			get { return this.refreshType; }
			set { this.refreshType = value; }
		}

		public Type[ ] AlsoRefresh
		{
			get
			{
				return this.refreshArray;
			}
			private set
			{
				this.refreshArray = value;
			}
		}

		public Type Refresh
		{
			get
			{
				return this.refreshSingle;
			}
			set
			{
				this.refreshSingle = value;
			}
		}

		public bool DisableCascadeRefresh
		{
			get { return this.disableCascadeRefresh; }
			set { this.disableCascadeRefresh = value; }
		}

		public RefreshAllDataObjectsPolicy RefreshAllDataObjects { get; set; }
	}

	internal enum RefreshAllDataObjectsPolicy
	{
		False,
		True,
	}

	#endregion
}
