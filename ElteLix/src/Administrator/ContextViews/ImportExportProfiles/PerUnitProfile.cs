namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    using System.Collections.Generic;
    using System.Linq;
    using ElteLix.Administrator.ContextViews.CostCenters;

    /// <summary>A category's profile as a unit's INI text takes it: the category's ProfileDetail.</summary>
    public interface PerUnitProfile
    {
        string GetIniString();
    }

    public partial class ProfileDetail : PerUnitProfile
    {
        /// <summary>The detail's settings as INI lines, then each category's under its own section.</summary>
        public string GetIniString(Dictionary<Category, PerUnitProfile> perCategoryProfile)
        {
            return GetIniString() + string.Concat(perCategoryProfile.Values.Select(profile => profile.GetIniString()));
        }
    }

    /// <summary>Compares categories by their ids (as Category.Equals does).</summary>
    public class CategoryComparer : IEqualityComparer<Category>
    {
        public static readonly CategoryComparer Instance = new CategoryComparer();

        public bool Equals(Category x, Category y) { return x == null ? y == null : x.Equals(y); }

        public int GetHashCode(Category category) { return category == null ? 0 : category.GetHashCode(); }
    }
}
