/*
 * Keeps a DevExpress TreeList and a Budget model in two-way sync. Each node's Tag holds its model
 * object. Cell edits are written back to that object by reflection, and PropertyChanged events
 * from tracked objects copy new values into the node's cells. Two dictionaries map objects and
 * their Number strings to nodes and are updated on every add and remove. ResetBudget sets the
 * budget and rebuilds the tree; the other operations use that budget. UpdateBudget merges
 * generated article lines into the tree and creates missing family nodes through the business
 * layer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TelsaLor.Client.BasePresentation.Extensions;
using TelsaLor.Client.BasePresentation.Helpers;
using TelsaLor.Client.BusinessLayer;
using TelsaLor.Client.BusinessLayer.Business;
using TelsaLor.Client.DataLayer.Interfaces;
using TelsaLor.Client.DataLayer.Model;
using TelsaLor.Client.DTO;
using TelsaLor.Metadata.Helpers;
using TelsaLor.Metadata.Interfaces;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace TelsaLor.Client.BasePresentation.Models
{
    public class TreeListBudgetSync
    {
        #region Private Props

        private readonly TreeList _treeList;
        private Budget _baseBudget;
        public Budget Budget => _baseBudget;
        /// <summary>
        /// Lets PropertyChanged find the node to update. Dictionary.Add makes syncing the same
        /// object twice throw.
        /// </summary>
        private readonly Dictionary<object, TreeListNode> _nodesByObject = new Dictionary<object, TreeListNode>();
        /// <summary>
        /// Maps IAutoNumber Number values to nodes. Used to find existing family nodes and to keep
        /// Numbers unique when adding.
        /// </summary>
        private readonly Dictionary<string, TreeListNode> _nodesByNumber = new Dictionary<string, TreeListNode>();

        #endregion
        #region Constructor
        public TreeListBudgetSync(TreeList treeList)
        {
            _treeList = treeList;
            // Every cell edit in the grid is pushed into the node's Tag object.
            _treeList.CellValueChanged += treeList_CellValueChanged;
        }
        #endregion

        #region Sync Functions
        private void ApplyNewValue(TreeListNode treeListNode, DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn, object newValue)
        {
            if (treeListNode.Tag != null)
            {
                // The column's FieldName must match a property name on the Tag; columns with no
                // matching property are ignored.
                var syncProperty = treeListNode.Tag.GetType().GetProperty(treeListColumn.FieldName);
                if (syncProperty != null)
                {
                    if (newValue == null)
                    {
                        syncProperty.SetValue(treeListNode.Tag, null);
                        return;
                    }

                    // Values are converted through their string form, so "12" becomes 12 for an
                    // int property; text that does not parse throws FormatException. Other
                    // property types get the value as is.
                    if (syncProperty.PropertyType == typeof(double))
                        syncProperty.SetValue(treeListNode.Tag, double.Parse(newValue.ToString()));
                    else if (syncProperty.PropertyType == typeof(int))
                        syncProperty.SetValue(treeListNode.Tag, int.Parse(newValue.ToString()));
                    else if (syncProperty.PropertyType == typeof (string))
                        syncProperty.SetValue(treeListNode.Tag, newValue.ToString());
                    else syncProperty.SetValue(treeListNode.Tag, newValue);
                }
            }
        }

        private void SyncObject(TreeListNode syncNode, object ob, bool addedToBudget, int? currentIndex = null)
        {
            // Objects not yet in the budget are attached here. Under a BudgetFamily parent, they
            // become its child unless already present. At root level, only a BudgetFamily is
            // added.
            if (!addedToBudget)
            {
                if (syncNode.ParentNode != null)
                {
                    var parent = syncNode.ParentNode.Tag as BudgetFamily;
                    if (parent != null && !parent.Childs.Contains(ob))
                    {
                        _baseBudget.AddChild(ob, parent);
                    }
                }
                else if (ob is BudgetFamily)
                {
                    _baseBudget.AddChild(ob);
                }
            }

            #region Index
            if (currentIndex != null)
            {
                var autoNumber = ob as IAutoNumber;
                if (autoNumber != null)
                {
                    autoNumber.Index = (int) currentIndex;
                }
            }
            #endregion

            // This subscription is what lets model changes reach the node's cells. Remove and
            // ResetBudget unsubscribe the same handler.
            var obAsNotify = ob as INotifyPropertyChanged;
            if (obAsNotify != null) obAsNotify.PropertyChanged += obAsNotify_PropertyChanged;

            ApplySyncObject(syncNode, ob);

            _nodesByObject.Add(ob, syncNode);
        }

        #endregion
        #region Bind nodes
        private void BindTree()
        {
            _treeList.Nodes.Clear();

            // Unbound load batches the node appends, and ExpandAll afterwards shows every level.
            _treeList.BeginUnboundLoad();
            AddLoadedNodes(_baseBudget.BudgetFamiliesOrdered);
            _treeList.EndUnboundLoad();

            _treeList.ExpandAll();
        }

        /// <summary>
        /// These objects come from the loaded budget, so addedToBudget is true and their stored
        /// Index is kept. Children that are themselves IParentList are recursed into; other
        /// children are added as leaves.
        /// </summary>
        private void AddLoadedNodes(IEnumerable<IParentList> baseList, TreeListNode parent = null)
        {
            foreach (var item in baseList)
            {
                var node = Add(item, true, parent, (item as IAutoNumber)?.Index);
                if (item.Childs.Count() > 0)
                {
                    if (item.Childs is IEnumerable<IParentList>)
                    {
                        AddLoadedNodes(item.Childs as IEnumerable<IParentList>, node);
                    }
                    else
                    {
                        foreach (var itemChild in item.Childs)
                        {
                            Add(itemChild, true, node, (itemChild as IAutoNumber)?.Index);
                        }
                    }
                }
            }
        }

        #endregion

        #region Update

        private Tuple<List<TreeListNode>, List<BudgetCompArticle>> CleanNotManualNodes(TreeListNodes treeListNodes)
        {
            // Item1 collects nodes to delete. Item2 collects articles to keep; their automatic
            // quantity is reset later.
            var result = new Tuple<List<TreeListNode>, List<BudgetCompArticle>>(new List<TreeListNode>(),
                new List<BudgetCompArticle>());


            foreach (var treeListNode in treeListNodes.OfType<TreeListNode>())
            {
                var item = treeListNode.Tag as BudgetCompArticle;
                if (item != null)
                {
                    // Only generated lines without a manual quantity are dropped. A line with a
                    // manual quantity, or one that was not generated, survives regeneration.
                    if (item.IsGenerated && item.QuantityManual == 0)
                    {//Mark for Delete
                        result.Item1.Add(treeListNode);
                    }
                    else
                    {   //Mantain and Reset Quantity
                        result.Item2.Add(item);
                    }
                }

                // Children are scanned whether or not their parent is marked, so the lists cover
                // the whole subtree.
                if (treeListNode.HasChildren)
                {
                    var childs = CleanNotManualNodes(treeListNode.Nodes);
                    result.Item1.AddRange(childs.Item1);
                    result.Item2.AddRange(childs.Item2);
                }
            }
            return result;
        }

        private void AddOrUpdate(DTOGenerateBudget gen)
        {
            // Matches articles with the same CompArticleCode whose parent is the node registered
            // under ConfigFamilyNumber. If that number has no node, root-level articles are
            // matched instead.
            var existingNodes =
                _treeList.Nodes.SelectManyRecursive<BudgetCompArticle>(
                    (comArticle, node) =>
                        comArticle != null && comArticle.CompArticleCode == gen.CompArticleCode &&
                        node.ParentNode == (_nodesByNumber.ContainsKey(gen.ConfigFamilyNumber) ? _nodesByNumber[gen.ConfigFamilyNumber] : null)).ToList();

            foreach (var item in existingNodes)
            {
                // A null quantity or price counts as 0.
                UpdateNodeWithNewValues(item, gen.QuantityAutomatic ?? 0, gen.Price ?? 0);
            }

            // With no match, the family chain is found or created. The new article is added with
            // addedToBudget false, so it is also attached to the budget.
            if(existingNodes.Count == 0)
            {
                var parentNode = CreateParent(gen.ConfigFamilyNumber, gen.ConfigFamilyNumberDisplay);
                Add(gen.ToBudgetCompArticle(parentNode.Tag as BudgetFamily), false, parentNode);
            }
        }

        private void UpdateNodeWithNewValues(TreeListNode item, decimal automaticQuantity, decimal newPrice)
        {
            var compArticle = GetNodeObject<BudgetCompArticle>(item);
            // Quantities are added, not replaced, so several lines for one article and family sum
            // up. After UpdateBudget resets to 0, lines of 2 and 3 give 5. The price is
            // overwritten by the latest line.
            compArticle.QuantityAutomatic = compArticle.QuantityAutomatic + automaticQuantity;
            compArticle.Price = newPrice;
        }

        private int GetAvailableIndex(TreeListNodes nodes, TreeListNode newNode)
        {
            // Indexes of the sibling IAutoNumber objects, excluding the new node, in ascending
            // order. The query is re-run on each Count and ElementAt.
            var currentNodes =
                nodes.Where(node => node != newNode).Select(t => t.Tag).OfType<IAutoNumber>()
                    .OrderBy(t => t.Index);

            int i = 0;
            // Returns the first gap in 1, 2, 3…: indexes 1, 2, 4 give 3; 1, 2, 3 give 4; no
            // siblings give 1.
            for (i = 0; i < currentNodes.Count(); i++)
            {
                if (currentNodes.ElementAt(i).Index != i + 1) return i + 1;
            }

            if (i != 0) return currentNodes.ElementAt(i - 1).Index + 1;
            return 1;
        }
        #endregion

        #region Exposed CRUD Functions
        internal T GetNodeObject<T>(TreeListNode treeListNode) where T : class
        {
            // Returns null when the Tag is not a T.
            return treeListNode.Tag as T;
        }

        internal void ResetBudget(Budget baseBudget)
        {
            // Re-runs itself on the UI thread and waits for it to finish.
            if (_treeList.InvokeRequired)
            {
                _treeList.Invoke(new Action(() =>
                {
                    ResetBudget(baseBudget);
                }));
                return;
            }

            _treeList.BeginUpdate();

            //Clean Memory
            foreach (var k in _nodesByObject.Keys)
            {
                // Old objects are unhooked so they stop writing into nodes after the tree is
                // cleared.
                var notify = k as INotifyPropertyChanged;
                if (notify != null)
                {
                    notify.PropertyChanged -= obAsNotify_PropertyChanged;
                }
            }

            _treeList.ClearNodes();
            _nodesByNumber.Clear();
            _nodesByObject.Clear();
            _baseBudget = baseBudget;

            //Binding
            if (_treeList.InvokeRequired)
            {
                _treeList.BeginInvoke(new MethodInvoker(() =>
                {
                    _treeList.Nodes.Clear();
                    BindTree();
                }));
            }
            else
            {
                _treeList.Nodes.Clear();
                BindTree();
            }

            _treeList.EndUpdate();
        }

        internal void UpdateBudget(IEnumerable<DTOGenerateBudget> generation)
        {
            if (_treeList.InvokeRequired)
            {
                _treeList.Invoke(new Action(() =>
                {
                    UpdateBudget(generation);
                }));
                return;
            }

            _treeList.BeginUpdate();

            try
            {

                // The number index is rebuilt below from the nodes that remain after cleaning.
                _nodesByNumber.Clear();

                // Sorted by CompArticleName so new article nodes are appended in name order.
                generation = generation.OrderBy(t => t.CompArticleName).ToArray();

                //Clean Not manual Quantity nodes or Set automatic to 0 quantity
                var cleaned = CleanNotManualNodes(_treeList.Nodes);

                // Removes from last to first. removeParents is true, so families left empty are
                // removed too.
                for (int i = cleaned.Item1.Count() - 1; i >= 0; i--)
                {
                    Remove(cleaned.Item1[i], true);
                }

                foreach (var budgetCompArticle in cleaned.Item2)
                {
                    // Kept lines restart at 0 so the addition in AddOrUpdate yields only this
                    // generation's quantity.
                    budgetCompArticle.QuantityAutomatic = 0;
                }

                foreach (var node in _treeList.Nodes.SelectManyRecursive<IChild>(t => t != null))
                {
                    // Every node whose Tag is an IChild is indexed by Number. A duplicate Number
                    // makes Add throw, which the catch below logs.
                    var child = node.Tag as IChild;
                    _nodesByNumber.Add(child.Number, node);
                }


                //Appending or Updating Values
                foreach (var item in generation)
                {
                    AddOrUpdate(item);
                }
                

                _treeList.ExpandAll();

            }
            catch (Exception ex)
            {
                // Failures are logged, and the tree may be left partly updated. EndUpdate still
                // runs because it follows the catch.
                BllException.LogException(ex, false);
            }

            _treeList.EndUpdate();
        }

        /// <summary>
        /// Synchronizes objects to TreeListNode items
        /// </summary>
        /// <param name="syncNode">TreeListNode to asociate sync objects</param>
        /// <param name="ob">Source object to Sync.</param>
        /// <param name="replaceSelectedProperties">(Optiononal parameter default = false) true: Update and Replace IObject Properties false: Update only TreeListNode</param>
        internal void ApplySyncObject(TreeListNode syncNode, object ob, bool replaceSelectedProperties = false)
        {
            // Before the Tag is replaced, its current Total is passed negated to IncrementTotal.
            if (syncNode.Tag != null)
            {
                var iChild = syncNode.Tag as IChild;
                if (iChild != null) // Fix Deleted fields
                {
                    iChild.IncrementTotal(-iChild.Total);
                }
            }

            // In replace mode, the existing Tag object is kept and updated; otherwise ob becomes
            // the Tag.
            if (!replaceSelectedProperties)
            {
                syncNode.Tag = ob;
            }

            // Without replace mode, every public property of ob is written to the cell of the same
            // name.
            foreach (var p in ob.GetType().GetProperties())
            {
                if (replaceSelectedProperties)
                {
                    // Only these named properties are copied, into both the cell and the same
                    // property on the existing Tag. The Tag's type must declare each of them that
                    // ob has.
                    switch (p.Name)
                    {
                        case "Name":
                        case "Description":
                        case "Number":
                        case "NumberDisplay":
                        case "Total":
                        case "Price":
                        case "UnityType":
                        case "Quantity":
                        case "QuantityManual":
                        case "QuantityAutomatic":
                            syncNode[p.Name] = p.GetValue(ob);
                            syncNode.Tag.GetType().GetProperty(p.Name).SetValue(syncNode.Tag, p.GetValue(ob));
                            break;
                    }
                }
                else syncNode[p.Name] = p.GetValue(ob);
            }
        }

        internal void ChangeDescription(TreeListNode treeListNode, string description)
        {
            var family = treeListNode.Tag as BudgetFamily;
            // Nodes whose Tag is not a BudgetFamily are left unchanged.
            if (family != null)
            {
                family.Description = description; // Updates field
                treeListNode["Description"] = description; // Updates Node
            }
        }

        internal TreeListNode Add(object ob, bool addedToBudget, TreeListNode parentNode = null, int? index = null)
        {
            // ob becomes the node's data. A given index also positions the node among its
            // siblings.
            var createdNode = parentNode != null ? _treeList.AppendNode(ob, parentNode.Id) : _treeList.AppendNode(ob, null);
            if (index != null) _treeList.SetNodeIndex(createdNode, (int) index);

            if (ob != null)
            {
                int? newIndex = index;
                var family = ob as BudgetFamily;
                // An explicit index wins. A family with a non-zero Index takes it from its
                // NumberDisplay. Otherwise the node gets the first free index among the root nodes
                // or among the parent's children.
                if (index == null)
                {
                    if (family != null && family.Index != 0)
                    {
                        newIndex = StringHelper.GetIndexFromNumber(family.NumberDisplay);
                    }
                    else if (parentNode == null)
                    {
                        newIndex = GetAvailableIndex(_treeList.Nodes, createdNode);
                    }
                    else
                    {
                        newIndex = GetAvailableIndex(parentNode.Nodes, createdNode);
                    }
                }
                else
                {
                    newIndex = index;
                }

                SyncObject(createdNode, ob, addedToBudget, newIndex);

                var autoNumber = ob as IAutoNumber;
                // Any non-null ob must implement IAutoNumber. While its Number is already
                // registered, Index is raised by one; the node is then registered under the final
                // Number.
                while (_nodesByNumber.ContainsKey(autoNumber.Number))
                {
                    autoNumber.Index++;
                }
                _nodesByNumber.Add(autoNumber.Number, createdNode);
            }


            return createdNode;
        }

        internal TreeListNode CreateParent(string obParentNumber, string obParentNumberDisplay)
        {
            // An existing node for this number is reused.
            if (_nodesByNumber.ContainsKey(obParentNumber))
            {
                return _nodesByNumber[obParentNumber];
            }

            TreeListNode createdNode = null;
            // Blocks on the business-layer task for the family and its parents, then creates each
            // level under the previous one. Only the first level gets an explicit index from its
            // NumberDisplay. Returns the last node created, or null for an empty list.
            var configFamilies = BllConfigFamily.GetConfigFamilyWithParentsByNumberDisplay(obParentNumberDisplay).Result;
            for (int i = 0; i < configFamilies.Count; i++)
            {
                createdNode = CreateParent(configFamilies[i], i == 0, createdNode);
            }
            return createdNode;
        }

        internal TreeListNode CreateParent(ConfigFamily ob, bool firstLevel = false, TreeListNode parent = null)
        {
            if (_nodesByNumber.ContainsKey(ob.Number))
            {
                return _nodesByNumber[ob.Number];
            }

            // New families are added with addedToBudget false so they are attached to the budget
            // as well.
            var convertedOb = ob.ToBudgetFamily();
            return Add(convertedOb, false, parent, firstLevel ? StringHelper.GetIndexFromNumber(ob.NumberDisplay) : (int?) null);
        }

        internal void Remove(TreeListNode node, bool removeParents = false)
        {
            if (_treeList.InvokeRequired)
            {
                _treeList.Invoke(new Action(() =>
                {
                    Remove(node, removeParents);

                }));
                return;
            }
            // Undoes Add and SyncObject: detaches the object from the budget, unhooks the handler
            // and drops both index entries before removing the node.
            var child = node.Tag as IChild;
            if (child != null) _baseBudget.RemoveChild(child);

            var notify = node.Tag as INotifyPropertyChanged;
            if (notify != null) notify.PropertyChanged -= obAsNotify_PropertyChanged;
            if (node.Tag != null) _nodesByObject.Remove(node.Tag);

            var autoNumber = node.Tag as IAutoNumber;
            if (autoNumber != null) _nodesByNumber.Remove(autoNumber.Number);

            var parent = node.ParentNode;
            _treeList.Nodes.Remove(node);
            // With removeParents, a parent left without children is removed too, repeating up the
            // tree.
            if (removeParents && parent != null && !parent.HasChildren)
            {
                Remove(parent, true);
            }
        }
        #endregion

        #region Events

        private void obAsNotify_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Threads.RunProtected(() =>
            {
                // Only nodes still attached to a TreeList are updated. A property name the
                // sender's type does not declare writes null into the cell.
                if (sender != null && _nodesByObject[sender] != null && _nodesByObject[sender].TreeList != null)
                {
                    _nodesByObject[sender][e.PropertyName] = sender.GetType().GetProperty(e.PropertyName)?.GetValue(sender);
                }
            }, null, null);
        }

        private void treeList_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            // Sends the edited cell value back to the model object through ApplyNewValue.
            ApplyNewValue(e.Node, e.Column, e.Value);
        }

        #endregion
    }
}
