namespace ElteLix.Com
{
	/// <summary>
	/// The columns of the server's cost discount table (discount rate schedules: one row per rate break).
	/// </summary>
	[System.Runtime.InteropServices.ComVisible( true )]
	public static class CostDiscount
	{
		public const string TableName = "CostDiscount";
		public const string CostDiscountID = "CostDiscountID";
		public const string Name = "Name";
		public const string UnitRangeStart = "UnitRangeStart";
		public const string Rate = "Rate";
	}
}
