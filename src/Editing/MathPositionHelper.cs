/*
 * Computes where the caret must sit so that a backward delete removes the right item. The caret
 * climbs out of a row when it is at the row's start, steps into a splittable item before it, and
 * passes over a tagged superscript to the item on its left. It returns null when no further delete
 * should run, and in the table-cell case it deletes the table itself first.
 */
using Sytazo.Documents;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Editing
{
    internal class MathPositionHelper
    {
        public static MathPosition GetBackspacePosition(MathArea mathArea, MathPosition position)
        {
            int index = position.CurrentIndex;
            IMath row = position.CurrentMathRow;

            // 判断为删除MRow区域最开始位置字符，升级删除行为
            if (position.CurrentIndex == -1)
            {
                // 处理Numerator、Denominator、SuperScript、SubScript数据
                IMath currentMath = position.CurrentMathRow;
                // With the caret before the first item, the target becomes the holder of this row,
                // found as an index in its enclosing row; the caret then sits right after that
                // holder.
                IMath parentMath = currentMath.Father;
                if (parentMath is Math)
                {
                    // 限制公式区域回退选中数据
                    return null;
                }

                if (parentMath is Mtd mtd)
                {
                    using IUndoRedoTransaction transaction = mathArea.UndoRedo.BeginTransaction();
                    mathArea.PerformDeleteMtable(mtd);
                    mathArea.CommitOperationTransaction(transaction);
                    mathArea.Focus();

                    return null;
                }

                if (parentMath is ICaretAnchor)
                {
                    row = parentMath;
                    index = row.Contents.IndexOf(currentMath);
                }
                else
                {
                    row = parentMath.Father;
                    index = row.Contents.IndexOf(parentMath);
                }
            }
            else if (row.Contents[index] is ISplitMerge)
            {
                // A splittable item before the caret is entered, and the caret goes after its last
                // child.
                row = row.Contents[index];
                index = row.Contents.Count - 1;
            }

            // Example: the caret is at -1 in the first child of an msup tagged MaxSize and
            // NoMathSpace, and that msup sits at index 4 of row R. The call repeats from index 3
            // of R, so the item left of the msup becomes the target. If the msup is first in R,
            // the new index is -1 and the repeat climbs again.
            if (row.Contents[index] is Msup msup && msup.Contents[0] == position.CurrentMathRow
                && position.CurrentIndex == -1
                && msup.ContainMAttribute(MAttributeString.MaxSize, MAttributeString.NoMathSpace))
            {
                // 幂数式装填框，左边界删除，等同于删除左边的常规元素
                index = msup.Father.Contents.IndexOf(msup) - 1;
                row = msup.Father;
                return GetBackspacePosition(mathArea, new MathPosition { CurrentMathRow = row, CurrentIndex = index });
            }


            return new MathPosition
            {
                CurrentMathRow = row,
                CurrentIndex = index
            };
        }
    }
}
