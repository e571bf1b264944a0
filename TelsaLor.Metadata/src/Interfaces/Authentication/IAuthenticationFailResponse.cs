/*
 * Authentication failure contract with a fixed error code constant, a failure kind and a message.
 */
using TelsaLor.Metadata.Enum;

namespace TelsaLor.Metadata.Interfaces.Authentication
{
	public static class AuthenticationConsts
	{
		public const string FAIL_ERROR_CODE = "auth_failed";
	}

    public interface IAuthenticationFailResponse : IAuthenticationResponse
    {
        FailedLoginReasonEnum ErrorType { get; }
        string ErrorMessage { get; }
    }
}
