/*
 * Deletes the current selection from a math area by replaying backspace deletes. The selection is
 * first narrowed to the nodes that should really be removed. Each node is then removed bottom-up:
 * its trailing children go first. The node itself is deleted by moving the caret to the backspace
 * origin, recording a caret operation and performing a backward delete.
 */
using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Editing;

namespace Sytazo.Windows.MathEditor.Selection.EditHandler
{
    internal class RemoveMathHandler
    {
        public static void RemoveSelection(MathArea mathArea, SelectedMathItemsInfo selectedMathItemsInfo)
        {
            if (selectedMathItemsInfo.SelectedTreeNodes == null)
            {
                return;
            }

            foreach (var selectedTreeNode in FilterDeleteMath(selectedMathItemsInfo.SelectedTreeNodes))
            {
                RemoveOne(mathArea, selectedTreeNode);
            }
        }

        /// <summary>
        /// Only a single selected node is expanded: a whole Math, or a node directly under a Math
        /// or Mtd, is replaced by its children. ToList copies those children, so deletions do not
        /// alter the list being iterated. Selections of any other size pass through unchanged.
        /// </summary>
        private static IList<IMath> FilterDeleteMath(IList<IMath> maths)
        {
            if (maths.Count != 1)
            {
                return maths;
            }

            var math = maths.First();
            // 选择自身整体
            if (math is Math)
            {
                return math.Contents.ToList();
            }
            // 选择的是括号内容，且含有括号自身部分
            if (math.Father is Math || math.Father is Mtd)
            {
                return math.Contents.ToList();
            }

            return maths;
        }

        private static void RemoveOne(MathArea mathArea, IMath math)
        {
            // Children are removed from the end while more than one remains, which keeps earlier
            // indexes valid; the last remaining child is never removed on its own here.
            while (math.Contents.Count > 1)
            {
                var lastChild = math.Contents.Last();
                RemoveOne(mathArea, lastChild);
            }

            // Father must be non-null. The delete position is the node's index in its father,
            // pointing backward.
            var index = math.Father.Contents.IndexOf(math);
            var deletePosition = new MathPosition
            {
                CurrentMathRow = math.Father,
                CurrentIndex = index,
                DeleteDirection = System.Windows.Documents.LogicalDirection.Backward,
            };
            var originPosition = MathPositionHelper.GetBackspacePosition(mathArea, deletePosition);
            // When no backspace origin exists, the node stays in place and the caret does not
            // move.
            if (originPosition == null)
            {
                return;
            }

            mathArea.Caret.SetPosition(originPosition);
            mathArea.InsertOperation(new CaretOperation(mathArea, deletePosition, originPosition));
            mathArea.PerformDelete(System.Windows.Documents.LogicalDirection.Backward, false);
        }
    }
}
