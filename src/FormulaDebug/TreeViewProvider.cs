/*
 * Shows formula trees in a debug window. Each call creates a new TreeViewWindow and fills its
 * document and view node lists by converting every root with TreeConverter. It then shows the
 * window.
 */
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Debug.Selection;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Sytazo.Windows.MathEditor.FormulaDebug
{
    /// <summary>
    /// 负责显示debug窗口
    /// </summary>
    class TreeViewProvider
    {
        /// <summary>
        /// Wraps each single root in a one-element list and passes both lists to the list overload.
        /// </summary>
        public static void ShowTreeView(FormulaTreeNode documentRootNode, FormulaTreeNode viewRootNode)
        {
            TreeViewProvider.ShowTreeView(new List<FormulaTreeNode>() { documentRootNode }, new List<FormulaTreeNode>() { viewRootNode });
        }

        public static void ShowTreeView(IList<FormulaTreeNode> documentRootNodes, IList<FormulaTreeNode> viewRootNodes)
        {
            TreeViewWindow treeViewWindow = new TreeViewWindow();

            // Every root is converted separately, so the resulting list keeps the input order and
            // has one entry per root.
            treeViewWindow.MathDocumentTreeNodes = (from t in documentRootNodes
                                                    select TreeConverter.Convert(t)).ToList();

            treeViewWindow.MathViewTreeNodes = (from t in viewRootNodes
                                                select TreeConverter.Convert(t)).ToList();
            treeViewWindow.Show();
            
        }
    }
}
