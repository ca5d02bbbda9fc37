/*
 * Members that the import and export profiles call on the cost-centre objects: the categories, a category's cost centres, the
 * well-known category ids, a cost centre's export target, a charging model's kind and the charging model a
 * profile takes when none is chosen.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.ContextViews.ImportExportProfiles;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    /// <summary>The kinds of charging model a profile can run for (a run of a Flex model is not supported).</summary>
    public enum TypeChargingModel
    {
        None,
        Flex,
        Fixed
    }

    public partial class Category
    {
        /// <summary>The categories in the database, as read now.</summary>
        public static IEnumerable<Category> GetCategories(ElteLix.Uniprint.BaseComClient.PSComDBClient dbClient)
        {
            return Populate(dbClient).Rows.Cast<System.Data.DataRow>().Select(row => new Category(row)).ToList();
        }

        /// <summary>The cost centres loaded in this category.</summary>
        [Browsable(false)]
        public IEnumerable<CostCenter> CostCenters
        {
            get { return Cache.FindObjects<CostCenter>().Where(c => c.DBFolderId == this.Id); }
        }
    }

    public partial class CostCenter
    {
        /// <summary>The ids of the categories the server knows by kind.</summary>
        public enum WELLKNOWNTYPE
        {
            CostCentersTypeUnD = 1
        }

        /// <summary>Whether the cost centre's number is exported alone or with others.</summary>
        [Browsable(false)]
        public NumberTarget Target { get; set; }
    }

    public partial class ChargingModel
    {
        [Browsable(false)]
        public TypeChargingModel TypeChargingModel { get; set; }
    }

    /// <summary>The charging model a profile takes when none is chosen: the built-in per-page model.</summary>
    public class DefaultChargingModel : ChargingModel
    {
        public DefaultChargingModel()
        {
            Id = (int)ChargingModelTypes.PerPage;
        }
    }
}
