namespace ElteLix.Com
{
	/// <summary>
	/// Short forms for reading PSCom tables.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible( true )]
	public static class PSCom
	{
		/// <summary>
		/// The value of the named column in the table's current row.
		/// </summary>
		public static object COL( PSComTable table, string column )
		{
			return table.ColumnByName( column ).Value;
		}
	}
}
