namespace TelsaLor.Metadata.Interfaces.Authentication
{
    public interface IAuthenticationResponse
    {
    }
}
