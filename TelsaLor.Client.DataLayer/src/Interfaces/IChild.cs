/*
 * Tree node carrying numbers, a display number and a decimal total. The total can be adjusted by a
 * difference or fully recalculated, and the node links to its parent and exports report fields.
 */
namespace TelsaLor.Client.DataLayer.Interfaces
{
    public interface IChild : IExportReport
    {
        string Name { get; }
        string Description { get; }
        string Number { get; }
        string NumberDisplay { get; }
        bool IsGenerated { get; }
        decimal Total { get; }
        IParentList Parent { get; }

        void IncrementTotal(decimal diference);

        decimal RecalcTotals(bool silent = false);
    }
}
