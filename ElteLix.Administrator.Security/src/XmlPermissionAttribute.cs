/*
 * Lets code declare, as a code-access security attribute, an XML description of resource
 * privileges that the runtime turns into an XmlPrincipalPermission. The default Xml holds no
 * permission elements, so its Demand only checks that a principal exists.
 */
using System.Security.Permissions;
using System.Security.Policy;

namespace ElteLix.Administrator.Security
{
    public sealed class XmlPermissionAttribute : CodeAccessSecurityAttribute
    {
        #region Constructors

        public XmlPermissionAttribute(SecurityAction securityAction)
            : base(securityAction)
        {
            this.Xml = "<PermissionSet class=\".System.Security.PermissionSet\" />";
        }

        #endregion

        public string Xml { get; set; }

        #region Methods

        public override System.Security.IPermission CreatePermission()
        {
            return new XmlPrincipalPermission(this.Xml);
        }

        #endregion
    }
}
