/*
 * Credentials, machine identifier and client version sent when requesting authentication.
 */
using System;

namespace TelsaLor.Metadata.Interfaces.Authentication
{
    public interface IAuthenticationRequest
    {
        string Email { get; }
        string Password { get; }
        string ComputerID { get; }
        Version Version { get; }
    }
}
