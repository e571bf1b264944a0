using System;
using System.Configuration;
using System.Net.Http;
using System.Threading.Tasks;

namespace TelsaLor.Client.Model
{
    /// <summary>
    /// Talks to the sign-in server, whose address is "SignInServer" in the program's config.
    /// </summary>
    public static class WebConnector
    {
        private static readonly HttpClient _client = new HttpClient();

        /// <summary>
        /// Says hello to the server.
        /// </summary>
        public static async Task Public()
        {
            var address = new Uri(new Uri(ConfigurationManager.AppSettings["SignInServer"]), "hello");
            using (var response = await _client.GetAsync(address))
            {
                response.EnsureSuccessStatusCode();
            }
        }
    }
}
