/*
 * Budget family contract: a named, auto-numbered entry with an integer identifier.
 */
namespace TelsaLor.Metadata.Interfaces
{
    public interface IBudgetFamily : IConfig, IAutoNumber
    {
        int BudgetFamilyId { get; set; }
    }
}
