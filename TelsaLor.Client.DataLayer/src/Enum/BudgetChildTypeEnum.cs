/*
 * Budget child kinds; NotDefined is first, so it is the zero default.
 */
namespace TelsaLor.Client.DataLayer.Enum
{
    public enum BudgetChildTypeEnum
    {
        NotDefined,
        Family,
        CompArticle
    }
}
