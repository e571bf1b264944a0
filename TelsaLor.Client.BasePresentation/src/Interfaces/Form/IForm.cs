/*
 * Edit-form cycle for a T: load object into view, validate, write back, save asynchronously, or
 * create new.
 */
using System.Threading.Tasks;

namespace TelsaLor.Client.BasePresentation.Interfaces.Form
{
    internal interface IForm<T>
    {
        void ApplyLengthRestrictions();

        bool ValidateView();

        void WriteViewToObject(T ob);

        void LoadObjectToView(T ob);

        Task<T> SaveData(T ob);

        Task<T> New();
    }
}
