/*
 * Exposes account, password and job-recording operations to COM callers by forwarding each call to
 * the object held in hMCserver_, calling its method of the same name ending in Q. Every method
 * fills that field on first use through SetupHost while it is still null, then makes one call
 * inside a try block. Any failure is rethrown as a plain Exception whose message joins the method
 * name, the full text of the caught exception and the user id, so handlers that catch by type see
 * only Exception. The class also implements IProxyExecute over its own type.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using ElteLix.Com;
using ElteLix.Shared.Library;
using ElteLix.Shared.Library.Service;

namespace ElteLix.Uniprint.BaseComClient
{
	[ComVisible(true)]
	public class PSComAccountsClient : PSComClient, IProxyExecute<PSComAccountsClient>
	{
		public PSComAccountsClient(string appName) : base(appName)
		{
		}

		public PSComAccountsClient(string appName, string serverAddress, int portNumber, int receiveTimeout) : base(appName, serverAddress, portNumber, receiveTimeout)
		{
		}

		public PSComAccountsClient(IConnectionDetails connectionDetails) : base(connectionDetails) {}
        
		public PSComTable TransferBalanceGet(string user)
		{
			PSComTable pSComTable = null;
			// Lazy setup: SetupHost runs only while hMCserver_ is null, so later calls reuse
			// whatever it left there; the same check opens every method below.
			if (this.hMCserver_ == null)
			{
				this.SetupHost();
			}
			try
			{
				pSComTable = this.hMCserver_.TransferBalanceGetQ(user);
			}
			catch (Exception ex)
			{
				// The caught exception is kept only as text: ex.ToString() goes into the message
				// and no InnerException is set, so the original type is not available to catch
				// handlers. Example: a failure for user "u1" gives a message starting
				// "TransferBalanceGet:" and ending ":u1".
				throw new Exception("TransferBalanceGet:" + ex.ToString() + ":" + user);
			}
			return pSComTable;
		}

		public void TransferFunds(string user, string payer, double amount)
		{
			if (this.hMCserver_ == null)
			{
				this.SetupHost();
			}
			try
			{
				this.hMCserver_.TransferFundsQ(user, payer, amount);
			}
			catch (Exception ex)
			{
				throw new Exception("TransferFunds:" + ex.ToString() + ":" + user);
			}
		}

		public void UserBalanceCredit(string user, string cardId, string cashier, double amount, int purseId)
		{
			if (this.hMCserver_ == null)
			{
				this.SetupHost();
			}
			try
			{
				this.hMCserver_.UserBalanceCreditQ(user, cardId, cashier, amount, purseId);
			}
			catch (Exception ex)
			{
				throw new Exception("UserBalanceCredit:" + ex.ToString() + ":" + user);
			}
		}

		public PSComTable UserBalanceGet(string user)
		{
			PSComTable pSComTable = null;
			if (this.hMCserver_ == null)
			{
				this.SetupHost();
			}
			try
			{
				pSComTable = this.hMCserver_.UserBalanceGetQ(user);
			}
			catch (Exception ex)
			{
				throw new Exception("UserBalanceGet:" + ex.ToString() + ":" + user);
			}
			return pSComTable;
		}

		public PSComTable UserBalanceGet2(string user, string cardId, int transactionType)
		{
			PSComTable pSComTable = null;
			if (this.hMCserver_ == null)
			{
				this.SetupHost();
			}
			try
			{
				pSComTable = this.hMCserver_.UserBalanceGet2Q(user, cardId, transactionType);
			}
			catch (Exception ex)
			{
				throw new Exception("UserBalanceGet2:" + ex.ToString() + ":" + user);
			}
			return pSComTable;
		}

		public void UserPasswordChange(string user, string newPassword, string staff, string staffPassword)
		{
			if (this.hMCserver_ == null)
			{
				this.SetupHost();
			}
			try
			{
				this.hMCserver_.UserPasswordChangeQ(user, newPassword, staff, staffPassword);
			}
			catch (Exception ex)
			{
				throw new Exception("UserPasswordChange:" + ex.ToString() + ":" + user);
			}
		}

		public void UserPasswordUpdate(string user, string oldPassword, string newPassword)
		{
			if (this.hMCserver_ == null)
			{
				this.SetupHost();
			}
			try
			{
				this.hMCserver_.UserPasswordUpdateQ(user, oldPassword, newPassword);
			}
			catch (Exception ex)
			{
				throw new Exception("UserPasswordUpdate:" + ex.ToString() + ":" + user);
			}
		}

		public int UserPasswordVerify(string user, string password, string accessLevel, string source, out string returnString)
		{
			int result = 0;
			if (this.hMCserver_ == null)
			{
				this.SetupHost();
			}

            // A null source is replaced by String.Empty before the call, the same value the
            // four-argument overload sends, so the server call never receives null for it.
            if (source == null)
                source = String.Empty;

			try
			{
				// returnString is assigned through the server call's out parameter; if that call
				// throws, the method leaves through the catch, so no unassigned value is ever
				// returned.
				result = this.hMCserver_.UserPasswordVerifyQ(user, password, accessLevel, source, out returnString);
			}
			catch (Exception ex)
			{
				throw new Exception("UserPasswordVerify:" + ex.ToString() + ":" + user);
			}
			return result;
		}

        /// <summary>
        /// Same lazy setup and call as the overload above but always sends an empty source; its
        /// error message is prefixed "UserPasswordVerifyQ:" rather than the method name.
        /// </summary>
        public int UserPasswordVerify(string user, string password, string accessLevel, out string returnString)
        {
            int result = 0;
            if (this.hMCserver_ == null)
            {
                this.SetupHost();
            }

            try
            {
                result = this.hMCserver_.UserPasswordVerifyQ(user, password, accessLevel, String.Empty, out returnString);
            }
            catch (Exception ex)
            {
                throw new Exception("UserPasswordVerifyQ:" + ex.ToString() + ":" + user);
            }
            return result;
        }

		public void RecordCustomTransaction(string customTransactionType, string terminalName, int bill, string userId, string cardId, double amount, ArrayList codes, string transactionTime, double dataFloat1, double dataFloat2, int dataInteger1, int dataInteger2, string dataString1, string dataString2, string dataString3, string dataString4)
		{
			if (this.hMCserver_ == null)
			{
				this.SetupHost();
			}
			try
			{
				this.hMCserver_.RecordCustomTransactionQ(customTransactionType, terminalName, bill, userId, cardId, amount, codes, transactionTime, dataFloat1, dataFloat2, dataInteger1, dataInteger2, dataString1, dataString2, dataString3, dataString4);
			}
			catch (Exception ex)
			{
				// The message ends with userId, the same trailing field the other Record methods
				// use in place of a user argument.
				throw new Exception("RecordCustomTransaction:" + ex.ToString() + ":" + userId);
			}
		}

		public void RecordFaxJob(string terminalName, string deviceName, int bill, string userId, string cardId, double amount, ArrayList codes, int pages, string phoneNumber, string receiver, int duration, string jobTime)
		{
			if (this.hMCserver_ == null)
			{
				this.SetupHost();
			}
			try
			{
				this.hMCserver_.RecordFaxJobQ(terminalName, deviceName, bill, userId, cardId, amount, codes, pages, phoneNumber, receiver, duration, jobTime);
			}
			catch (Exception ex)
			{
				throw new Exception("RecordFaxJob:" + ex.ToString() + ":" + userId);
			}
		}

		public void RecordScanJob(string terminalName, string deviceName, int bill, string userId, string cardId, double amount, ArrayList codes, int pages, string pageSize, string scanType, string jobTime)
		{
			if (this.hMCserver_ == null)
			{
				this.SetupHost();
			}
			try
			{
				this.hMCserver_.RecordScanJobQ(terminalName, deviceName, bill, userId, cardId, amount, codes, pages, pageSize, scanType, jobTime);
			}
			catch (Exception ex)
			{
				throw new Exception("RecordScanJob:" + ex.ToString() + ":" + userId);
			}
		}

        #region IProxyExecute

        /// <summary>
        /// Passes this client and the action to a two-argument Execute, so the action receives this
        /// instance, and returns the action's result.
        /// </summary>
        public TResult Execute<TResult>(Func<PSComAccountsClient, TResult> action)
        {
            return Execute(this, action);
        }

        public void Execute(Action<PSComAccountsClient> action)
        {
            // Same as above for actions that return nothing.
            Execute(this, action);
        }

        #endregion IProxyExecute
    }
}
