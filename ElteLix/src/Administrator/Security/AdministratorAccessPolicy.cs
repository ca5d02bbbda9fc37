using System;
using ElteLix.Administrator.ContextViews.Users;
using ElteLix.Administrator.ContextViews.Servers;
using ElteLix.Uniprint.BaseComClient;
using ElteLix.Com;
using ElteLix.Administrator.ContextViews.SystemSettings;
using ElteLix.Administrator.Init;
using ElteLix.Administrator.AccessPolicies;

namespace ElteLix.Administrator.Security
{
	internal class AdministratorAccessPolicy
	{	
		private const string RemoteAccessLevel = "User";
		private static AdministratorAccessPolicy administratorAccessPolicy;
        private ElteLix.Administrator.ContextViews.Users.User currentUser = null;

        /// <summary>
        /// Private empty constructor.
        /// </summary>
        private AdministratorAccessPolicy()
        {
            // Empty constructor
        }

        /// <summary>
        /// AdministratorAccessPolicy Singleton.
        /// </summary>
        /// <returns>Returns AdministratorAccessPolicy</returns>
        public static AdministratorAccessPolicy AccessPolicy
        {
            get
            {
                if (administratorAccessPolicy == null)
                {
                    administratorAccessPolicy = new AdministratorAccessPolicy();
                }

                return administratorAccessPolicy;
            }
        }

        public ElteLix.Administrator.ContextViews.Users.User CurrentUser
        {
            get { return currentUser; }
            private set { currentUser = value; }
        }

 		/// <summary>
		/// VerifyUser is for verify a user with AccessPolicy name "User".
		/// </summary>
		/// <param name="user"></param>
		/// <param name="password"></param>		
		/// <returns>boolean value indicating if the upn and password have privilage</returns>
		public bool VerifyUser(string user, string password)
        {
            bool isLoggedON = false;

            //Gets the current Systems
            SystemProperties systemProperties = SystemProperties.Instance;
            //check if the server mode is enabled.
            if (systemProperties.ServerMode == true)
            {
                foreach (ElteLix.Administrator.ContextViews.Servers.Server pServer in systemProperties.Servers)
                {
                    //check at evritro assigned port server
                    if (VerifyUserAgainstPServer(pServer, user, password, RemoteAccessLevel, out isLoggedON, out user) == true)
                    {
                        // need to reset user in case user is DOMAIN\<user-name> entered
                        CurrentUser = isLoggedON ? pServer.GetUserInfo() : null;
                        break;
                    }
                }
            }
            else
            {
                if (VerifyUserAgainstPServer(AdminGlobal.PServer, user, password, RemoteAccessLevel, out isLoggedON, out user) == true)
                {
                    // need to reset user in case user is DOMAIN\<user-name> entered
                    CurrentUser = isLoggedON ? AdminGlobal.PServer.GetUserInfo() : null;
                }
            }
            return (isLoggedON);
		}
	
		/// <summary>
		/// VerifyAdminUser is for verify a user with AccessPolicy name "Power User".
		/// </summary>
		/// <param name="user"></param>
		/// <param name="password"></param>		
		/// <returns>boolean value indicating if the upn and password have privilage</returns>
		public bool VerifyAdminUser(string user, string password)
		{
            bool isLoggedON = false;

            //Gets the current Systems
            SystemProperties systemProperties = SystemProperties.Instance;
            //check if the server mode is enabled.
            if (systemProperties.ServerMode == true)
            {
                foreach (ElteLix.Administrator.ContextViews.Servers.Server pServer in systemProperties.Servers)
                {
                    //check at evritro assigned port server
                    if ( VerifyUserAgainstPServer( pServer, user, password, AccessPolicyManager.AccessPolicy.AccessPolicyName, out isLoggedON, out user) == true )
                    {
                        // need to reset user in case user is DOMAIN\<user-name> entered
                        CurrentUser = isLoggedON ? pServer.GetUserInfo() : null;
                        break;
                    }

                }
            }
            else
            {
                if (VerifyUserAgainstPServer(AdminGlobal.PServer, user, password, AccessPolicyManager.AccessPolicy.AccessPolicyName, out isLoggedON, out user) == true)
                {
                    // need to reset user in case user is DOMAIN\<user-name> entered
                    CurrentUser = isLoggedON ? AdminGlobal.PServer.GetUserInfo() : null;
                }
            }
            return (isLoggedON);
        }
        
