/*
 * Builds a FormulaTreeNode tree over the whole formula document that contains a given IMath, and
 * maps between document nodes and their NodeLevel strings. The constructor climbs to the root
 * first and builds the tree once from there. Both lookups then walk that stored tree depth-first.
 */
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Selection.TreeBuilder;
using Sytazo.Windows.MathEditor.Selection.TreeBuilder.Adapter;

namespace Sytazo.Windows.MathEditor.Selection.Handler
{
    /// <summary>
    /// 公式文档树提供器
    /// </summary>
    internal class MathDocumentTreeProvider
    {
        /// <summary>
        /// 获取文档树的根节点
        /// </summary>
        public IMath MathRoot { get; }

        /// <summary>
        /// 获取文档树
        /// </summary>
        public FormulaTreeNode DocumentTree { get; }

        /// <summary>
        /// 创建一个新的文档树提供器
        /// </summary>
        /// <param name="anyMath">树中的某个节点</param>
        public MathDocumentTreeProvider(IMath anyMath)
        {
            // Starting from the root means any node of the same document yields the same tree.
            MathRoot = FindRoot(anyMath);
            MathTreeBuilder<IMath> builder = new MathTreeBuilder<IMath>(new MathDocumentTreeNodeVisitor());
            DocumentTree = builder.BuildTree(MathRoot);
        }
        

        /// <summary>
        /// 根据层号寻找节点
        /// </summary>
        public IMath FindByNodeLevel(string level)
        {
            // Levels compare case-insensitively, and the first match in pre-order wins; null comes
            // back if none matches.
            var find = TreeStructureHelper.FindNode(DocumentTree, node => string.Equals(node.NodeLevel,level,System.StringComparison.OrdinalIgnoreCase));
            // Null is also returned when the matched node's Content is not an IMath.
            return find?.Content as IMath;
        }

        /// <summary>
        /// 寻找一个数学数据在其树中的层号
        /// </summary>
        public string GetNodeLevel(IMath math)
        {
            // Content is matched by reference, since == on an interface type compares references.
            return TreeStructureHelper.FindNode(DocumentTree, node => node.Content==math)?.NodeLevel;
        }
        
        /// <summary>
        /// 寻找一个节点所在的树的根结点
        /// </summary>
        internal static IMath FindRoot(IMath math)
        {
            // A node with no Father is its own root.
            if (math.Father == null) return math;
            var root = math.Father;
            // Climbs one Father at a time until a node with no Father: for a whose Father is b,
            // whose Father c has none, the result is c.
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
