using System;
using System.ComponentModel;
using System.Data;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Windows.Forms;
using ElteLix.Administrator.Security;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.StringResources;
using ElteLix.Administrator.ContextViews.TypeConverters;
using ElteLix.Administrator.ContextViews.UITypeEditors;
using ElteLix.Administrator.ContextViews.Roles;
using ElteLix.Administrator.ContextViews.Sites;

namespace ElteLix.Administrator.ContextViews.EvritroStations
{
	[AdministratorHelpTopic(AdministratorHelpTopics.CreateReleaseStation)]
	[SRDisplayName("PCEvritroStation.Insert.DisplayName")]
	[ResourcePermissions(SecurityAction.Demand, ReferenceType = "Context:Servers", Name = null, Privileges = "Read,Update")]
	[CreateResourcePermission(SecurityAction.Demand, ReferenceType = "Context:Release Stations")]
	public class PCEvritroStationCreate : PCEvritroStation, IDatabaseCreateAction, IBindingListInsertionCheck
	{
		public PCEvritroStationCreate()
			: this(false)
		{
		}
		
		public PCEvritroStationCreate(bool cloning)
		{
			OperationType = EvritroStationOperationTypes.PCManaged;
			ID = dummy_id;
			
			// Restrict the terminal types based on the OperationType and what's already been avaiable.
			//   When not cloning a Release Station, e.g. we're creating a Release Station,
			//   we limit the list to only accessible Terminal Types.  They can change it 
			//   later if they want.  But we don't want them selecting terminal types that
			//   are already being used because that will results in an exception.
			TypeDescriptor.GetProperties(this)["TerminalType"].SetValue(this, TerminalTypeListBoxEditor.pcTerminalType);
			TypeDescriptor.GetProperties(this)["TerminalType"].SetIsReadOnly(this, cloning);

			if (!cloning)
			{
				Accounting = false;
				AutoTrack = false;
				SendToViewer = false;
			}
			TypeDescriptor.GetProperties(this)["OperationType"].SetIsReadOnly(this, false);
		}

		public void Create(PSComDBClient dbClient)
		{
			base.Create(dbClient, "[dbo].[PCEvritroStationInsert]");
		}

		public override void EnableSignupServer()
		{
			// Enable the ConsolidationServer property
			TypeDescriptor.GetProperties(this)["ConsolidationServer"].SetIsReadOnly(this, false);
		}

		public override string SRRootName
		{
			get { return "PCEvritroStationCreate"; }
		}

		#region IBindingListInsertionCheck Members

		public bool CanInsertDataObject(System.ComponentModel.IBindingList bindingList, DataObject item)
		{
			DataTable result = (DataTable)bindingList.GetType().GetField("reader", 
						System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.GetField).GetValue(bindingList);

			return result == null || result.Rows.Count == 0 || ((EvritroStation)item).Name.CompareTo(result.Rows[result.Rows.Count - 1]["Name"]) == 0;
		}

		#endregion

	}
}
