/*
 * Records which user logged in last and reads that user back, each call using its own
 * ConfigurationContext. SetLastLoginUser clears the last-login flag on rows for other emails, then
 * inserts or updates the row for the given email with the password encrypted. GetLastLoginUser
 * returns a flagged row.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

using TelsaLor.Client.DataLayer.Configuration.Context;
using TelsaLor.Client.DataLayer.Configuration.Helpers;
using TelsaLor.Client.DataLayer.Configuration.Model;

namespace TelsaLor.Client.BusinessLayer.BusinessConfiguration
{
    public static class BllConfigurationUser
    {
        public static async Task SetLastLoginUser(string email, string password, string accessToken)
        {
            using (var db = new ConfigurationContext())
            {
                // The given email is excluded because its own row gets the flag from the model
                // built below.
                var users = await db.User.Where(t => t.IsLastLogin && t.Email != email).ToListAsync();
                users.ForEach(t =>
                {
                    t.IsLastLogin = false;
                });

                var model = new User
                {
                    Email = email,
                    PasswordEncripted = StringHelpers.Encrypt(password),                   
                    IsLastLogin = true,
                    LastLoginDate = DateTime.Now
                };
                var result = db.Entry(model);
                // If no row has this email, the model is inserted; otherwise it is updated.
                if (await db.User.AnyAsync(e => e.Email == email))
                    result.State = EntityState.Modified;
                else
                    result.State = EntityState.Added;


                await db.SaveChangesAsync();
            }
        }
        
        public static async Task<User> GetLastLoginUser()
        {
            using (var db = new ConfigurationContext())
            {
                // Returns null when no row is flagged, and the first match if several are.
                return await db.User.Where(t => t.IsLastLogin).FirstOrDefaultAsync();
            }
        }
    }
}
