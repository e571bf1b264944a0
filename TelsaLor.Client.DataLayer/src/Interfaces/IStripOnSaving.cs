/*
 * Internal hook that lets objects adjust themselves before a save, told whether they are new, and
 * undo it afterwards.
 */
namespace TelsaLor.Client.DataLayer.Interfaces
{
    internal interface IStripOnSaving
    {
        void PrepareForSave(bool isNew);

        void RestoreAfterSave();
    }
}
