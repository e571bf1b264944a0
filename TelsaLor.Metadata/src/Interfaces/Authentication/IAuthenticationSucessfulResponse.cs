/*
 * Successful authentication data: billing details, username and access token, plus session
 * duration and license type, both as strings.
 */
namespace TelsaLor.Metadata.Interfaces.Authentication
{
    public interface IAuthenticationSucessfulResponse : IAuthenticationResponse
    {
        string BillingUsername { get; }
        string BillingAddress { get; }
        string BillingZip { get; }
        string BillingCity { get; }
        string BillingCountry { get; }
        string SessionDuration { get; }
        string LicenseType { get; }       
        string access_token { get; }
        string Username { get; }
    }
}
