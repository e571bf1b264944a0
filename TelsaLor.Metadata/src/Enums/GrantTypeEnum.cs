/*
 * Declares grant types; Password is the only one, with value zero.
 */
namespace TelsaLor.Metadata.Enums
{
	public enum GrantTypeEnum
	{
		Password
	}
}
