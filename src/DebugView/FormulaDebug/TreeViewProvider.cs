/*
 * Each call opens a new debug window. The given document and view roots are converted with
 * TreeConverter before the window is shown. The single-root overload wraps each root in a
 * one-element list and passes it to the multi-root overload.
 */
#nullable enable
using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Debug.Selection;

namespace Sytazo.Windows.MathEditor.DebugView.FormulaDebug
{
    /// <summary>
    /// 把文档树和视图树展示到调试窗口
    /// </summary>
    internal class TreeViewProvider
    {
        /// <summary>
        /// 对应单根节点的 Debug展示
        /// </summary>
        /// <param name="documentRootNode"></param>
        /// <param name="viewRootNode"></param>
        public static void ShowTreeView(FormulaTreeNode documentRootNode, FormulaTreeNode viewRootNode)
        {
            ShowTreeView(new List<FormulaTreeNode> {documentRootNode}, new List<FormulaTreeNode> {viewRootNode});
        }

        /// <summary>
        /// 对应多根节点的 Debug展示
        /// </summary>
        /// <param name="documentRootNodes"></param>
        /// <param name="viewRootNodes"></param>
        public static void ShowTreeView(IList<FormulaTreeNode> documentRootNodes, IList<FormulaTreeNode> viewRootNodes)
        {
            var window = new TreeViewWindow
            {
                MathDocumentTreeNodes = documentRootNodes.Select(TreeConverter.Convert).ToList(),
                MathViewTreeNodes = viewRootNodes.Select(TreeConverter.Convert).ToList()
            };
            // Show opens the window without blocking, so each call adds another window instead of
            // reusing one.
            window.Show();
        }
    }
}
