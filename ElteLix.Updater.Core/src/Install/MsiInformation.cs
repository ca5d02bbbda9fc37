/*
 * Reads the ProductVersion property from an MSI package through P/Invoke calls into msi.dll.
 * GetProductVersion opens the database, queries the Property table and copies the value field of
 * the fetched record into a buffer. It closes each handle before parsing that text into a Version.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ElteLix.Updater.Core.Install
{
	public static class MsiInformation
	{
		[DllImport("msi.dll", SetLastError = true)]
		static extern uint MsiOpenDatabase(string szDatabasePath, IntPtr phPersist, out IntPtr phDatabase);

		[DllImport("msi.dll", CharSet = CharSet.Unicode)]
		static extern int MsiDatabaseOpenViewW(IntPtr hDatabase,
		   [MarshalAs(UnmanagedType.LPWStr)] string szQuery, out IntPtr phView);

		[DllImport("msi.dll", CharSet = CharSet.Unicode)]
		static extern int MsiViewExecute(IntPtr hView, IntPtr hRecord);

		[DllImport("msi.dll", CharSet = CharSet.Unicode)]
		static extern uint MsiViewFetch(IntPtr hView, out IntPtr hRecord);

		[DllImport("msi.dll", CharSet = CharSet.Unicode)]
		static extern int MsiRecordGetString(IntPtr hRecord, int iField,
		   [Out] StringBuilder szValueBuf, ref int pcchValueBuf);

		[DllImport("msi.dll", ExactSpelling = true)]
		static extern IntPtr MsiCreateRecord(uint cParams);

		[DllImport("msi.dll", ExactSpelling = true)]
		static extern uint MsiCloseHandle(IntPtr hAny);

		public static Version GetProductVersion(string path)
		{
			IntPtr installDatabaseHandle;
			// The buffer holds up to 255 characters; iProperty carries that capacity in and the
			// copied length out.
			var strProperty = new StringBuilder(255);
			int iProperty;
			iProperty = 255;
			// A zero persist pointer opens the database read-only.
			MsiOpenDatabase(path, IntPtr.Zero, out installDatabaseHandle);

			IntPtr phRecord = MsiCreateRecord(1);
			IntPtr viewHandle;
			MsiDatabaseOpenViewW(installDatabaseHandle, "SELECT * FROM Property WHERE Property = 'ProductVersion'", out viewHandle);
			MsiViewExecute(viewHandle, phRecord); // our query does not have params so no param setting needs to happen
			MsiCloseHandle(phRecord);
			MsiViewFetch(viewHandle, out phRecord); // get the data out we wanted
			// Field 2 of a Property-table record is the Value column; field 1 holds the property
			// name.
			MsiRecordGetString(phRecord, 2, strProperty, ref iProperty);
			MsiCloseHandle(installDatabaseHandle);
			MsiCloseHandle(viewHandle);
			MsiCloseHandle(phRecord);
			// An empty buffer, e.g. when no ProductVersion row was fetched, raises an exception;
			// otherwise text such as "2.1.0" parses to Version 2.1.0.
			if (string.IsNullOrWhiteSpace(strProperty.ToString()))
			{
				throw new Exception(string.Format("Error getting product version number from MSI '{0}'", path));
			}
			return Version.Parse(strProperty.ToString());
		}
	}
}
