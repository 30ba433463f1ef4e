/*
 * Copies selection and caret marks from one FormulaTreeNode tree to another by NodeLevel. Transfer
 * first collects the levels of all marked nodes in the source tree and stores them in the two
 * fields. It then walks the target tree and sets IsSelection or IsCaretMarked on each node whose
 * level is in the matching list. Marks are only added, never cleared, so a target node that is
 * already marked stays marked.
 */
using System.Collections.Generic;
using Sytazo.Windows.MathEditor.Arithmetic;

namespace Sytazo.Windows.MathEditor.Selection.Handler
{
    /// <summary>
    /// 树状态转移者
    /// </summary>
    internal class TreeStatusTransfer
    {
        /// <summary>
        /// 记录所有的选中的节点标记层数列表
        /// </summary>
        private IList<string> _selectionLevels = new List<string>();
        /// <summary>
        /// 记录所有的光标悬浮标记的节点层次列表
        /// </summary>
        private IList<string> _caretLevels = new List<string>();
        /// <summary>
        /// 进行转移，将原始树中的数据全部转移到另外一个数中，两棵树应该保证节点数相同
        /// </summary>
        public void Transfer(FormulaTreeNode documentRootNode, FormulaTreeNode viewRootNode)
        {
            // Both fields are replaced on each call, so one instance can serve several pairs of
            // trees.
            var find = FindMarkSelectionLevelTags(documentRootNode);
            _selectionLevels = find.selectionLevels;
            _caretLevels = find.caretLevels;
            Mark(viewRootNode);
        }

        /// <summary>
        /// 进行传播
        /// </summary>
        private void Mark(FormulaTreeNode viewNode)
        {
            // List.Contains compares ordinally and case-sensitively, and it scans the whole list
            // for each node.
            if (_selectionLevels.Contains(viewNode.NodeLevel))
            {
                viewNode.IsSelection = true;
            }

            if (_caretLevels.Contains(viewNode.NodeLevel))
            {
                viewNode.IsCaretMarked = true;
            }

            foreach (var child in viewNode.Children)
            {
                Mark(child);
            }
        }

        /// <summary>
        /// 寻找源数据中的选区节点标记层数
        /// </summary>
        private (IList<string> selectionLevels,IList<string> caretLevels) FindMarkSelectionLevelTags(FormulaTreeNode documentTreeNode)
        {
            List<string> selectionLevels = new List<string>();
            List<string> caretLevels = new List<string>();
            // Parents come before children: if the node at level L and its child at level M are
            // both selected, the list is [L, M].
            if (documentTreeNode.IsSelection)
            {
                selectionLevels.Add(documentTreeNode.NodeLevel);
            }
            if (documentTreeNode.IsCaretMarked)
            {
                caretLevels.Add(documentTreeNode.NodeLevel);
            }

            foreach (var child in documentTreeNode.Children)
            {
                var find = FindMarkSelectionLevelTags(child);
                selectionLevels.AddRange(find.selectionLevels);
                caretLevels.AddRange(find.caretLevels);
            }
            return (selectionLevels,caretLevels);
        }
    }
}
