/*
 * List windows add, edit (optionally by double-click) and load data in three steps: begin, fetch
 * asynchronously, end with the rows.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TelsaLor.Client.BasePresentation.Interfaces.List
{
    internal interface IFormList<T>
    {
        void Add();

        void Edit(bool isDoubleClick = false);

        void BeginLoadData();

        Task<List<T>> GetData();

        void EndLoadData(List<T> ob);
    }
}
