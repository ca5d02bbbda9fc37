using System;
using System.Collections;
using System.Runtime.InteropServices;
using ElteLix.Com;

namespace ElteLix.Uniprint.BaseComClient
{
    /// <summary>
    /// The accounts requests of PSComAccountsClient (its hMCserver_), each one conversation with the server.
    /// </summary>
    [ComVisible(true)]
    public class PSComAccountsHost
    {
        private readonly PSComClient client;

        public PSComAccountsHost(PSComClient client)
        {
            this.client = client;
        }

        private PSComTable Table(string request)
        {
            PSComTable result = new PSComTable();
            result.Add(client.Conversation(request), 0);
            return result;
        }

        public PSComTable TransferBalanceGetQ(string user)
        {
            return Table("@TRANSFER_BALANCE_GET&user_name=" + user);
        }

        public void TransferFundsQ(string user, string payer, double amount)
        {
            client.Conversation("@TRANSFER_FUNDS&user_name=" + user + "&payer=" + payer + "&amount=" + amount.ToString("#0.00"));
        }

        public void UserBalanceCreditQ(string user, string cardId, string cashier, double amount, int purseId)
        {
            client.Conversation("@USER_BALANCE_CREDIT&user_name=" + user + "&card_id=" + cardId + "&cashier=" + cashier +
                                "&amount=" + amount.ToString("#0.00") + "&purse_id=" + purseId);
        }

        public PSComTable UserBalanceGetQ(string user)
        {
            return Table("@USER_BALANCE_GET&user_name=" + user);
        }

        public PSComTable UserBalanceGet2Q(string user, string cardId, int transactionType)
        {
            return Table("@USER_BALANCE_GET&user_name=" + user + "&card_id=" + cardId + "&transaction_type=" + transactionType);
        }

        public void UserPasswordChangeQ(string user, string newPassword, string staff, string staffPassword)
        {
            client.Conversation("@USER_PASSWORD_CHANGE&user_name=" + user + "&new_password=" + newPassword +
                                "&staff=" + staff + "&staff_password=" + staffPassword);
        }

        public void UserPasswordUpdateQ(string user, string oldPassword, string newPassword)
        {
            client.Conversation("@USER_PASSWORD_UPDATE&user_name=" + user + "&old_password=" + oldPassword + "&new_password=" + newPassword);
        }

        public int UserPasswordVerifyQ(string user, string password, string accessLevel, string source, out string returnString)
        {
            ArrayList results = client.GetEquatedArguments(client.Conversation(
                "@USER_PASSWORD_VERIFY&user_name=" + user + "&password=" + password + "&access_level=" + accessLevel + "&source=" + source));
            returnString = results != null && results.Count > 1 ? (string)results[1] : string.Empty;
            return results != null && results.Count > 0 ? Convert.ToInt32(results[0]) : 0;
        }

        public void RecordCustomTransactionQ(string customTransactionType, string terminalName, int bill, string userId, string cardId, double amount, ArrayList codes, string transactionTime, double dataFloat1, double dataFloat2, int dataInteger1, int dataInteger2, string dataString1, string dataString2, string dataString3, string dataString4)
        {
            client.Conversation("@RECORD_CUSTOM_TRANSACTION&type=" + customTransactionType + "&terminal_name=" + terminalName +
                                "&bill_user=" + bill + "&user_name=" + userId + "&card_id=" + cardId + "&amount=" + amount.ToString("#0.00") +
                                "&transaction_time=" + transactionTime + "&float1=" + dataFloat1 + "&float2=" + dataFloat2 +
                                "&integer1=" + dataInteger1 + "&integer2=" + dataInteger2 + "&string1=" + PSComClient.RemoveEquals(dataString1) +
                                "&string2=" + PSComClient.RemoveEquals(dataString2) + "&string3=" + PSComClient.RemoveEquals(dataString3) +
                                "&string4=" + PSComClient.RemoveEquals(dataString4) + PSComClient.GetAccountParameterString(codes));
        }

        public void RecordFaxJobQ(string terminalName, string deviceName, int bill, string userId, string cardId, double amount, ArrayList codes, int pages, string phoneNumber, string receiver, int duration, string jobTime)
        {
            client.Conversation("@RECORD_FAX_JOB&terminal_name=" + terminalName + "&device_name=" + deviceName + "&bill_user=" + bill +
                                "&user_name=" + userId + "&card_id=" + cardId + "&amount=" + amount.ToString("#0.00") + "&pages=" + pages +
                                "&phone_number=" + phoneNumber + "&receiver=" + receiver + "&duration=" + duration + "&job_time=" + jobTime +
                                PSComClient.GetAccountParameterString(codes));
        }

        public void RecordScanJobQ(string terminalName, string deviceName, int bill, string userId, string cardId, double amount, ArrayList codes, int pages, string pageSize, string scanType, string jobTime)
        {
            client.Conversation("@RECORD_SCAN_JOB&terminal_name=" + terminalName + "&device_name=" + deviceName + "&bill_user=" + bill +
                                "&user_name=" + userId + "&card_id=" + cardId + "&amount=" + amount.ToString("#0.00") + "&pages=" + pages +
                                "&page_size=" + pageSize + "&scan_type=" + scanType + "&job_time=" + jobTime +
                                PSComClient.GetAccountParameterString(codes));
        }
    }
}
