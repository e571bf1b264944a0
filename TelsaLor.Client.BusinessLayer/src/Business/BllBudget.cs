/*
 * Saves and reads Budget entities, and each public method opens its own BdlContext and disposes it
 * before returning. Saving first strips the children that GetChildsToRemove reports. It then marks
 * the budget, its families and its articles as new, adds the root, recalculates totals and saves.
 * Reading finds the budget, then loads its families and articles for the same id so the context
 * links them to it. GetLastAsync falls back to an unsaved new budget when the table is empty.
 */
using TelsaLor.Client.DataLayer.Context;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Metadata.Helpers;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Threading.Tasks;

namespace TelsaLor.Client.BusinessLayer.Business
{
	public static class BllBudget
	{
		public const int MAX_DEPTH_BUDGET = 5;
		#region Methods
		// Reads the budget's families and articles, which the context links into its tree. (The
		// nested Include of the tree is SQL that the MySQL provider of the SQL CE stand-in gets wrong.)
		private static async Task<Budget> LoadChilds(BdlContext context, Budget budget)
		{
			// A null budget passes straight through, so a lookup that found nothing returns null.
			if (budget != null)
			{
				var id = budget.BudgetId;
				await context.BudgetFamilies.Where(t => t.BudgetId == id).LoadAsync();
				await context.BudgetCompArticles.Where(t => t.BudgetId == id).LoadAsync();
			}
			return budget;
		}
		/// <summary>
		/// With forceNew, each article and direct family is reset through SetAsNew. Otherwise the
		/// state follows the id, so id 0 becomes Added and id 7 becomes Modified.
		/// </summary>
		private static void MarkChilds(Budget bud, BdlContext context, bool forceNew = true)
		{
			foreach (var item in bud.BudgetFamilies)
			{
				MarkChilds(item, context, forceNew);
			}
			foreach (var item in bud.BudgetCompArticles)
			{
				var entry = context.Entry(item);
				if (!forceNew)
				{
					entry.State = item.BudgetCompArticleId == 0 ? EntityState.Added : EntityState.Modified;
				}
				else
				{
					item.SetAsNew();
				}
			}
		}
		/// <summary>
		/// Only the family itself is marked; its nested families and articles are not visited here.
		/// </summary>
		private static void MarkChilds(BudgetFamily fam, BdlContext context, bool forceNew)
		{ 
			var entry = context.Entry(fam);
			if (!forceNew)
			{
				entry.State = fam.BudgetFamilyId == 0 ? EntityState.Added : EntityState.Modified;
				return;
			}
			fam.SetAsNew();
		}
		/// <summary>
		/// Works depth first. It drops from the budget's flat lists the family's saved articles not
		/// already in removedListId, then its sub-families, then the family itself if saved. Items
		/// still at id 0 stay in the lists.
		/// </summary>
		private static void DestroyChild(Budget budget, BudgetFamily child, List<int> removedListId)
		{
			foreach (var item in child.ChildsBudgetCompArticle.Where(t => t.BudgetCompArticleId != 0).Where(t=>!removedListId.Contains(t.BudgetCompArticleId)).ToList())
			{
				budget.BudgetCompArticles.Remove(item);
			}
			foreach (var item in child.ChildsBudgetFamily.ToList())
			{
				DestroyChild(budget, item,removedListId);
			}
			if (child.BudgetFamilyId != 0)
			{ 
				budget.BudgetFamilies.Remove(child);
			}
		}
		#endregion Methods
		public static async Task<Budget> SaveBudgetAsync(

            Budget budget
            )
        {

			using (var context = new BdlContext())
			{
				//seta tudo como new
				budget.SetAsNew();

				// Articles are handled first, and their ids collected in lstDel stop DestroyChild
				// from removing them a second time.
				var itemsToInspect = budget.GetChildsToRemove();
				List<int> lstDel = new List<int>();
				foreach (var item in itemsToInspect.Item2.Where(t => t.BudgetCompArticleId != 0))
				{
					lstDel.Add(item.BudgetCompArticleId);
					budget.BudgetCompArticles.Remove(item);
				}
				foreach (var item in itemsToInspect.Item1)
				{
					DestroyChild(budget, item, lstDel);
				}
				//Seta como nova raiz para serem salvos
				MarkChilds(budget, context, true);
				context.Budgets.Add(budget);
				//Atualiza todos os valores
				budget.RecalcTotals(true);
				await context.SaveChangesAsync(true);
				
				return budget;

			}
		}

		/// <summary>
		/// Returns an already completed task holding an unsaved budget dated today; nothing is
		/// stored.
		/// </summary>
		public static Task<Budget> CreateNewBudgetAsync()
        {
			return Task.FromResult(new Budget()
			{
				BudgetDate = DateTime.Today.Date,
				IsNew = true
			});
        }

		public static async Task<Budget> GetBudgetByGuidAsync(Guid budgetguid)
        {
            using (var context = new BdlContext())
            {
				return await LoadChilds(context, await context.Budgets.FirstOrDefaultAsync(bud => bud.BudgetId == budgetguid));
            }
        }
		public static async Task<Budget> GetLastAsync()
        {
            using (var context = new BdlContext())
            {
				// Picks the budget with the latest CreateDate; when there is none, a new unsaved
				// one is returned instead.
				var lastBudget = await LoadChilds(context, await context.Budgets.OrderByDescending(t => t.CreateDate).FirstOrDefaultAsync());
				if (lastBudget == null) lastBudget = await CreateNewBudgetAsync();
				return lastBudget;
			}
        }
		public static async Task<List<Budget>> GetBudgetsAsync()
        {
            using (var context = new BdlContext())
            {
                // Returns the budget rows alone, without loading their families or articles.
                return await context.Budgets
                    .ToListAsync();
            }
        }

    }
}
