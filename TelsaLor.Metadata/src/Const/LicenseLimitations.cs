/*
 * Integer caps for budget product count and budget quantity, both ten.
 */
namespace TelsaLor.Metadata.Const
{
	public static class LicenseLimitations
	{
		public const int MAX_BUDGET_PRODUCTS = 10;
		public const int MAX_BUDGET_QUANTITY = 10;
	}
}
