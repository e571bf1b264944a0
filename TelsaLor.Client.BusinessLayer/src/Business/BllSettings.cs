/*
 * Keeps a single application settings row: Load returns the first row or null, and SaveSettings
 * swaps any existing row for the given one in one SaveChanges. GetVersion reports the version of
 * the entry assembly.
 */
using TelsaLor.Client.DataLayer.Context;
using TelsaLor.Client.DataLayer.Model;
using System;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace TelsaLor.Client.BusinessLayer.Business
{
  public static class BllSettings
  {
    public static async Task<ApplicationSetting> Load()
    {
      using (BdlContext context = new BdlContext())
      {
        return await context.ApplicationSettings.FirstOrDefaultAsync();
      }
    }

    public static void SaveSettings(ApplicationSetting ob)
    {
      using (BdlContext context = new BdlContext())
      {
        // Only the first row is removed, so any further rows stay alongside the new one.
        var existingSetting = context.ApplicationSettings.FirstOrDefault();
        if (existingSetting != null)
        {
          context.ApplicationSettings.Remove(existingSetting);
        }

        context.ApplicationSettings.Add(ob);
        context.SaveChanges();
      }
    }

    public static Version GetVersion()
    {
      // Reads the version of the process's entry assembly, not of this library.
      return Assembly.GetEntryAssembly().GetName().Version;
    }
  }
}
