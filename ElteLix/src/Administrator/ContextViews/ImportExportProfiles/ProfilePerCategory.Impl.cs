/*
 * The bodies of ProfilePerCategory's members: one category's profile detail, active or not, shown by its
 * category's name; and the summary of a unit's per-category details.
 */
namespace ElteLix.Administrator.ContextViews.ImportExportProfiles
{
    using System.Data;
    using ElteLix.Administrator.Security;
    using System.Linq;

    public partial class ProfilePerCategory
    {
        public string Description { get; set; }

        private void PopulateImpl(DataRow dataRow) { this.ProfileDetail.Populate(dataRow); }
        private bool IsActiveGet() { return this.ProfileDetail.IsActive; }
        private void IsActiveSet(bool value) { this.ProfileDetail.IsActive = value; }
        private ProfileDetail ProfileDetailGet() { return this.profileDetail; }
        private void ProfileDetailSet(ProfileDetail value) { this.profileDetail = value; }
        private string CategoryGet() { return this.category; }
        private void CategorySet(string value) { this.category = value; }

        private InformationMessage GetInformationMessageImpl(string propertyName, InformationReason reason)
        {
            return base.GetInformationMessage(propertyName, reason);
        }

        private string ToStringGet() { return this.category; }

        /// <summary>An active category's detail is checked; an inactive one never holds an error.</summary>
        private bool HasErrorConditionImpl()
        {
            return base.HasErrorCondition() || (this.IsActive && this.ProfileDetail.HasErrorCondition());
        }

        private bool HasPermissionImpl(string privilege) { return this.ProfileDetail.HasPermission(privilege); }
        private ResourceObject GetResourceObjectImpl() { return this.ProfileDetail.GetResourceObject(); }
        private int IdGet() { return this.id; }

        /// <summary>The id of the category's import rate row (the id this row holds).</summary>
        [System.ComponentModel.Browsable(false)]
        public int ImportRateId { get { return this.id; } }
        private void IdSet(int value) { this.id = value; }
        private string NameGet() { return this.name ?? this.category; }
        private void NameSet(string value) { this.name = value; }
        private string ListBoxDisplayNameGet() { return this.category; }
    }

    public partial class PerCategoryDetailCollection
    {
        /// <summary>The active categories, comma separated.</summary>
        private string ToStringImpl()
        {
            return string.Join(", ", this.Where(d => d.IsActive).Select(d => d.Category));
        }
    }
}
