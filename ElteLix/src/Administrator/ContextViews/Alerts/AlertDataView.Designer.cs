using System;
using System.Collections.Generic;

namespace ElteLix.Administrator.ContextViews.Alerts
{
	[RefreshDataObjectPolicy( AutoRefreshDataView = true )]
	internal partial class AlertDataView : DataObjectView
	{
		private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>> ColumnInfoList;
		private object[] severityFilterItems;
		private object[] serviceTypeFilterItems;

		#region Public Members

		public AlertDataView()
			: base( typeof( Alert ) )
		{
			InitializeComponent();

			this.ColumnInfoList.AddRange( new System.Collections.Generic.KeyValuePair<string, string>[ ]
			{
				new System.Collections.Generic.KeyValuePair<string, string>( "Created", "yyyy-MM-dd HH:mm" ),
				new System.Collections.Generic.KeyValuePair<string, string>( "Received", "yyyy-MM-dd HH:mm" ),
				new System.Collections.Generic.KeyValuePair<string, string>( "Occurrences", "d" ),
				new System.Collections.Generic.KeyValuePair<string, string>( "Alert Sent", "yyyy-MM-dd HH:mm" ),
				new System.Collections.Generic.KeyValuePair<string, string>( "Followup Sent", "yyyy-MM-dd HH:mm" ),
				new System.Collections.Generic.KeyValuePair<string, string>( "Report Sent", "yyyy-MM-dd HH:mm" ),
				new System.Collections.Generic.KeyValuePair<string, string>( "Last Alert Sent", "yyyy-MM-dd HH:mm" ),
				new System.Collections.Generic.KeyValuePair<string, string>( "Last Followup Sent", "yyyy-MM-dd HH:mm" )
			} );
		}

		#endregion

		#region Private Properties

		private ContextViewMenuItem KnowledgeBaseAction
		{
			get;
			set;
		}

		private ContextViewMenuItem ArchiveAction
		{
			get;
			set;
		}

		#endregion

		#region Private Overriden Methods

		public override void AddActions()
		{
			this.KnowledgeBaseAction = new ContextViewMenuItem();
			this.KnowledgeBaseAction.Name = "KnowledgeBaseAction";
			this.KnowledgeBaseAction.DisplayName = "View Knowledge Base";
			this.KnowledgeBaseAction.Enabled = false;
			this.KnowledgeBaseAction.NonRangeDependent = true;
			this.KnowledgeBaseAction.Triggered += new System.EventHandler( knowledgeBase_Triggered );

			this.ActionPane.AddAction( this.KnowledgeBaseAction );

			this.ArchiveAction = new ContextViewMenuItem();
			this.ArchiveAction.Scope = ContextViewMenuItem.ScopeType.Task;
			this.ArchiveAction.Name = "ArchiveAction";
			this.ArchiveAction.Text = "Archive";
			this.ArchiveAction.LongDescription = "Archive";
			this.ArchiveAction.NonRangeDependent = true;
			this.ArchiveAction.Triggered += new System.EventHandler( archiveAction_Triggered );
			this.ActionsPaneItems.Add( this.ArchiveAction );
		}


		public override void UpdateActions()
		{
			this.KnowledgeBaseAction.Enabled = this.DataView.SelectedRows.Count == 1;
		}

		public override int TotalRecordCount()
		{
			return TotalRecordCount( null, null );
		}

		public int TotalRecordCount( System.Nullable<System.DateTime> startDate, System.Nullable<System.DateTime> endDate )
		{
			return this.DataHelper.ReadData( ( ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient ) =>
			{
				string statement = "SELECT COUNT(*) FROM \"Alerts\" WHERE " + dbClient.SQLFragmentInDateRange( "Created", startDate, endDate );

				return Convert.ToInt32( dbClient.ExecuteSQL( statement ) );
			} );
		}

		protected override object[] FilterItems( DevExpress.XtraGrid.Columns.GridColumn column, int limit )
		{
			switch( column.FieldName.ToLower() )
			{
				case "severity":
					return this.DataHelper.ReadData( ( dbClient ) =>
					{
						return dbClient.ExecuteSQL( "SELECT DISTINCT([Severity]) FROM \"Alerts\"", false, true );
					} );


				case "servicetype":
					return this.DataHelper.ReadData( ( dbClient ) =>
					{
						object[] serviceIds = dbClient.ExecuteSQL( "SELECT DISTINCT([Id]) FROM \"AlertServices\"", false, true );
						object[] serviceTypes = new object[ serviceIds.Length ];

						for( int i = 0; i < serviceIds.Length; ++i )
						{
							serviceTypes[ i ] = ElteLix.AssetManagement.Alerts.AlertService.ServiceTypeName( ( ElteLix.AssetManagement.Alerts.AlertServiceType )serviceIds[ i ] );
						}

						return serviceTypes;
					} );


				default:
					return null;
			}
		}

