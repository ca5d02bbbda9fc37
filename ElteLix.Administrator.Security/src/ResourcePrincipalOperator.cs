/*
 * Declares a two-member enum, And and Or.
 */
namespace ElteLix.Administrator.Security
{
	public enum ResourcePrincipalOperator
	{
		/// <summary>
		/// And equals zero, so it is the enum's default value.
		/// </summary>
		And,
		Or
	}
}
