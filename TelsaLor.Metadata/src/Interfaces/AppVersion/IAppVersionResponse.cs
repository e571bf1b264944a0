/*
 * Contract for a response carrying an application version as text.
 */
using TelsaLor.Metadata.Interfaces.Authentication;

namespace TelsaLor.Metadata.Interfaces.AppVersion
{
    public interface IAppVersionResponse
    {
        string VersionString { get; set; }
    }
}
