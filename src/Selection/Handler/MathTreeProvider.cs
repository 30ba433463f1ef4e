/*
 * Pairs the render tree (VathBase) with the document tree (IMath) of one formula so that a
 * document node can be mapped to its rendered counterpart. The constructor climbs both given nodes
 * to their roots, builds and flattens a FormulaTreeNode tree for each, and requires the two
 * flattened lists to be the same length. It then copies the selection and caret marks from the
 * document tree onto the view tree. FindVathBase matches the two trees by NodeLevel, so it needs
 * corresponding nodes in both trees to carry the same level string.
 */
using System;
using System.Linq;
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Render;
using Sytazo.Windows.MathEditor.Selection.TreeBuilder;
using Sytazo.Windows.MathEditor.Selection.TreeBuilder.Adapter;

namespace Sytazo.Windows.MathEditor.Selection.Handler
{
    /// <summary>
    /// 公式树文档提供者
    /// </summary>
    internal class MathTreeProvider
    {
        /// <summary>
        /// 获取某树中的公式渲染树节点
        /// </summary>
        public VathBase AnyVath { get; }

        /// <summary>
        /// 获取某树中的公式文档树节点
        /// </summary>
        public IMath AnyMath { get; }

        /// <summary>
        /// 获取根公式渲染树结点
        /// </summary>
        public VathBase VathRoot { get; }

        /// <summary>
        /// 获取根公式文档树结点
        /// </summary>
        public IMath MathRoot { get; }

        /// <summary>
        /// 公式渲染树扁平化树节点列表
        /// </summary>
        private System.Collections.Generic.IList<FormulaTreeNode> FlattenViewList { get; }

        /// <summary>
        /// 公式文档树的扁平化树节点列表
        /// </summary>
        private System.Collections.Generic.IList<FormulaTreeNode> FlattenDocumentList { get; }
        
        /// <summary>
        /// 构造公式树文档
        /// </summary>
        /// <param name="anyVath">树中的一个子节点，非根节点</param>
        /// <param name="anyMath">树中的另一个子节点，非根节点</param>
        /// <exception cref="InvalidOperationException"></exception>
        public MathTreeProvider(VathBase anyVath, IMath anyMath)
        {
            AnyVath = anyVath ?? throw new ArgumentNullException(nameof(anyVath));
            AnyMath = anyMath ?? throw new ArgumentNullException(nameof(anyMath));
            // Either argument may be any node in its tree; only the root found from it is used to
            // build.
            VathRoot = FindRoot(anyVath);
            MathRoot = MathDocumentTreeProvider.FindRoot(anyMath);
            MathTreeBuilder<VathBase> viewBuilder = new MathTreeBuilder<VathBase>(new MathViewTreeNodeVisitor());
            MathTreeBuilder<IMath> documentBuilder = new MathTreeBuilder<IMath>(new MathDocumentTreeNodeVisitor());
            var viewRootNode = viewBuilder.BuildTree(VathRoot);
            var documentRootNode = documentBuilder.BuildTree(MathRoot);

            // Each list is in pre-order: a node, then each child's subtree in turn.
            FlattenViewList = TreeStructureHelper.FlattenTree(viewRootNode);
            FlattenDocumentList = TreeStructureHelper.FlattenTree(documentRootNode);
            // Only node counts are compared here, not the shape of the trees.
            if (FlattenViewList.Count != FlattenDocumentList.Count)
            {
                // With a debugger attached, execution stops here first; the exception is thrown
                // either way.
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }
                throw new InvalidOperationException("树结构不一样");
            }

            // The marks land on the FormulaTreeNode objects built above, which are the same
            // objects held in FlattenViewList.
            TreeStatusTransfer transfer = new TreeStatusTransfer();
            transfer.Transfer(documentRootNode,viewRootNode);
        }

        /// <summary>
        /// 寻找指定文档树节点在渲染树中的位置
        /// </summary>
        public VathBase FindVathBase(IMath math)
        {
            // The document node is matched by reference. A math that is not in this document
            // returns null rather than throwing.
            var findNode = FlattenDocumentList.FirstOrDefault(m=> m.Content==math);
            if (findNode == null)
            {
                return null;
            }

            // The level lookup is case-insensitive, and the first view node in pre-order wins.
            var findViewNode = FlattenViewList.FirstOrDefault(n => string.Equals(n.NodeLevel, findNode.NodeLevel, StringComparison.OrdinalIgnoreCase));
            // A level with no view counterpart, or a view node with no Content, means the trees
            // disagree, and it is raised as an error.
            if (findViewNode?.Content is null)
            {
                if (System.Diagnostics.Debugger.IsAttached)
                {
                    System.Diagnostics.Debugger.Break();
                }

                throw new InvalidOperationException("树结构不匹配，源数据有误？");
            }
            // Null is returned if the Content is not a VathBase.
            return findViewNode.Content as VathBase;
        }

        /// <summary>
        /// 寻找某个渲染树的根节点
        /// </summary>
        private static VathBase FindRoot(VathBase vathBase)
        {
            // Same climb as MathDocumentTreeProvider.FindRoot, over VathBase.Father.
            if (vathBase.Father == null) return vathBase;
            var root = vathBase.Father;
            do
            {
                if (root.Father is null)
                {
                    return root;
                }
                root = root.Father;
            } while (true);
        }
    }
}
