namespace ElteLix.Com
{
	/// <summary>
	/// The columns of the server's environments and of their start-up files (one a platform).
	/// </summary>
	[System.Runtime.InteropServices.ComVisible( true )]
	public static class Environment
	{
		public const string TableName = "Environment";
		public const string EnvironmentID = "Id";
		public const string PlatformStartupFileID = "PlatformStartupFileID";
	}

	/// <summary>
	/// The columns of the platforms a start-up file is for.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible( true )]
	public static class Platform
	{
		public const string PlatformID = "PlatformID";
	}
}
