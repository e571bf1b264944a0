using TelsaLor.Metadata.Enums;

namespace TelsaLor.Client.Model
{
    /// <summary>
    /// The user of this session. Without a sign-in there is no email and no licence.
    /// </summary>
    public static class SessionUser
    {
        public static string Email { get; private set; } = string.Empty;

        public static LicenseTypeEnum LicenseType { get; private set; } = LicenseTypeEnum.None;
    }
}
