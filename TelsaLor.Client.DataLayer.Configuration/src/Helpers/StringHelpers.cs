using System;
using System.Security.Cryptography;
using System.Text;

namespace TelsaLor.Client.DataLayer.Configuration.Helpers
{
    public static class StringHelpers
    {
        /// <summary>
        /// One-way: the stored password can be compared with a typed one, never read back.
        /// </summary>
        public static string Encrypt(string s)
        {
            using (var sha = SHA256.Create())
            {
                return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(s ?? string.Empty)));
            }
        }
    }
}