		#endregion

		#region Private Event Handlers

		private void archiveAction_Triggered( object sender, EventArgs e )
		{
			ElteLix.Administrator.Controls.RangeArchiveForm form = new ElteLix.Administrator.Controls.RangeArchiveForm( "Alert" );

			if( form.Yes )
			{
				Microsoft.ManagementConsole.Advanced.WaitDialog waitDialog = new Microsoft.ManagementConsole.Advanced.WaitDialog( this.MMCForm.View.SmartConsole );
				string resultMessage = null;

				waitDialog.Show();

				System.Threading.WaitCallback archiveCallback = ( stateObject ) =>
				{
					resultMessage = Archive( form, waitDialog );

					if( !string.IsNullOrEmpty( resultMessage ) )
					{
						this.StatusMessage = resultMessage;
					}
				};

				System.Threading.ThreadPool.QueueUserWorkItem( archiveCallback );
			}
		}


		private string Archive( ElteLix.Administrator.Controls.RangeArchiveForm form, Microsoft.ManagementConsole.Advanced.WaitDialog waitDialog )
		{
			string result = String.Empty;
			this.archiveForm = form;

			this.DataHelper.ReadData( ( dbClient ) =>
			{
				bool cancelled = false;

				int totalRecordCount = this.TotalRecordCount( form.StartDate, form.EndDate );

				if( totalRecordCount == 0 )
				{
					waitDialog.Close();
					return;
				}

				string action = ( this.TableOperating == "Clear" ? "Archiving" : this.TableOperating );

				waitDialog.SetDialogText( "Process completes when log is filed." );

				int totalBatches = ( int )System.Math.Ceiling( ( decimal )totalRecordCount / WRITE_BATCHSIZE );

				waitDialog.ProgressBar.Minimum = 1;
				waitDialog.ProgressBar.Maximum = totalBatches;

				var dbFields = new string[ ]
				{
					"DatePrinted",
					"Id",
					"Received",
					"ServiceType",
					"Note",
					"Severity",
					"MessageId",
					"SpoolId",
					"Occurrences",
					"AlertSent",
					"FollowupSent",
					"ReportSent",
					"LastAlertSent",
					"LastFollowupSent"
				};

				if( !this.Archive( dbClient, waitDialog, dbFields, this.ColumnInfoList, PackHeader, PackRow, form.StartDate, form.EndDate, form.OutputCSV ) )
					cancelled = true;

				string packMargin = !cancelled ? " is available now. " : " could not be created. ";
				result = action + " of alert pack " + packMargin;
			} );

			return result;
		}


		private static string FormatString( string str, string format )
		{
			return str;
		}

		private string PackHeader( bool outputCSV )
		{
			string result = "datePrinted;alertId;received;serviceType;note;severity;messageId;spoolId;occurrences;alertSentTime;followupSentTime;reportSentTime;lastAlertSent;lastFollowupSent" + System.Environment.NewLine;

			if( outputCSV )
			{
				var sb = new System.Text.StringBuilder( result.Length );

				for( int i = 0; i < result.Length; ++i )
				{
					char oc = result[ i ];

					char nc =
						oc == ';' ? ',' :
						oc == ',' ? ';' :
						oc;

					sb.Append( nc );
				}

				return sb.ToString();
			}
			else
				return result;
		}


		private string PackRow( ElteLix.Com.PSComTable table, bool outputCSV )
		{
			var sb = new System.Text.StringBuilder();

			foreach( ElteLix.Com.PSComRow row in table.Rows )
			{
				for( int i = 0; i < ColumnInfoList.Count; i++ )
				{
					KeyValuePair<string, string> pair = ColumnInfoList[ i ];
					string columnHeader = pair.Key;
					string displayFormat = pair.Value;

					string displayText = row[ columnHeader ].OleData.ToString();

					string value =
						displayFormat != "" ? FormatString( displayText, displayFormat ) :
						outputCSV ? displayText.Replace( ',', ';' ) :
						displayText;

					if( i > 0 )
						sb.Append( outputCSV ? "," : ";" );

					sb.Append( value );
				}

				sb.Append( System.Environment.NewLine );
			}

			return sb.ToString();
		}


		private void knowledgeBase_Triggered( object sender, System.EventArgs e )
		{
			string resultMessage = this.DataHelper.ReadData( ( dbClient ) =>
			{
				string kbWebAddress = AlertHelper.KnowledgeBaseHelper.KnowledgeBaseWebAddress( (( DataHandler.PSComDBClient )dbClient).Client, false ) ;

				return (kbWebAddress.Length > 0 ) ? "Click View Knowledge Base again after refreshing the data view." : "The Knowledge Base Web Address parameter is not set." ;
			} );

			this.StatusMessage = resultMessage ;
		}

		#endregion

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.ColumnInfoList = new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, string>>();
		}

		#endregion
	}
}
