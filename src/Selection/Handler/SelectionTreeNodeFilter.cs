/*
 * Normalizes the selection flags on a FormulaTreeNode tree in place before the selected subtrees
 * are split out. It strips caret nodes at every depth, then marks a parent selected when all its
 * children are. If that leaves the root selected, it marks every node below the root. Finally it
 * clears the root's own flag.
 */
using System.Linq;
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Document;

namespace Sytazo.Windows.MathEditor.Selection.Handler
{
    /// <summary>
    /// 选区过滤器。并不是只要在选区列表中的所有节点都需要操作，
    /// 这个过滤器用于过滤不符合规则的选区列表，主要是两类高亮结点：
    /// 1. 父级简单是同级别的，都需要删除
    /// 2. 父子级简单是跨级别的，若父级需要删除，则子级也全部删除
    /// </summary>
    internal class SelectionTreeNodeFilter
    {
        /// <summary>
        /// 进行源数据过滤，将一些不符合规格的数据取消选中状态
        /// </summary>
        public void FilterSelection(FormulaTreeNode rootNode)
        {
            RemoveCaretNode(rootNode);
            // TraversalNode visits a parent before its children, so each parent sees its
            // children's flags as they stood before those children were checked.
            TreeStructureHelper.TraversalNode(rootNode, node =>
            {
                if (node.Children.Count>0)
                {
                    //儿子节点全部选中，则父节点也设为选中状态
                    if (node.Children.All(n => n.IsSelection) && !(node.Content is Mrow || node.Content is Mn) )
                    {
                        node.IsSelection = true;
                    }
                }
            });

            // 如果整个树都被选中了，那就去孩子节点
            if (rootNode.IsSelection)
            {
                SetAllChildrenSelection(rootNode);
            }
            
            // The root is cleared even when set, so Separate starts from its children and never
            // returns the root itself.
            rootNode.IsSelection = false;
        }

        /// <summary>
        /// 去除光标节点
        /// </summary>
        private void RemoveCaretNode(FormulaTreeNode parentTreeNode)
        {
            int index = 0;
            var list = parentTreeNode.Children;
            // index is not advanced after a removal, because the next child shifts into the same
            // slot.
            while (index < list.Count)
            {
                var child = list[index];
                if (child.NodeType == FormulaTreeNodeType.Caret)
                {
                    list.Remove(child);
                    child.Parent?.Children.Remove(child);
                }
                else
                {
                    // Only non-caret children are descended into; a removed caret node takes its
                    // subtree with it.
                    RemoveCaretNode(child);
                    index++;
                }
            }
        }

        /// <summary>
        /// 将下级序列全部设置为选中状态
        /// </summary>
        private void SetAllChildrenSelection(FormulaTreeNode treeNode)
        {
            // Selection is pushed down to every descendant, not only to direct children.
            foreach (var child in treeNode.Children)
            {
                child.IsSelection = true;
                SetAllChildrenSelection(child);
            }
        }
        
    }
}
