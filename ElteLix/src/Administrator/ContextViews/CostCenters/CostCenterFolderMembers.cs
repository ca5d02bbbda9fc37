/*
 * Members that the cost-centre folder's charging models and categories are called with: the placeholder item
 * that stands for "none", the state flags of the editors, the category hierarchy, the object's current record
 * on the server (its id and timestamp, which the update and delete procedures take), and the errors their
 * database calls throw.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using ElteLix.Uniprint.BaseComClient;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    public static class LibExceptions
    {
        /// <summary>A database call that failed or found its record gone.</summary>
        public class DBException : ApplicationException
        {
            public DBException(string message) : base(message) { }
        }
    }

    /// <summary>An object whose name another object of its kind already has.</summary>
    public class DuplicateObjectException : ApplicationException
    {
        public DuplicateObjectException(string message) : base(message) { }
    }

    /// <summary>An object's record on the server: [0] its id, [1] its timestamp.</summary>
    public class DbRecord
    {
        private readonly object[] values;

        public DbRecord(params object[] values)
        {
            this.values = values;
        }

        public DbRecordValue this[int index]
        {
            get { return new DbRecordValue(values[index]); }
        }
    }

    public struct DbRecordValue
    {
        public DbRecordValue(object value) : this()
        {
            Value = value;
        }

        public object Value { get; private set; }
    }

    public partial class ChargingModel
    {
        /// <summary>The charging model's record as the server lists it now; null when it is gone.</summary>
        public DbRecord DbFind(PSComDBClient dbClient)
        {
            DataRow row = Populate(dbClient).AsEnumerable().FirstOrDefault(GetObjectMatchFunction());
            return row == null ? null : new DbRecord(Id, row["Timestamp"]);
        }

        /// <summary>The built-in charging models, by their ids (an import or export profile is set to one of them).</summary>
        public enum ChargingModelTypes
        {
            Undefined = 0,
            PerPage,
            PerJob,
            NoCharging,
            PerMinute,
            PerMeeting,
            PerStream
        }

        private static ChargingModel dummyItem;

        /// <summary>The item that stands for "no charging model".</summary>
        public static ChargingModel DummyItem
        {
            get { return dummyItem ?? (dummyItem = new ChargingModel()); }
        }

        [Browsable(false)]
        public bool IsDummyItem
        {
            get { return ReferenceEquals(this, DummyItem); }
        }

        [Browsable(false)] public string Caption { get; set; }

        [Browsable(false)] public bool RootCategory { get; set; }

        [Browsable(false)] public bool IsDeleted { get; set; }

        [Browsable(false)]
        public bool IsNewDataObject
        {
            get { return IsNew; }
        }
    }

    public partial class Category
    {
        /// <summary>Names the categories' table and sets it among the tables its rows refer to: the charging models
        /// (by id) and the discount rates (by name).</summary>
        private static void CategoryTables(PSComDBClient dbClient, DataTable categories)
        {
            categories.TableName = "Category";
            var dataSet = new DataSet();
            dataSet.Tables.Add(categories);
            DataTable models = ChargingModel.Populate(dbClient);
            models.PrimaryKey = new[] { models.Columns["ChargingModelID"] };
            dataSet.Tables.Add(models);
            DataTable rates = DiscountRates.DiscountRate.Populate(dbClient);
            rates.TableName = "DiscountRate";
            rates.PrimaryKey = new[] { rates.Columns["Name"] };
            dataSet.Tables.Add(rates);
        }

        /// <summary>The category's record as the server lists it now; null when it is gone.</summary>
        public DbRecord DbFind(PSComDBClient dbClient)
        {
            DataRow row = Populate(dbClient).AsEnumerable().FirstOrDefault(GetObjectMatchFunction());
            return row == null ? null : new DbRecord(Id, row["Timestamp"]);
        }

        private static Category dummyItem;

        /// <summary>The item that stands for "no category".</summary>
        public static Category DummyItem
        {
            get { return dummyItem ?? (dummyItem = new Category { Name = string.Empty }); }
        }

        /// <summary>The categories loaded.</summary>
        public static System.Collections.Generic.IEnumerable<Category> Categories
        {
            get { return Cache.FindObjects<Category>(); }
        }

        /// <summary>The top category of the hierarchy, when one is loaded.</summary>
        public static Category Root
        {
            get { return Cache.FindObjects<Category>().FirstOrDefault(c => c.RootCategory); }
        }

        [Browsable(false)] public string Caption { get; set; }

        [Browsable(false)] public bool RootCategory { get; set; }

        [Browsable(false)] public bool IsDeleted { get; set; }

        [Browsable(false)]
        public bool IsNewDataObject
        {
            get { return IsNew; }
        }

        /// <summary>The id of the category above this one; null at the top.</summary>
        [Browsable(false)] public int? DBParentID { get; set; }

        [Browsable(false)]
        public int? ParentId
        {
            get { return DBParentID; }
        }

        [Browsable(false)]
        public Category ParentCategory
        {
            get { return DBParentID == null ? null : Cache.FindObject<Category>(new UniquenessConstraint("id", DBParentID)); }
        }
    }
}
