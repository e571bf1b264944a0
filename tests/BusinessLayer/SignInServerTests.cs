/*
 * Calls the public server hello through WebConnector and checks that afterwards the session user
 * still has no licence type.
 */
using System.Threading.Tasks;
using TelsaLor.Client.Model;
using TelsaLor.Metadata.Enums;
using Xunit;

namespace TelsaLor.Tests.BusinessLayer
{
    public class SignInServerTests
    {
        [Fact]
        public async Task HelloReachesTheServerAndTheSessionStaysUnlicensed()
        {
            await WebConnector.Public();
            Assert.Equal(LicenseTypeEnum.None, SessionUser.LicenseType);
        }
    }
}