		/// <summary>
		/// VerifyRemoteUser is for verify a user with AccessPolicy name "User".
		/// </summary>
		/// <param name="user"></param>
		/// <param name="password"></param>		
		/// <returns>boolean value indicating if the upn and password have privilage</returns>
		public bool VerifyRemoteUser(string user, string password)
		{
            bool isLoggedON = false;

            //Gets the current Systems
            SystemProperties systemProperties = SystemProperties.Instance;
            //check if the server mode is enabled.
            if (systemProperties.ServerMode == true)
            {
                foreach (ElteLix.Administrator.ContextViews.Servers.Server pServer in systemProperties.Servers)
                {
                    //check at evritro assigned port server
                    if (VerifyUserAgainstPServer(pServer, user, password, RemoteAccessLevel, out isLoggedON, out user) == true)
                    {
                        // need to reset user in case user is DOMAIN\<user-name> entered
                        CurrentUser = isLoggedON ? pServer.GetUserInfo() : null;
                        break;
                    }
                }
            }
            else
            {
                if (VerifyUserAgainstPServer(AdminGlobal.PServer, user, password, RemoteAccessLevel, out isLoggedON, out user) == true)
                {
                    // need to reset user in case user is DOMAIN\<user-name> entered
                    CurrentUser = isLoggedON ? AdminGlobal.PServer.GetUserInfo() : null;
                }
            }
            return(isLoggedON);
		}

        private bool VerifyUserAgainstPServer(ElteLix.Administrator.ContextViews.Servers.Server printServer,
            string user, string password, string accessLevel, out bool logonAllowed, out string newUser)
        {
            bool result = false;
            bool allowed = false;
            string resolvedUser = user;
            if (printServer != null)
            {
                printServer.RunDBAction(delegate(PSComDBClient dbClient)
                {
                    ElteLix.Uniprint.BaseComClient.PwdEncryption pKeyEncryption = new PwdEncryption(password);

                    //check at evritro assigned port server
                    LogonResults logonResult = dbClient.LogonWithRights(user, pKeyEncryption.Hash, accessLevel);

                    if (LogonResults.S_LOGIN == logonResult || LogonResults.S_SP_LOGIN == logonResult)
                    {
                        result = true;
                        allowed = true;//true, logon
                    }

                    // need to reset user in case user is DOMAIN\<user-name> entered                    
                    ElteLix.Administrator.ContextViews.Users.User usr = dbClient.GetUserInfo(printServer.ServerName, user, ResultsType.SUBSET);
                    resolvedUser = usr.Name;
                },
                PSComScope.PSDC_SRV_ONLY, printServer.ServerName);
            }
            logonAllowed = allowed;
            newUser = resolvedUser;
            return result;
        }

		/// <summary>
		/// CanViewContext is for determining if the current associated AccessPolicy 
		/// has access to the specified type associated with the AdminScopeNode
		/// </summary>
		/// <param name="parentScopeNode"></param>
		/// <param name="adminScopeNodeType"></param>
		/// <param name="args"></param>
		public void CanViewContext ( AdminScopeNode parentScopeNode, Type adminScopeNodeType, params object[] args)
		{
			AccessPolicyManager.AccessPolicy.CanViewContext(parentScopeNode, adminScopeNodeType, args);
		}
		
		/// <summary>
		/// Determines if the current AccessPolicy can access the specified context menu item.
		/// </summary>
		/// <param name="item"></param>
		/// <returns></returns>
		public bool CanAccessContextMenuItem ( ElteLix.Administrator.ContextViews.ContextViewMenuItem item)
		{
			return AccessPolicyManager.AccessPolicy.CanAccessContextMenuItem(item);
		}
		
		/// <summary>
		/// Determines if the current AccessPolicy can access the specified context menu item group.
		/// </summary>
		/// <param name="group"></param>
		/// <returns></returns>
		public bool CanAccessContextMenuItem ( ElteLix.Administrator.ContextViews.ContextViewMenuItemGroup group )
		{
			return AccessPolicyManager.AccessPolicy.CanAccessContextMenuItem(group);
		}

        /// <summary>
        /// Determines if the current AccessPolicyName is allowed to perform bulk operations
        /// </summary>
        /// <returns></returns>
        public bool CanPerformBulkOperations()
        {
            return AccessPolicyManager.AccessPolicy.CanPerformBulkOperations();
        }
	}
}
