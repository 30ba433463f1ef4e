/*
 * Puts a left caret node before and a right caret node after every data child, so a parent with n
 * children ends up with 3n entries in L, D, R order. A caret node holds the parent's content,
 * hangs from the parent node, and takes the child's level plus L or R, for example 1.2.L and
 * 1.2.R. Between two neighbouring elements there are therefore two carets: the right caret of the
 * first and the left caret of the second.
 */
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Selection.TreeBuilder.Adapter;
using System.Collections.Generic;

namespace Sytazo.Windows.MathEditor.Selection.TreeBuilder
{
    internal class MathTreeWithCaretBuilder<T> : MathTreeBuilder<T>
    {
        public MathTreeWithCaretBuilder(TreeNodeVisitor<T> nodeVisitor) : base(nodeVisitor)
        {
        }

        protected override void PreBuildTreeNode(IList<FormulaTreeNode> treeNodes, T parentContent, FormulaTreeNode parentTreeNode, FormulaTreeNode treeNode, string levelPrefix)
        {
            treeNodes.Add(BuildLeftCaretNode(parentContent, parentTreeNode, levelPrefix));
        }
        protected override void PostBuildTreeNode(IList<FormulaTreeNode> treeNodes, T parentContent, FormulaTreeNode parentTreeNode, FormulaTreeNode treeNode, string levelPrefix)
        {
            treeNodes.Add(BuildRightCaretNode(parentContent, parentTreeNode, levelPrefix));
        }

        #region Helper Method

        private FormulaTreeNode BuildLeftCaretNode(T parentContent, FormulaTreeNode parentTreeNode, string level)
        {
            return BuildCaretNode(parentContent, parentTreeNode, level, true);
        }

        private FormulaTreeNode BuildRightCaretNode(T parentContent, FormulaTreeNode parentTreeNode, string level)
        {
            return BuildCaretNode(parentContent, parentTreeNode, level, false);
        }

        private FormulaTreeNode BuildCaretNode(T parentContent, FormulaTreeNode parentTreeNode, string level, bool isLeft)
        {
            string leftOrRight = isLeft ? "L" : "R";
            return new FormulaTreeNode(FormulaTreeNodeType.Caret, parentTreeNode, parentContent)
            { NodeLevel = level + leftOrRight };
        }
        #endregion
    }
}
