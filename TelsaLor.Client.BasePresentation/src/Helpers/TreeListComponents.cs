using System;
using System.Linq;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using TelsaLor.Client.BasePresentation.Extensions;
using TelsaLor.Client.BusinessLayer.ModelCAD;
using TelsaLor.Client.DataLayer.Model;

namespace TelsaLor.Client.BasePresentation.Helpers
{
    /// <summary>
    /// The layer trees: layer nodes (Tag AutoCadLayer) holding configuration nodes (Tag ConfigObject),
    /// each showing its name in the first column.
    /// </summary>
    public static class TreeListComponents
    {
        public static TreeListNode AppendConfigObject(this TreeList treeList, ConfigObject configObject, TreeListNode parent = null)
        {
            var node = treeList.AppendNode(new object[] { configObject.Name }, parent);
            node.Tag = configObject;
            return node;
        }

        /// <summary>
        /// The layer of the focused node, or of the configuration it shows.
        /// </summary>
        public static string GetCurrentLayerName(this TreeList treeList)
        {
            var tag = treeList.FocusedNode?.Tag;
            return (tag as AutoCadLayer)?.Name ?? (tag as ConfigObject)?.LayerName;
        }

        /// <summary>
        /// Shows a saved configuration under its layer; true when it was not there yet.
        /// </summary>
        public static bool RefreshLayer(this TreeList treeList, ConfigObject configObject)
        {
            if (treeList.InvokeRequired)
                return (bool)treeList.Invoke(new Func<bool>(() => treeList.RefreshLayer(configObject)));

            var node = FindConfigObjectNode(treeList, configObject);
            if (node != null)
            {
                node.Tag = configObject;
                node[treeList.Columns[0]] = configObject.Name;
                return false;
            }
            var layerNode = treeList.Nodes.FirstOrDefault(t => (t.Tag as AutoCadLayer)?.Name == configObject.LayerName);
            if (layerNode != null)
                treeList.AppendConfigObject(configObject, layerNode);
            return true;
        }

        public static void RemoveObject(this TreeList treeList, ConfigObject configObject)
        {
            var node = FindConfigObjectNode(treeList, configObject);
            if (node != null)
                (node.ParentNode?.Nodes ?? treeList.Nodes).Remove(node);
        }

        private static TreeListNode FindConfigObjectNode(TreeList treeList, ConfigObject configObject)
        {
            return treeList.Nodes.SelectManyRecursive<ConfigObject>(t => t != null && t.ConfigObjectId == configObject.ConfigObjectId).FirstOrDefault();
        }
    }
}
