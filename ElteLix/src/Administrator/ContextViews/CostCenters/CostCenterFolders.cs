/*
 * The folders of the cost-centre view. Charging models, categories and cost centres each stand in a folder
 * (named by its node: ChargingModelNode, CategoryNode, CostCenterNode) whose binding source lists the objects
 * of its kind that the cache holds, and whose display table is the kind's rows as the server lists them.
 * An object being created is the current item of the binding source it is entered through. Creating a
 * charging model or category creates the cost-centre node of the folder with it (CostCenterNode).
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    /// <summary>A folder of the cost-centre view: the objects of one kind.</summary>
    public class AdminFolder
    {
        private static readonly Dictionary<string, KeyValuePair<Type, Func<PSComDBClient, DataTable>>> nodes =
            new Dictionary<string, KeyValuePair<Type, Func<PSComDBClient, DataTable>>>
            {
                { "ChargingModelNode", new KeyValuePair<Type, Func<PSComDBClient, DataTable>>(typeof(ChargingModel), ChargingModel.Populate) },
                { "CategoryNode", new KeyValuePair<Type, Func<PSComDBClient, DataTable>>(typeof(Category), Category.Populate) },
                { "CostCenterNode", new KeyValuePair<Type, Func<PSComDBClient, DataTable>>(typeof(CostCenter), dbClient => CostCenter.Populate(dbClient, "1 = 1")) }
            };

        private readonly string node;

        private AdminFolder(string node)
        {
            this.node = node;
        }

        /// <summary>The folder of the object's kind.</summary>
        public static AdminFolder Of(DataObject dataObject)
        {
            return new AdminFolder(nodes.First(n => n.Value.Key.IsInstanceOfType(dataObject)).Key);
        }

        public AdminFormManager FormManager
        {
            get { return new AdminFormManager(new FolderBindingSource(nodes[node].Key, nodes[node].Value)); }
        }

        /// <summary>The folders beside this one, by node name.</summary>
        public IDictionary<string, AdminFolder> Children
        {
            get { return nodes.Keys.Where(n => n != node).ToDictionary(n => n, n => new AdminFolder(n)); }
        }
    }

    /// <summary>What a folder's form shows.</summary>
    public class AdminFormManager
    {
        public AdminFormManager(FolderBindingSource dataSource)
        {
            DataSource = dataSource;
        }

        public FolderBindingSource DataSource { get; private set; }
    }

    /// <summary>The objects of a folder's kind as the cache holds them, and the kind's rows on the server.</summary>
    public class FolderBindingSource : System.Windows.Forms.BindingSource
    {
        private readonly Type objectType;
        private readonly Func<PSComDBClient, DataTable> populate;

        public FolderBindingSource(Type objectType, Func<PSComDBClient, DataTable> populate)
        {
            this.objectType = objectType;
            this.populate = populate;
            DataSource = BindingListCache.Cache.GetList(objectType);
        }

        /// <summary>The binding source an object is entered through: the object, current.</summary>
        public FolderBindingSource(DataObject dataObject)
        {
            objectType = dataObject.GetType();
            DataSource = new List<DataObject> { dataObject };
        }

        public DataTable DataDisplayTable
        {
            get
            {
                using (var dbClient = new PSComDBClient())
                    return populate(dbClient);
            }
        }

        /// <summary>Reads the folder's objects again from the server.</summary>
        public void ReLoadDataFromServer()
        {
            DataSource = BindingListCache.Cache.RepopulateList(objectType);
        }
    }

    public static class FolderBindingSourceExtensions
    {
        /// <summary>Reads a folder's objects again from the server (a binding source of no folder has none).</summary>
        public static void ReLoadDataFromServer(this System.Windows.Forms.BindingSource bindingSource)
        {
            var folder = bindingSource as FolderBindingSource;
            if (folder != null)
                folder.ReLoadDataFromServer();
        }
    }

    /// <summary>The cost-centre node created with a charging model or category, from the placeholder cost centre.</summary>
    public class CostCenterNode : CostCenter
    {
        public CostCenterNode(CostCenter costCenter, bool expanded)
            : base(costCenter == null ? null : costCenter.DataRow)
        {
            Expanded = expanded;
        }

        [Browsable(false)] public bool Expanded { get; private set; }
    }

    /// <summary>The kinds of charge of the stock charging model's rows; C is the placeholder category.</summary>
    public enum ExtendedStockChargingModelRowChargeType
    {
        x_ChargeType_C = int.MinValue
    }

    public partial class CostCenter
    {
        /// <summary>The cost centre the master data names (the placeholder when it names none).</summary>
        public static implicit operator CostCenter(OcsCostCenter costCenter)
        {
            if (costCenter == null)
                return null;
            CostCenter found = costCenter.Id.HasValue ? Cache.FindObject<CostCenter>(new UniquenessConstraint("Id", costCenter.Id.Value)) : null;
            if (found != null)
                return found;
            found = new CostCenter();
            found.SetAsDummy();
            found.DBCategoryID = costCenter.FolderId ?? found.DBCategoryID;
            return found;
        }
    }

    public partial class ChargingModel : IBindingListInsertionCheck
    {
        private FolderBindingSource _adminBindingSource;

        /// <summary>The cost-centre view lists the node created with it (InsertedChildObjects), not the object itself.</summary>
        public bool CanInsertDataObject(System.ComponentModel.IBindingList bindingList, DataObject dataObject)
        {
            return typeof(IList<ChargingModel>).IsInstanceOfType(bindingList);
        }

        /// <summary>The folder of the charging model.</summary>
        [Browsable(false)]
        public AdminFolder AdminFolderObject
        {
            get { return AdminFolder.Of(this); }
        }

        [Browsable(false)]
        public AdminFolder AdministratorFolderObject
        {
            get { return AdminFolderObject; }
        }

        /// <summary>The binding source the charging model is entered through.</summary>
        [Browsable(false)]
        public FolderBindingSource AdminBindingSource
        {
            get { return _adminBindingSource ?? (_adminBindingSource = new FolderBindingSource(this)); }
        }

        /// <summary>Creates the charging model on the server (an update of a new one).</summary>
        public void Create(PSComDBClient dbClient)
        {
            Update(dbClient);
        }
    }

    public partial class Category : IBindingListInsertionCheck
    {
        private FolderBindingSource _adminBindingSource;

        /// <summary>The cost-centre view lists the node created with it (InsertedChildObjects), not the object itself.</summary>
        public bool CanInsertDataObject(System.ComponentModel.IBindingList bindingList, DataObject dataObject)
        {
            return typeof(IList<Category>).IsInstanceOfType(bindingList);
        }

        /// <summary>The folder of the category.</summary>
        [Browsable(false)]
        public AdminFolder AdminFolderObject
        {
            get { return AdminFolder.Of(this); }
        }

        [Browsable(false)]
        public AdminFolder AdministratorFolderObject
        {
            get { return AdminFolderObject; }
        }

        /// <summary>The binding source the category is entered through.</summary>
        [Browsable(false)]
        public FolderBindingSource AdminBindingSource
        {
            get { return _adminBindingSource ?? (_adminBindingSource = new FolderBindingSource(this)); }
        }

        /// <summary>Creates the category on the server (an update of a new one).</summary>
        public void Create(PSComDBClient dbClient)
        {
            Update(dbClient, null);
        }
    }
}
