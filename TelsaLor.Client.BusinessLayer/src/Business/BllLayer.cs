/*
 * Looks up config objects by their CAD drawing properties. The two GetLayersConfigsAsync overloads
 * find the first config object whose layer, type, line type, color, block name and contents all
 * match, and return its attribute names as a tuple or null. The overload taking configId skips
 * that object, so it reports a different object with the same properties and adds its Name.
 * GetAllLayersAsync lists distinct layer names, optionally read from another source.
 */
using TelsaLor.Client.BusinessLayer.ModelCAD;
using TelsaLor.Client.DataLayer.Context;
using TelsaLor.Client.DataLayer.Enum;
using TelsaLor.Client.DataLayer.Model;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace TelsaLor.Client.BusinessLayer.Business
{
  public static class BllLayer
  {
    public static async Task<Tuple<string, string, string>> GetLayersConfigsAsync(string layerName, CadObjectTypeEnum? type, string lineType, string color, string blockName, string contents)
    {
      using (BdlContext db = new BdlContext())
      {
        var objectData = await db.ConfigObjects.Where(t => t.LayerName == layerName && t.Type == type && t.LineType == lineType && t.Color == color && t.BlockName == blockName && t.Contents == contents).FirstOrDefaultAsync();
        if (objectData != null)
        {
          return new Tuple<string, string, string>(objectData.Advanced1Name, objectData.Attribute1Name, objectData.Attribute2Name);
        }

        return null;
      }
    }

    public static async Task<Tuple<string, string, string, string>> GetLayersConfigsAsync(int configId, string layerName, CadObjectTypeEnum? type, string lineType, string color, string blockName, string contents)
    {
      using (BdlContext db = new BdlContext())
      {
        // The ConfigObjectId inequality excludes the given object, so a match here is always
        // another config object with identical drawing properties.
        var objectData = await db.ConfigObjects.Where(t => t.LayerName == layerName && t.Type == type && t.LineType == lineType && t.Color == color && t.BlockName == blockName && t.Contents == contents && t.ConfigObjectId != configId).FirstOrDefaultAsync();
        if (objectData != null)
        {
          return new Tuple<string, string, string, string>(objectData.Advanced1Name, objectData.Attribute1Name, objectData.Attribute2Name, objectData.Name);
        }

        return null;
      }
    }

    public static async Task<IEnumerable<AutoCadLayer>> GetAllLayersAsync(string otherSource = null)
    {
      // A non-empty otherSource selects a temporary context created from it, while null or empty
      // uses the default context; either one is disposed when the method ends.
      using (BdlContext db = string.IsNullOrEmpty(otherSource) == false ?
        await BdlContext.CreateTempContext(otherSource) : new BdlContext())
      {
        // Distinct runs on the layer names before projection, so each name appears once no matter
        // how many config objects use it.
        return await db.ConfigObjects.Select(t => t.LayerName).Distinct().Select(t => new AutoCadLayer
        {
          Name = t
        }).ToListAsync();
      }
    }
  }
}
