/*
 * Budget contract with an identifier, a settable name and a read-only total.
 */
using System;

namespace TelsaLor.Metadata.Interfaces
{
    public interface IBudget
    {
        Guid BudgetId { get; set; }
        string Name { get; set; }
        decimal BudgetTotal { get; }
    }
}
