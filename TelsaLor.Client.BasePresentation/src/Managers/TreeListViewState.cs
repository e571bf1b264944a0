using DevExpress.XtraTreeList;

namespace TelsaLor.Client.BasePresentation.Managers
{
    /// <summary>
    /// The view state (expanded and focused nodes) of a tree list.
    /// </summary>
    public class TreeListViewState
    {
        private readonly TreeList _treeList;

        public TreeListViewState(TreeList treeList)
        {
            _treeList = treeList;
        }
    }
}
