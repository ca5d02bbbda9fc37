using System;
using System.Collections.Generic;
using System.Linq;
using ElteLix.Administrator.Security;

namespace ElteLix.Administrator.ContextViews.Packages
{
    /// <summary>
    /// The resources a package change needs, and whether the logged-on administrator may create (insert) them.
    /// </summary>
    internal class SecurityAccessResources
    {
        private readonly List<ResourceObject> resources = new List<ResourceObject>();
        private readonly bool forInsert;

        /// <param name="forInsert">The access asked for: inserting the resources (true) or reading them.</param>
        public SecurityAccessResources(bool forInsert)
        {
            this.forInsert = forInsert;
        }

        public void AddResource<T>()
        {
            this.resources.Add(new ResourceObject(typeof(T)));
        }

        public bool IsPermitted
        {
            get
            {
                string privilege = this.forInsert ? TokenStrings.Insert : TokenStrings.Get;
                return this.resources.All(resource => Scope.GetInstance().IsPermittedFor(resource, privilege));
            }
        }
    }
}
