using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Administrator.Security;
using ElteLix.Administrator.StringResources;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    /// <summary>
    /// Represents object creation for a ChargingModel data structure 
    /// </summary>
    /// <remarks>
    /// A <see cref="ChargingModelCreate" /> represents object creation for a ChargingModel object
    /// </remarks>
    [Security.CreateResourcePermission(System.Security.Permissions.SecurityAction.Demand, ReferenceType = "Context:Charging Models")]
    [AdministratorHelpTopic( 3060 )]
    [SRDisplayName( "ChargingModel.Insert.DisplayName" )]
    public class ChargingModelCreate : ChargingModel, IDatabaseCreateGroupAction, IDatabaseCreateAction
    {
        // If we're creating in background as part of a group create, we need to grab a dummy database CC object for the child creates.
        protected CostCenter dummyCostCenter = null;

        public ChargingModelCreate()
        {
        }

        public void Create(PSComDBClient dbClient)
        {
            if ( ( AdminBindingSource == null ) || ( AdminBindingSource.Current == null ) ||
                ( ReferenceEquals( AdminBindingSource.Current, this ) == false ) )
                throw new InvalidOperationException( "BindingSource is either not set or not valid" );

            if ( ( dummyCostCenter == null ) && ( AdminBindingSource.Current is IDatabaseCreateGroupAction ) )
            {

                // We need to grab a dummy child database dbo for all the children (costcenter) that we create

                BindingSource bindingSource = AdminFolderObject.Children[ "CostCenterNode" ].FormManager.DataSource;

                if ( bindingSource == null )
                    throw new InvalidOperationException( "bindingSource is null" );

                if ( bindingSource.CurrencyManager.List == null )
                {
                    bindingSource.ReLoadDataFromServer();
                }

                foreach ( DataObject dataObject in bindingSource.List )
                {
                    var costCenter = dataObject as CostCenter;
                    if ( costCenter == null )
                    {
                        continue;
                    }
                    if ( costCenter.CostCenterType == CostCenter.CostCenterTypeEnum.CCTypeDatabaseModel )
                    {
                        if ( costCenter.Number == 0 )
                        {
                            dummyCostCenter = costCenter;
                            break;
                        }
                    }
                }
            }

            base.Create(dbClient);
        }

        public System.Collections.Generic.IList<DataObject> InsertedChildObjects()
        {
            System.Collections.Generic.IList<DataObject> objects = new System.Collections.Generic.List<DataObject>();
            objects.Add( new CostCenterNode( dummyCostCenter, false ) );

            return objects;
        }

        public override string SRRootName
        {
            get
            {
                return "ChargingModel";
            }
        }
    }
}
