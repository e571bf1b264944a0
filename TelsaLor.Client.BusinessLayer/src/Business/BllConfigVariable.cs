namespace TelsaLor.Client.BusinessLayer.Business
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Data.Entity;
	using System.Linq;
	using System.Threading.Tasks;
	using TelsaLor.Client.BusinessLayer.Model;
	using TelsaLor.Client.BusinessLayer.Properties;
	using TelsaLor.Client.DataLayer.Context;
	using TelsaLor.Client.DataLayer.Model;
	using OpenXMLExcel.SLExcelUtility;
	using OpenXMLExcel.SLExcelUtility.Extension;

	/// <summary>The bll gd c layer.</summary>
	public static class BllConfigVariable
	{
		#region Private Fields

		/// <summary>The import export properties.</summary>
		private static readonly IEnumerable<ImportExportProperty> importExportProperties = new ReadOnlyCollection<ImportExportProperty>(new List<ImportExportProperty>
		{
			new ImportExportProperty
			{
				PropertyName = "Name",
				Mandatory = true,
				Unique = true,
				MaxLength = 200,
				Type = typeof(string)
			},
			new ImportExportProperty
			{
				PropertyName = "Value",
				Type = typeof(decimal)
			}
		});

		#endregion Private Fields

		#region Internal Methods

		/// <summary>Data the row excel helper generator.</summary>
		/// <param name="name">The name.</param>
		/// <param name="data">The data.</param>
		/// <param name="tmpRow">The temporary row.</param>
		/// <param name="propertyNames">The property names.</param>
		/// <returns>The gd c conf.</returns>
		internal static ConfigVariable ConfigVariableGenerator(string name, SLExcelData data, List<object> tmpRow, IEnumerable<string> propertyNames)
		{
			var value = tmpRow[data.Headers[propertyNames.ElementAt(1)]];
			return new ConfigVariable
			{
				Name = name,
				// 2 : Value
				Value = value != null ? (decimal)value : 0M
			};
		}

		#endregion Internal Methods

		#region Public Methods and Operators

		/// <summary>Loads the by code.</summary>
		/// <returns>The task.</returns>
		public static async Task<ConfigVariable> LoadByCode(string key)
		{
			using (var context = new BdlContext())
			{
				return await context.ConfigVariables.FirstOrDefaultAsync(t => t.Name == key);
			}
		}

		/// <summary>Gets the variables.</summary>
		/// <returns>The task.</returns>
		public static async Task<List<ConfigVariable>> GetVariables()
		{
			using (var context = new BdlContext())
			{
				return await context.ConfigVariables.Where(t => !t.ManualVariable).ToListAsync();
			}
		}

		/// <summary>Gets the variables.</summary>
		/// <returns>The task.</returns>
		public static async Task<List<ConfigVariable>> GetVariablesWithManual()
		{
			using (var context = new BdlContext())
			{
				return await context.ConfigVariables.ToListAsync();
			}
		}

		/// <summary>Gets the specified Variable.</summary>
		/// <param name="name">The name.</param>
		/// <returns>The GDCConfVar.</returns>
		public static ConfigVariable GetVariable(string name)
		{
			using (var context = new BdlContext())
			{
				return context.ConfigVariables.FirstOrDefault(t => t.Name == name);
			}
		}

		/// <summary>Gets the variable.</summary>
		/// <returns>The GDCConfVar.</returns>
		public static ConfigVariable GetManualVariable()
		{
			using (var context = new BdlContext())
			{
				return context.ConfigVariables.FirstOrDefault(t => t.ManualVariable);
			}

		}

		/// <summary>Cans the remove.</summary>
		/// <param name="name">The name.</param>
		/// <returns>The result object.</returns>
		public static Task<string> CanRemove(string name)
		{
			using (var context = new BdlContext())
			{
				return Task.FromResult(string.Join(
					System.Environment.NewLine,
					context.ConfigObjectArticles.Include("ConfigObject").Where(b => b.ConfigVariableName == name).Select(t => t.ConfigObject.LayerName + " - " + t.ConfigObject.Name).ToList()));
			}
		}

		/// <summary>Removes the specified variable.</summary>
		/// <param name="configVariable">The variable.</param>
		/// <returns>The task.</returns>
		public static async Task Remove(ConfigVariable configVariable)
		{
			using (var context = new BdlContext())
			{
				context.ConfigVariables.Attach(configVariable);
				context.ConfigVariables.Remove(configVariable);
				await context.SaveChangesAsync();
			}
		}

		/// <summary>Gets the new.</summary>
		/// <returns>The GDCConfVar.</returns>
		public static Task<ConfigVariable> GetNew()
		{
			return Task.FromResult(new ConfigVariable { IsNew = true });
		}

		/// <summary>Gets the new from key.</summary>
		/// <param name="key">The key.</param>
		/// <returns>The GDCConfVar.</returns>
		public static ConfigVariable GetNewFromKey(string key)
		{
			return new ConfigVariable { IsNew = true, Name = key };
		}

		/// <summary>Saves the specified variable.</summary>
		/// <param name="configVariable">The variable.</param>
		/// <param name="importContext">The context of an import's transaction, or null for a context of its own.</param>
		/// <returns>The saved object.</returns>
		public static async Task<ConfigVariable> Save(ConfigVariable configVariable, BdlContext importContext = null)
		{
			using (var ownContext = importContext == null ? new BdlContext() : null)
			{
				var context = importContext ?? ownContext;
				if (context.ConfigVariables.Any(t => t.Name == configVariable.Name))
				{
					context.ConfigVariables.Attach(configVariable);
					context.Entry(configVariable).State = EntityState.Modified;
				}
				else
				{
					context.ConfigVariables.Add(configVariable);
				}
				await context.SaveChangesAsync();
				return configVariable;
			}
		}

		/// <summary>Saves as new.</summary>
		/// <param name="configVariable">The variable.</param>
		/// <returns>The saved object.</returns>
		public static async Task<ConfigVariable> SaveAsNew(ConfigVariable configVariable)
		{
			using (var context = new BdlContext())
			{
				context.ConfigVariables.Add(configVariable);
				await context.SaveChangesAsync();
				return configVariable;
			}
		}

		/// <summary>Import Excel.</summary>
		/// <param name="filePath">The file path.</param>
		/// <returns>The result tuple</returns>
		public static async Task<Tuple<List<SLExcelError>, int>> ImportExcel(string filePath)
		{
			return await Task.Run(
				async () =>
				{
					var data = SLExcelReader.ReadExcel(filePath, ConfigVariableGenerator, importExportProperties);
					using (var ctx = new BdlContext())
					using (var ctxTransaction = ctx.Database.BeginTransaction())
					{
						try
						{
							await SetExistingOrNewVariables(ctx, data.DataRows.OfType<ConfigVariable>());
							ctxTransaction.Commit();
						}
						catch(Exception)
						{
							ctxTransaction.Rollback();
							throw;
						}
					}

					return new Tuple<List<SLExcelError>, int>(data.FilterErrors(), data.DataRows.Count);
				});
		}

		/// <summary>Sets the existing or new variables.</summary>
		/// <param name="context">The context of the import's transaction.</param>
		/// <param name="collection">The collection.</param>
		/// <returns>The task.</returns>
		internal static async Task SetExistingOrNewVariables(BdlContext context, IEnumerable<ConfigVariable> collection)
		{
			await BllConfigVariable.GetVariables();

			foreach (var configVariable in collection)
			{
				await BllConfigVariable.Save(configVariable, context);
			}
		}

		/// <summary>Exports the excel.</summary>
		/// <param name="filePath">The file path.</param>
		/// <returns>The task.</returns>
		public static async Task<Tuple<List<SLExcelError>, int>> ExportExcel(string filePath)
		{
			return await Task.Run(
				() =>
				{
					var data = new SLExcelData(importExportProperties, true)
					{
						SheetName = Resources.Variables
					};
					var configVariables = BllConfigVariable.GetVariables();
					data.DataRows.AddRange(configVariables.Result);
					SLExcelWriter.GenerateExcel(data, filePath);

					return new Tuple<List<SLExcelError>, int>(data.FilterErrors(), data.DataRows.Count);
				});

		}

		#endregion Public Methods and Operators
	}
}
