/*
 * Searches tree-list nodes depth-first, each parent before its children, yielding every node whose
 * Tag, cast to T, passes the predicate. A Tag that is not a T reaches the predicate as null. The
 * one-argument overload ignores the node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraTreeList.Nodes;

namespace TelsaLor.Client.BasePresentation.Extensions
{
    public static class TreeListExtensions
    {
        /// <summary>
        /// The nodes at any depth whose Tag, as T, satisfies the predicate.
        /// </summary>
        public static IEnumerable<TreeListNode> SelectManyRecursive<T>(this TreeListNodes nodes, Func<T, TreeListNode, bool> predicate) where T : class
        {
            // Iterates a copy of this level, so removing nodes between yields does not break the
            // loop.
            foreach (var node in nodes.ToList())
            {
                if (predicate(node.Tag as T, node))
                    yield return node;
                foreach (var child in node.Nodes.SelectManyRecursive(predicate))
                    yield return child;
            }
        }

        public static IEnumerable<TreeListNode> SelectManyRecursive<T>(this TreeListNodes nodes, Func<T, bool> predicate) where T : class
        {
            return nodes.SelectManyRecursive<T>((tag, node) => predicate(tag));
        }
    }
}
