/*
 * Runs a debug pass over a selection. The caller sets the start and end positions. Debug then
 * applies the selection through a MathSelectionProvider built for the same MathArea, forces the
 * math view to measure again, and opens a window showing the provider's document and view trees.
 */
using Sytazo.Windows.MathEditor.Debug.Selection;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Selection;

namespace Sytazo.Windows.MathEditor.DebugView.FormulaDebug
{
    /// <summary>
    /// 选中某段文本
    /// 从这个类开始理解：调试思路
    /// </summary>
    // ReSharper disable once InconsistentNaming
    internal class MathSelectionDebugger
    {
        public MathArea MathArea{ get;}

        public MathPosition StartMathPosition { get; set; }

        public MathPosition EndMathPosition { get; set; }

        private MathSelectionProvider SelectionProvider { get; }

        #region 构造函数
        /// <summary>
        /// 创建对象
        /// </summary>
        /// <param name="mathArea"></param>
        public MathSelectionDebugger(MathArea mathArea)
        {
            this.MathArea = mathArea;
            this.SelectionProvider = new MathSelectionProvider(mathArea);
        }
        #endregion

        public void Debug()
        {
            // Both positions must be set. If either is null, the call does nothing and no window
            // opens.
            if (StartMathPosition == null || EndMathPosition == null)
            {
                return;
            }

            SelectionProvider.Select(StartMathPosition, EndMathPosition);

            MathArea.MathView.GetVath().InvalidateMeasure();
            TreeViewProvider.ShowTreeView(SelectionProvider.DocumentTree, SelectionProvider.ViewTree);
        }
    }
}
