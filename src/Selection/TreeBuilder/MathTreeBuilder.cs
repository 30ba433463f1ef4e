/*
 * Builds a FormulaTreeNode tree from any content type by asking the visitor for each item's
 * children and recursing depth first. Subclasses hook into the build. PreBuildTreeNode and
 * PostBuildTreeNode run around adding each child to its parent's list, and PostBuildTreeFinish
 * runs once the whole tree hangs from the root.
 */
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Render;
using Sytazo.Windows.MathEditor.Selection.TreeBuilder.Adapter;
using System;
using System.Collections.Generic;

namespace Sytazo.Windows.MathEditor.Selection.TreeBuilder
{
    /// <summary>
    /// 公式树构建器
    /// T：节点内容类型
    /// </summary>
    internal class MathTreeBuilder<T>
    {
        #region Properties

        private readonly TreeNodeVisitor<T> nodeVisitor;
        /// <summary>
        /// 节点访问者
        /// </summary>
        public TreeNodeVisitor<T> NodeVisitor => nodeVisitor;

        #endregion

        #region Constructor

        public MathTreeBuilder(TreeNodeVisitor<T> nodeVisitor)
        {
            this.nodeVisitor = nodeVisitor;
        }

        #endregion

        #region Public Method

        /// <summary>
        /// 构建公式树
        /// </summary>
        public virtual FormulaTreeNode BuildTree(T root)
        {
            if (root == null)
                throw new InvalidOperationException("root node can not be null");

            // The root has no parent and an empty level. Each node below gets a dotted path, such
            // as 1. for the first child and 1.2. for that child's second child.
            var rootTreeNode = new FormulaTreeNode(FormulaTreeNodeType.Data, null, root) { NodeLevel = "" };
            rootTreeNode.Children = BuildTreeView(root, rootTreeNode, "");

            PostBuildTreeFinish(root, rootTreeNode);
            return rootTreeNode;
        }

        #endregion

        #region Private Method

        private IList<FormulaTreeNode> BuildTreeView(T parentContent, FormulaTreeNode parentTreeNode, string levelPrefix)
        {
            int index = 1;
            var treeNodes = new List<FormulaTreeNode>();
            foreach (var child in NodeVisitor.GetContents(parentContent))
            {
                if (child == null)
                    throw new InvalidOperationException("Child Node Can Not Be Null.");

                string level = $"{levelPrefix}{index++}.";
                var treeNode = new FormulaTreeNode(FormulaTreeNodeType.Data, parentTreeNode, child) { NodeLevel = level };
                // A child's subtree is built before the hooks run, so the hooks see the child
                // complete, and inner rows fire their hooks before outer ones.
                treeNode.Children = BuildTreeView(child, treeNode, level);

                // treeNodes is the list being built for this parent, so hooks may add siblings:
                // whatever the pre hook adds lands before the child, and whatever the post hook
                // adds lands after it.
                PreBuildTreeNode(treeNodes, parentContent, parentTreeNode, treeNode, level);
                treeNodes.Add(treeNode);
                PostBuildTreeNode(treeNodes, parentContent, parentTreeNode, treeNode, level);
            }
            return treeNodes;
        }

        protected virtual void PreBuildTreeNode(IList<FormulaTreeNode> treeNodes, T parentContent, FormulaTreeNode parentTreeNode, FormulaTreeNode treeNode, string levelPrefix)
        {

        }
        protected virtual void PostBuildTreeNode(IList<FormulaTreeNode> treeNodes, T parentContent, FormulaTreeNode parentTreeNode, FormulaTreeNode treeNode, string levelPrefix)
        {

        }
        protected virtual void PostBuildTreeFinish(T root, FormulaTreeNode rootTreeNode)
        {

        }

        #endregion
    }
}
