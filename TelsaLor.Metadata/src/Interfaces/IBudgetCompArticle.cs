/*
 * A budget article that combines article details and auto-numbering with its family link and
 * total.
 */
namespace TelsaLor.Metadata.Interfaces
{
    public interface IBudgetCompArticle : ICompArt, IAutoNumber
	{
		int BudgetCompArticleId { get; }
		decimal Total { get; }

		int BudgetFamilyId { get; }
		string CompArticleCode { get; }
	}
}
