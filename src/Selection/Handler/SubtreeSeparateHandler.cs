/*
 * Turns a selection-marked FormulaTreeNode tree into the list of its topmost selected subtrees.
 * The filter first normalizes the flags on the tree in place. The walk then takes each selected
 * node whole, without visiting its descendants.
 */
using System.Collections.Generic;
using Sytazo.Windows.MathEditor.Arithmetic;

namespace Sytazo.Windows.MathEditor.Selection.Handler
{
    /// <summary>
    /// 子树分离处理
    /// </summary>
    internal class SubtreeSeparateHandler
    {
        /// <summary>
        /// 寻找文档树中的选中节点，并将其组织成列表，此方法会使用等效算法，过滤掉含有冗余信息的子树
        /// </summary>
        public IList<FormulaTreeNode> Separate(FormulaTreeNode root)
        {
            SelectionTreeNodeFilter filter = new SelectionTreeNodeFilter();
            // The filter changes the caller's tree, so the flags are different after this call.
            filter.FilterSelection(root);
            return Separate(root,(node=>node.IsSelection));
        }

        /// <summary>
        /// 强制按选择模式选择子树，选择成功后返回树的选中结点的列表
        /// </summary>
        private IList<FormulaTreeNode> Separate(FormulaTreeNode root,System.Predicate<FormulaTreeNode> condition)
        {
            // Children are only recursed into when the condition fails, so with IsSelection as the
            // condition this branch can fire only on the first call.
            if (root.IsSelection)
            {
                return new List<FormulaTreeNode>() { root };
            }
            var list = new List<FormulaTreeNode>();
            foreach (var child in root.Children)
            {
                if (condition(child))
                {
                    list.Add(child);
                }
                else
                {
                    // The result order follows a depth-first, left-to-right walk.
                    list.AddRange(Separate(child,condition));
                }
            }
            return list;
        }
    }
}
