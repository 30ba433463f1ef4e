/*
 * After a delete, merges a caret anchor that has become empty and is splittable back into the row
 * around it. When the anchor's father is not a row, the anchor is first wrapped in a new row, and
 * that wrapping is recorded for undo. Returns whether it acted.
 */
using Sytazo.Windows.MathEditor.Document;

namespace Sytazo.Windows.MathEditor.Editing.EditingHandler
{
    internal class DeleteHandler
    {
        public static bool HandleCaretAnchorContentEmpty(MathArea mathArea, ICaretAnchor fatherAnchor)
        {
            if (fatherAnchor == null)
            {
                return false;
            }
             
            if (fatherAnchor is ISplitMerge && fatherAnchor.IsContentsEmpty())
            {
                var father = fatherAnchor.Father;
                if (!(father is Mrow))
                {
                    ICaretAnchor mrow = new Mrow();
                    var mathList = new System.Collections.Generic.List<IMath>() { fatherAnchor };
                    mrow.InsertCaretAnchor(mathList);

                    mathArea.InsertOperation(new EditCaretAnchorOperation(mrow, mathList, false));
                    father = mrow;
                }

                int indexInFather = father.Contents.IndexOf(fatherAnchor);
                // The position is the slot just before the anchor: index 2 gives 1, and an anchor
                // at index 0 gives -1.
                var position = new MathPosition()
                {
                    CurrentMathRow = father,
                    CurrentIndex = (indexInFather > 0) ? (indexInFather - 1) : -1,
                };
                mathArea.MergeContents(father, position);
                return true;
            }
            return false;
        }
    }
}
