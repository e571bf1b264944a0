/*
 * License states, numbered from None at zero through Demo, Expired, Subscription and Pro.
 */
namespace TelsaLor.Metadata.Enums
{
	public enum LicenseTypeEnum
	{
		None,
		Demo,
		Expired,
		Subscription,
		Pro
	}
}
