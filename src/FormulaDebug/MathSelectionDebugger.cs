/*
 * Selects the range between two document positions in a MathArea for debugging, then shows the
 * resulting trees. The constructor builds a MathSelectionProvider on the same MathArea. Debug does
 * nothing until both positions are set. Once they are, it selects the range, marks the rendered
 * view for remeasuring and opens a window with the provider's document and view trees.
 */
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Debug.Selection;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Render;
using Sytazo.Windows.MathEditor.Selection;
using System.Linq;

namespace Sytazo.Windows.MathEditor.FormulaDebug
{
    class MathSelectionDebugger
    {

        public MathArea MathArea { get; }

        public Document.MathPosition StartMathPosition { get; set; }

        public Document.MathPosition EndMathPosition { get; set; }

        private MathSelectionProvider SelectionProvider { get; }

        public MathSelectionDebugger(MathArea mathArea)
        {
            this.MathArea = mathArea;
            this.SelectionProvider = new MathSelectionProvider(mathArea);
        }

        public void Debug()
        {
            if (StartMathPosition == null || EndMathPosition == null) { return; }
            SelectionProvider.Select(StartMathPosition, EndMathPosition);
            // The trees are shown only after Select has run, so the window reflects the selection
            // that was just made.
            MathArea.MathView.GetVath().InvalidateMeasure();

            TreeViewProvider.ShowTreeView(SelectionProvider.DocumentTree, SelectionProvider.ViewTree);
        }
    }
}
