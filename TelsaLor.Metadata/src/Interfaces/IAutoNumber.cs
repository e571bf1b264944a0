/*
 * Items with a stored number, display text and index, refreshed through UpdateNumber.
 */
namespace TelsaLor.Metadata.Interfaces
{
    public interface IAutoNumber
    {
        string Number { get; set; }
        string NumberDisplay { get; set; }
        int Index { get; set; }

        void UpdateNumber();
    }
}
