/*
 * Wraps a SqlConnection and runs SQL script files on it, splitting each script into batches at GO
 * lines. The connection is created without a connection string, so callers set it up and open it
 * through Connection before calling ExecuteScript. Dispose releases the connection.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;

namespace ElteLix.Library
{
	public sealed class BaseSqlClientProvider : IDataProvider, IDisposable
	{
		private string parameterPrefix;
		private SqlConnection connection;

		public BaseSqlClientProvider()
		{
			parameterPrefix = "@";
			connection = new SqlConnection();
		}

		public void ExecuteScript(string fileName)
		{
			FileInfo fileInfo = new FileInfo(fileName);
			StreamReader reader = fileInfo.OpenText();
			string lines = reader.ReadToEnd();
			reader.Close();

			// Multiline makes ^ and $ match at each line, and \r? absorbs the CR of CRLF endings,
			// so a line holding only GO (any case, with optional spaces or tabs) splits the
			// script. Example: "SELECT 1\r\nGO\r\nSELECT 2" gives "SELECT 1\r\n" and "\nSELECT 2",
			// and each piece is trimmed before it runs.
			string[] commands = Regex.Split(lines, @"^[ \t]*go[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase);

			if(commands != null)
			{
				foreach(string command in commands)
				{
					if(command.Trim().Length == 0)
						continue;
					SqlCommand cmd = connection.CreateCommand();
					cmd.CommandType = CommandType.Text;
					cmd.CommandText = command;
					cmd.CommandText = cmd.CommandText.Trim();
					cmd.ExecuteNonQuery();
				}
			}
		}

    public string ParameterPrefix
    {
      get { return parameterPrefix; }
    }

    public System.Data.Common.DbConnection Connection
    {
      get { return connection; }
    }

		#region IDisposable Members

		public void Dispose()
		{
			this.connection.Dispose();
		}

		#endregion
	}
}
