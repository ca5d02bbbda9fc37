/*
 * Members the cost centre is called with besides its columns: the text of its resource usage, the value its
 * group row is headed by, the user and group it is bound to, the folder (category) the server files it under,
 * the kind of cost centre, the result scope of its insert, and the objects of the view it is created among.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ElteLix.Administrator.StringResources;
using User = ElteLix.Administrator.ContextViews.Users.User;
using UserGroup = ElteLix.Administrator.ContextViews.Groups.Group;

namespace ElteLix.Administrator.ContextViews.CostCenters
{
    public partial class CostCenter
    {
        /// <summary>The kinds of cost centre: one the database holds, or the placeholder that stands for none.</summary>
        public enum CostCenterTypeEnum
        {
            CCTypeDatabaseModel,
            CCTypeDummy
        }

        [Browsable(false)]
        public CostCenterTypeEnum CostCenterType
        {
            get { return this._id == int.MinValue ? CostCenterTypeEnum.CCTypeDummy : CostCenterTypeEnum.CCTypeDatabaseModel; }
        }

        /// <summary>The cost centre's number on the server (its id; 0 before it is created).</summary>
        [Browsable(false)]
        public int Number
        {
            get { return this._id; }
        }

        /// <summary>The folder (category) the server files the cost centre under.</summary>
        [Browsable(false)]
        public int DBFolderId
        {
            get { return this.DBCategoryID; }
        }

        /// <summary>The users the cost centre is constrained to; null when it has no user constraint.</summary>
        [Browsable(false)]
        public IConstraint EndUser
        {
            get { return this._userConstraintId != null && this._userConstraintId.HasConstraints ? this._userConstraintId.RegisteredObject<User>(new ConstraintHelper()) : null; }
        }

        /// <summary>The user groups the cost centre is constrained to; null when it has no group constraint.</summary>
        [Browsable(false)]
        public IConstraint EndUserGroup
        {
            get { return this._userGroupConstraintId != null && this._userGroupConstraintId.HasConstraints ? this._userGroupConstraintId.RegisteredObject<UserGroup>(new ConstraintHelper()) : null; }
        }

        /// <summary>The value the cost centre's group row is headed by: its charging model, category and name.</summary>
        [Browsable(false)]
        public string HeaderValue
        {
            get { return string.Join(HASH_SEPARATOR.ToString(), this.ChargingModel.Name, this.Category.Name, this.Name); }
        }

        /// <summary>The charging models and categories loaded, which a new cost centre is made among.</summary>
        [Browsable(false)]
        protected IEnumerable<DataObject> UniqueObjects
        {
            get { return Cache.FindObjects<ChargingModel>().Cast<DataObject>().Concat(Cache.FindObjects<Category>()); }
        }

        /// <summary>The resource usage: the numbers of users and user groups the cost centre is constrained to.</summary>
        private string GetResourceString(params object[] counts)
        {
            return counts == null ? SR.GetString(typeof(CostCenter), "ResourceUsage.None") : SR.GetString(typeof(CostCenter), "ResourceUsage", counts);
        }

        /// <summary>Sets the property back to its default value (another charging model empties the grant users).</summary>
        protected void ResetMergableProperty(PropertyDescriptor descriptor)
        {
            if (descriptor.CanResetValue(this))
                descriptor.ResetValue(this);
        }

        /// <summary>Takes the category that the insert's result scope names, when it names one.</summary>
        protected void PopulateGroupFromResultCode(ResultCode.Scope scope)
        {
            if (scope.GroupId.HasValue)
                this.DBCategoryID = scope.GroupId.Value;
        }
    }

    /// <summary>The results of a procedure call.</summary>
    public static class ResultCode
    {
        /// <summary>The result of one call: the group (category) it put its object in, when the server tells.</summary>
        public class Scope
        {
            public int? GroupId { get; set; }
        }

        public static Scope NewScope()
        {
            return new Scope();
        }
    }

    public partial class Category
    {
        /// <summary>The resource type the category's privileges are granted on.</summary>
        public string GetResourceType()
        {
            return this.ResourceType;
        }

    }
}
