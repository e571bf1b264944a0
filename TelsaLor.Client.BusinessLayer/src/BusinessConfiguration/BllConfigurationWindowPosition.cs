/*
 * Loads and stores a window's position by email and window code. SaveWindowPosition calls
 * GetWindowPosition to choose between insert and update, then saves in its own context.
 */
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

using TelsaLor.Client.DataLayer.Configuration.Context;
using TelsaLor.Client.DataLayer.Configuration.Model;

namespace TelsaLor.Client.BusinessLayer.BusinessConfiguration
{
    public static class BllConfigurationWindowPosition
    {
        public static WindowPosition GetWindowPosition(string email, int key)
        {
            using (var db = new ConfigurationContext()) 
            {
                return db.WindowPosition.FirstOrDefault(t => t.Email == email && t.WindowCode == key);
            }
        }

        public static async Task SaveWindowPosition(WindowPosition windowPosition)
        {
            using (var db = new ConfigurationContext())
            {
                // The lookup runs in a separate context, so the entity it returns is not tracked
                // by db and does not clash with attaching windowPosition.
                db.Entry(windowPosition).State = GetWindowPosition(windowPosition.Email, windowPosition.WindowCode) == null ? EntityState.Added : EntityState.Modified;
                await db.SaveChangesAsync().ConfigureAwait(false);
            }

        }
    }
}
