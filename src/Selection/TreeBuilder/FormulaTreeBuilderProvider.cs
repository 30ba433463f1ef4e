/*
 * Builds the trees used for selection. The document tree gets caret nodes, caret marks and
 * selection flags; the view tree gets caret nodes only. MathDocumentTreeBuilder records, while
 * building, the tree node of each caret's row. Once the whole tree exists, it marks one caret node
 * per position, orders the two marks, and walks up from both to their lowest common ancestor,
 * setting IsSelection on the nodes between them.
 */
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Render;
using Sytazo.Windows.MathEditor.Selection.TreeBuilder.Adapter;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytazo.Windows.MathEditor.Selection.TreeBuilder
{
    /// <summary>
    /// 公式树构建提供者
    /// </summary>
    internal class FormulaTreeBuilderProvider
    {
        /// <summary>
        /// MathML
        /// </summary>
        /// <returns></returns>
        public static FormulaTreeNode BuildDocumentWithCaretPosition(IMath math, MathPosition caretPosition1, MathPosition caretPosition2)
        {
            return new MathDocumentTreeBuilder(new MathDocumentTreeNodeVisitor(), caretPosition1, caretPosition2).BuildTree(math);
        }

        /// <summary>
        /// 公式在视觉上的结构树
        /// </summary>
        /// <returns></returns>
        public static FormulaTreeNode BuildViewTree(VathBase vath)
        {
            // The plain caret builder has no finish step, so the view tree gets the same caret
            // layout but no caret marks and no selection flags.
            return new MathTreeWithCaretBuilder<VathBase>(new MathViewTreeNodeVisitor()).BuildTree(vath);
        }
    }

    /// <summary>
    /// MathML文档树构建器
    /// </summary>
    internal class MathDocumentTreeBuilder : MathTreeWithCaretBuilder<IMath>
    {
        /// <summary>
        /// 公式选择开始位置
        /// </summary>
        public MathPosition CaretPosition1 { get; set; }

        /// <summary>
        /// 公式选择结束位置
        /// </summary>
        public MathPosition CaretPosition2 { get; set; }

        /// <summary>
        /// 光标所在节点，光标需要标记树节点
        /// </summary>
        public FormulaTreeNode CaretPinTreeNode1 { get; set; }

        /// <summary>
        /// 光标所在节点，光标需要标记树节点
        /// </summary>
        public FormulaTreeNode CaretPinTreeNode2 { get; set; }

        public MathDocumentTreeBuilder(TreeNodeVisitor<IMath> nodeVisitor,
            MathPosition caretPosition1, MathPosition caretPosition2) : base(nodeVisitor)
        {
            CaretPosition1 = caretPosition1;
            CaretPosition2 = caretPosition2;
        }

        /// <summary>
        /// Runs once per child; the base call first appends that child's right caret. When the row
        /// being filled is a caret's CurrentMathRow, the row's tree node becomes the pin, and
        /// repeated matches set the same node again. A row with no children never reaches this
        /// hook, so a caret in an empty row leaves its pin null.
        /// </summary>
        protected override void PostBuildTreeNode(IList<FormulaTreeNode> treeNodes, IMath parentContent,
            FormulaTreeNode parentTreeNode, FormulaTreeNode treeNode, string levelPrefix)
        {
            base.PostBuildTreeNode(treeNodes, parentContent, parentTreeNode, treeNode, levelPrefix);
            if (parentContent == CaretPosition1.CurrentMathRow)
                CaretPinTreeNode1 = parentTreeNode;
            if (parentContent == CaretPosition2.CurrentMathRow)
                CaretPinTreeNode2 = parentTreeNode;
        }

        protected override void PostBuildTreeFinish(IMath root, FormulaTreeNode rootTreeNode)
        {
            base.PostBuildTreeFinish(root, rootTreeNode);

            // If either caret's row was never matched during the build, no caret is marked and
            // nothing is selected.
            if (CaretPinTreeNode1 == null || CaretPinTreeNode2 == null)
                return;

            var mark1 = MarkCaretTreeNode(CaretPinTreeNode1, CaretPosition1.CurrentIndex);
            var mark2 = MarkCaretTreeNode(CaretPinTreeNode2, CaretPosition2.CurrentIndex);

            FindSelection(rootTreeNode, mark1, mark2);
        }

        /// <summary>
        /// 标记光标树节点
        /// </summary>
        private FormulaTreeNode MarkCaretTreeNode(FormulaTreeNode treeNode, int index)
        {
            FormulaTreeNode caret = FindCaretTreeNode(treeNode, index);
            caret.IsCaretMarked = true;
            return caret;
        }

        /// <summary>
        /// 在树结构中查找光标节点
        /// </summary>
        private FormulaTreeNode FindCaretTreeNode(FormulaTreeNode treeNode, int index)
        {
            if (treeNode == null)
                throw new InvalidOperationException("cannot find caret of null treeNode");

            // A row's children come as L, D, R per element. Index -1 returns the first left caret;
            // index k returns the right caret after the k-th data child, counted from zero.
            // Example: with children L1 D1 R1 L2 D2 R2 and index 1, D2 sits at position 4, so R2
            // at position 5 is returned. An index past the last data child throws from the list
            // indexer.
            if (index == -1)
                return treeNode.Children[0];
            var data = treeNode.Children.Where(t => t.NodeType == FormulaTreeNodeType.Data).ToList()[index];
            int dataPos = treeNode.Children.IndexOf(data);
            return treeNode.Children[dataPos + 1];
        }

        /// <summary>
        /// 计算选区
        /// </summary>
        /// <param name="root">根树节点</param>
        /// <param name="caretMarkNode1">标记光标位置上级节点</param>
        /// <param name="caretMarkNode2">标记光标位置上级节点</param>
        private void FindSelection(FormulaTreeNode root, FormulaTreeNode caretMarkNode1, FormulaTreeNode caretMarkNode2)
        {
            if (caretMarkNode1 == null)
                throw new ArgumentNullException(nameof(caretMarkNode1));

            if (caretMarkNode2 == null)
                throw new ArgumentNullException(nameof(caretMarkNode2));


            // Swapping the arguments makes the walks below always start from the earlier caret in
            // child order.
            if (IsPositiveOrder(caretMarkNode1, caretMarkNode2))
            {
                FindSelectionUnderPositiveOrder(root, caretMarkNode1, caretMarkNode2);
            }
            else
            {
                FindSelectionUnderPositiveOrder(root, caretMarkNode2, caretMarkNode1);
            }
        }

        /// <summary>
        /// 计算选区，正序
        /// </summary>
        private void FindSelectionUnderPositiveOrder(FormulaTreeNode root, FormulaTreeNode leftCaretMarkNode, FormulaTreeNode rightCaretMarkNode)
        {
            // 右侧节点的父节点树，查看左侧节点是否存在于右侧节点的父辈级中
            var leftCaretMarkLine = FindParentList(leftCaretMarkNode);
            // Both lists start at the caret itself and end at the root, so the first shared entry
            // is the lowest common ancestor. When both marks are the same caret, that ancestor is
            // the caret itself and neither walk runs, so a collapsed selection flags nothing.
            var rightCaretMarkLine = FindParentList(rightCaretMarkNode);

            // 如果查找到的左右节点之间不存在边，可穿过区叉路口，那么公共树的父节点是叉路口的子
            var commonParent = leftCaretMarkLine.First(t => rightCaretMarkLine.Contains(t));

            // 公共树下寻找，找到leftMarkCaret节点所在树，这个是左侧或者右侧的最近的可连路口
            FindRightSelection(commonParent, leftCaretMarkNode, rightCaretMarkLine);
            FindLeftSelection(commonParent, leftCaretMarkLine, rightCaretMarkNode);
        }

        /// <summary>
        /// 右侧选区
        /// </summary>
        private void FindRightSelection(FormulaTreeNode commonParent, FormulaTreeNode leftCaretMarkNode, IList<FormulaTreeNode> rightCaretMarkLine)
        {
            // 起始节点信息
            var headNode = leftCaretMarkNode;
            // 循环计算
            for (var cp = leftCaretMarkNode.Parent; cp != null && cp != commonParent.Parent; cp = cp.Parent)
            {
                // Below the common ancestor, no child lies on the right caret's path, so flags run
                // from the node we came from to the last child. At the common ancestor, they stop
                // at the child leading to the right caret. The node we came from is flagged too,
                // so the caret and each of its ancestors below the common ancestor get
                // IsSelection.
                int end = IndexOfLink(cp.Children, rightCaretMarkLine) ?? (cp.Children.Count - 1);
                int start = cp.Children.IndexOf(headNode);
                for (int step = start; step <= end; step++)
                {
                    cp.Children[step].IsSelection = true;
                }
                headNode = cp;
            }
        }

        /// <summary>
        /// 左侧选区
        /// </summary>
        private void FindLeftSelection(FormulaTreeNode commonParent, IList<FormulaTreeNode> leftCaretMarkLine, FormulaTreeNode rightCaretMarkNode)
        {
            // 起始节点信息
            var headNode = rightCaretMarkNode;
            for (var cp = rightCaretMarkNode.Parent; cp != null && cp != commonParent.Parent; cp = cp.Parent)
            {
                // Mirrors the right walk, running from the node we came from back to the first
                // child, or to the left caret's branch at the common ancestor. Example: in a row
                // L1 D1 R1 L2 D2 R2 L3 D3 R3 with carets R1 and R3, both walks flag positions 2 to
                // 8.
                int start = IndexOfLink(cp.Children, leftCaretMarkLine) ?? 0;
                int end = cp.Children.IndexOf(headNode);
                for (int step = end; step >= start; step--)
                {
                    cp.Children[step].IsSelection = true;
                }
                headNode = cp;
            }
        }

        /// <summary>
        /// 寻找水平树和垂直树之间的联系
        /// </summary>
        private int? IndexOfLink(IList<FormulaTreeNode> horizontalLine, IList<FormulaTreeNode> verticalLine)
        {
            var link = horizontalLine.FirstOrDefault(verticalLine.Contains);
            if (link == null)
                return null;
            return horizontalLine.IndexOf(link);
        }

        /// <summary>
        /// 是否正序选取
        /// </summary>
        private bool IsPositiveOrder(FormulaTreeNode caretMarkNode1, FormulaTreeNode caretMarkNode2)
        {
            if (caretMarkNode1 == caretMarkNode2)
                return true;

            var pl1 = FindParentList(caretMarkNode1);
            var pl2 = FindParentList(caretMarkNode2);
            // Caret nodes get no children from the builder, so the container sits above both marks
            // and each IndexOf minus 1 stays at zero or more. Example: R1 at position 2 against L1
            // at position 0 gives false, and the caller swaps them.
            var containerNode = pl1.First(t => pl2.Contains(t));

            // 取公共父节点下各自所在的分支节点，比较先后顺序
            var branchNode1 = pl1[pl1.IndexOf(containerNode) - 1];
            var branchNode2 = pl2[pl2.IndexOf(containerNode) - 1];

            return containerNode.Children.IndexOf(branchNode1) < containerNode.Children.IndexOf(branchNode2);
        }

        private IList<FormulaTreeNode> FindParentList(FormulaTreeNode treeNode)
        {
            var parentList = new List<FormulaTreeNode>();
            parentList.Add(treeNode);

            for (var parent = treeNode.Parent; parent != null; parent = parent.Parent)
                parentList.Add(parent);

            return parentList;
        }
    }
}
