namespace ElteLix.Uniprint.BaseComClient
{
    using System;
    using System.Security.Cryptography;
    using System.Text;
    using ElteLix.Com;

    /// <summary>
    /// The server's answer to a log-on with an access level.
    /// </summary>
    public enum LogonResults
    {
        /// <summary>Unknown user or wrong password.</summary>
        E_LOGIN,
        /// <summary>The user does not hold the access level asked for.</summary>
        E_RIGHTS,
        /// <summary>Logged on with the access level asked for.</summary>
        S_LOGIN,
        /// <summary>Logged on through the higher access level the user holds ("Power User").</summary>
        S_SP_LOGIN
    }

    /// <summary>
    /// A password as it is sent to the server and kept there: its SHA-256 hash in hexadecimal.
    /// </summary>
    public class PwdEncryption
    {
        public PwdEncryption(string password)
        {
            using (SHA256 sha = SHA256.Create())
                Hash = BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(password ?? string.Empty))).Replace("-", string.Empty);
        }

        public string Hash { get; private set; }
    }

    /// <summary>
    /// The log-on of a user to the server.
    /// </summary>
    public partial class PSComDBClient
    {
        /// <summary>
        /// Checks the user's password hash and access level ("User" or "Power User") on the server.
        /// </summary>
        public LogonResults LogonWithRights(string user, string passwordHash, string accessLevel)
        {
            PSComTable answer = Procedure("UserLogonWithRights", user, passwordHash, accessLevel);
            LogonResults result = (LogonResults)Convert.ToInt32(answer.FirstRow()[0]);
            if (result == LogonResults.S_LOGIN || result == LogonResults.S_SP_LOGIN)
                LogonUser = user;
            return result;
        }

        /// <summary>
        /// The user of this program's last successful log-on.
        /// </summary>
        public static string LogonUser { get; private set; }
    }
}
