/*
 * Manages config family records in the database through BdlContext. Families can be looked up by
 * display number, or together with their ancestors derived from the dotted number, and they can be
 * saved and deleted. Other methods report which config object articles still reference a family.
 * Each database method opens and disposes its own context, except SaveConfigFamily, which can
 * reuse a caller's context. The Excel import relies on that: it reads rows with
 * ConfigFamilyGenerator and the shared property list, then saves them all inside one transaction.
 * Export writes every family ordered by Number.
 */
using TelsaLor.Client.BusinessLayer.Model;
using TelsaLor.Client.BusinessLayer.Properties;
using TelsaLor.Client.DataLayer.Context;
using TelsaLor.Client.DataLayer.Interfaces;
using TelsaLor.Client.DataLayer.Model;
using OpenXMLExcel.SLExcelUtility;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TelsaLor.Client.BusinessLayer.Business
{
  public static class BllConfigFamily
  {
    public const int CONFIG_FAMILY_MAX_DEPTH = 5;

    public const char CONFIG_NUMBER_SPLITER = '.';

    /// <summary>
    /// Builds every prefix of a dotted number, shortest first: "1.2.3" yields "1", "1.2", "1.2.3".
    /// An empty string yields one empty entry.
    /// </summary>
    private static string[] GetConfigFamilyParentsNumbers(string number)
    {
      List<string> resultParentsNumbers = new List<string>();
      foreach (string part in number.Split(CONFIG_NUMBER_SPLITER))
      {
        // The first part is kept as is, and each later part is appended to the previous prefix, so
        // the entries accumulate.
        resultParentsNumbers.Add(resultParentsNumbers.Count > 0 ? $"{resultParentsNumbers.Last()}{CONFIG_NUMBER_SPLITER}{part}" : part);
      }

      return resultParentsNumbers.ToArray();
    }

    public static async Task<ConfigFamily> GetConfigFamilyByKey(string key)
    {
      using (BdlContext db = new BdlContext())
      {
        // Matches on NumberDisplay, not Number, and returns null when no family has that display
        // number.
        return await db.ConfigFamilies.FirstOrDefaultAsync(b => b.NumberDisplay == key);
      }
    }

    /// <summary>
    /// Returns the family and each existing ancestor. For "1.2.3" it queries "1", "1.2" and
    /// "1.2.3", and levels with no stored row are simply absent. Ordering by NumberDisplay is
    /// string ordering, which puts shorter prefixes of one number first.
    /// </summary>
    public static async Task<List<ConfigFamily>> GetConfigFamilyWithParentsByNumberDisplay(string numberDisplay)
    {
      string[] parents = GetConfigFamilyParentsNumbers(numberDisplay);
      using (BdlContext context = new BdlContext())
      {
        return await context.ConfigFamilies.Where(b => parents.Contains(b.NumberDisplay))
          .OrderBy(b => b.NumberDisplay)
          .ToListAsync();
      }
    }

    /// <summary>
    /// Runs synchronously despite the Task return type. It joins "Layer - Name" for each config
    /// object article with this family number, one per line, and returns an empty string when none
    /// exists.
    /// </summary>
    public static Task<string> CanRemoveConfigFamily(string number)
    {
      using (BdlContext context = new BdlContext())
      {
        return Task.FromResult(string.Join(Environment.NewLine, context.ConfigObjectArticles.Include(o => o.ConfigObject)
          .Where(b => b.ConfigFamilyNumber == number)
          .Select(t => t.ConfigObject.LayerName + " - " + t.ConfigObject.Name)
          .ToList()));
      }
    }

    /// <summary>
    /// Takes one of three paths. With validateNumberDisplay, a row matched by NumberDisplay only
    /// gets Name and Description copied onto it, so the returned object is not the tracked entity;
    /// with no match, the passed object is inserted. Without the flag, a row with the same Number
    /// is fully overwritten via Attach and Modified, otherwise the object is inserted.
    /// </summary>
    public static async Task<ConfigFamily> SaveConfigFamily(ConfigFamily configFamily, bool validateNumberDisplay = false, BdlContext importContext = null)
    {
      // When importContext is given, ownContext is null and nothing is disposed here, so the
      // caller's context and its transaction stay open.
      using (BdlContext ownContext = importContext == null ? new BdlContext() : null)
      {
        BdlContext context = importContext ?? ownContext;
        if (validateNumberDisplay)
        {
          var determinedFamily = await context.ConfigFamilies.FirstOrDefaultAsync(t => t.NumberDisplay == configFamily.NumberDisplay);
          if (determinedFamily != null)
          {
            determinedFamily.Name = configFamily.Name;
            determinedFamily.Description = configFamily.Description;
          }
          else
          {
            context.Entry(configFamily).State = System.Data.Entity.EntityState.Added;
          }
        }
        else if (context.ConfigFamilies.Any(t => t.Number == configFamily.Number))
        {
          context.ConfigFamilies.Attach(configFamily);
          context.Entry(configFamily).State = System.Data.Entity.EntityState.Modified;
        }
        else
        {
          context.ConfigFamilies.Add(configFamily);
        }

        // Every call saves at once; during import the rows are written one by one but stay
        // uncommitted until the caller's transaction commits.
        await context.SaveChangesAsync();
        return configFamily;
      }
    }

    public static Task<ConfigFamily> GetNew()
    {
      return Task.FromResult(new ConfigFamily { IsNew = true });
    }

    public static ConfigFamily GetNewFromKey(string key)
    {
      return new ConfigFamily { Number = key, IsNew = true };
    }

    #region exchange data stuff

    /// <summary>
    /// Column definitions shared by import and export. Their order matters, because
    /// ConfigFamilyGenerator reads Name and Description by positions 1 and 2.
    /// </summary>
    private static readonly IEnumerable<ImportExportProperty> importExportProperties = new ReadOnlyCollection<ImportExportProperty>(
      new List<ImportExportProperty>
      {
        new ImportExportProperty{ PropertyName = "Number", Mandatory = true, Unique = true, MaxLength = 200, Type = typeof(string)},
        new ImportExportProperty{ PropertyName = "Name", Mandatory = true, MaxLength = 200, Type = typeof(string), },
        new ImportExportProperty{ PropertyName = "Description", MaxLength = 4000, Type = typeof(string) }
      });

    /// <summary>
    /// Returns the reader's filtered errors and the number of parsed rows. Any save failure rolls
    /// back all rows and rethrows, so a partial import is never committed.
    /// </summary>
    public static async Task<Tuple<List<SLExcelError>, int>> ImportExcel(string filePath)
    {
      return await Task.Run(async () =>
      {
        var excel = SLExcelReader.ReadExcel(filePath, ConfigFamilyGenerator, importExportProperties);

        using (var context = new BdlContext())
        {
          using (var transaction = context.Database.BeginTransaction())
          {
            try
            {
              await SetExistingOrNewFamilies(context, excel.DataRows.OfType<ConfigFamily>());
              transaction.Commit();
            }
            catch (System.Exception)
            {
              transaction.Rollback();
              throw;
            }
          }
        }

        return new Tuple<List<SLExcelError>, int>(excel.FilterErrors(), excel.DataRows.Count);
      });
    }

    /// <summary>
    /// Saves the rows in sequence on the shared context. If two rows share a NumberDisplay, the
    /// first is inserted and the second then finds it and overwrites Name and Description, so the
    /// later row wins.
    /// </summary>
    internal static async Task SetExistingOrNewFamilies(BdlContext context, IEnumerable<ConfigFamily> collection)
    {
      foreach (var item in collection)
      {
        await SaveConfigFamily(item, true, context);
      }
    }

    /// <summary>
    /// The key cell's commas become dots, so "1,2" is stored as NumberDisplay "1.2"; Number is not
    /// set here. A column that CanReadCell rejects gives an empty string, and a non-string cell
    /// gives null through the as cast.
    /// </summary>
    internal static ConfigFamily ConfigFamilyGenerator(string number, SLExcelData data, List<object> tmpRow, IEnumerable<string> propertyNames) => new ConfigFamily()
    {
      NumberDisplay = number.Replace(",", "."),
      Name = FormatHelper.CanReadCell(tmpRow, propertyNames, data, 1) ? tmpRow[data.Headers[propertyNames.ElementAt(1)]] as string : string.Empty,
      Description = FormatHelper.CanReadCell(tmpRow, propertyNames, data, 2) ? tmpRow[data.Headers[propertyNames.ElementAt(2)]] as string : string.Empty,
    };

    public static async Task<Tuple<List<SLExcelError>, int>> ExportExcel(string filePath)
    {
      return await Task.Run(() =>
      {
        SLExcelData data = new SLExcelData(importExportProperties, true) { SheetName = Resources.Structure };

        // Waits synchronously for the result on the worker thread started by Task.Run.
        var startTask = GetConfigFamilies();
        data.DataRows.AddRange(startTask.Result.OrderBy(t => t.Number));

        SLExcelWriter.GenerateExcel(data, filePath);
        return new Tuple<List<SLExcelError>, int>(data.FilterErrors(), data.DataRows.Count);
      });
    }

    #endregion exchange data stuff

    /// <summary>
    /// Attaches the caller's object and deletes it by key without checking references;
    /// ValidateConfigFamily reports those.
    /// </summary>
    public static async Task RemoveConfigFamily(ConfigFamily configFamily)
    {
      using (BdlContext context = new BdlContext())
      {
        context.ConfigFamilies.Attach(configFamily);
        context.ConfigFamilies.Remove(configFamily);

        await context.SaveChangesAsync();
      }
    }

    /// <summary>
    /// Returns an empty string when no article references the family's Number. Otherwise it fills
    /// the resource message with "Block (Layer)" entries, separated by a comma and a line break.
    /// </summary>
    public static async Task<string> ValidateConfigFamily(ConfigFamily configFamily)
    {
      using (BdlContext context = new BdlContext())
      {
        var ubicionsCollisions = await context.ConfigObjectArticles
          .Where(t => t.ConfigFamilyNumber == configFamily.Number).Select(c => c.ConfigObject.BlockName + " (" + c.ConfigObject.LayerName + ")")
          .ToListAsync();

        if (ubicionsCollisions.Count > 0)
        {
          return string.Format(Resources.NotPossibleToRemoveObjects, Environment.NewLine + string.Join("," + Environment.NewLine, ubicionsCollisions));
        }

        return string.Empty;
      }
    }

    /// <summary>
    /// The context is disposed before returning, so the list is no longer tracked by it.
    /// </summary>
    public static async Task<List<ConfigFamily>> GetConfigFamilies()
    {
      using (BdlContext context = new BdlContext())
      {
        return await context.ConfigFamilies.ToListAsync();
      }
    }
  }
}
