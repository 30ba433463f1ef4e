using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Mtable为【表格】节点：多行Mtr，回车产生的多行公式和方程组
    /// </summary>
    public class Mtable : MathBase
    {
        public Mtable(params Mtr[] rows) : this(rows.Cast<MathBase>().ToList())
        {
        }

        public Mtable(List<MathBase> rows)
        {
            this.AddContents(rows);
        }

        /// <summary>
        /// The rows of every cell, row by row.
        /// </summary>
        public override List<IMath> GetCaretAnchors()
        {
            return Contents.SelectMany(row => row.GetCaretAnchors()).ToList();
        }

        protected override IMath GetCaretAnchorByDirectionUp(int currentCaretAnchorIndex)
        {
            return GetCaretAnchorInColumn(currentCaretAnchorIndex, -1);
        }

        protected override IMath GetCaretAnchorByDirectionDown(int currentCaretAnchorIndex)
        {
            return GetCaretAnchorInColumn(currentCaretAnchorIndex, 1);
        }

        /// <summary>
        /// The cell of the same column in the row above or below, or the last cell of a shorter
        /// row; null past the first or the last row.
        /// </summary>
        private IMath GetCaretAnchorInColumn(int currentCaretAnchorIndex, int rowStep)
        {
            var anchor = GetCaretAnchors()[currentCaretAnchorIndex];
            var row = Contents.FindIndex(tr => tr.GetCaretAnchors().Contains(anchor));
            var column = Contents[row].GetCaretAnchors().IndexOf(anchor);
            var targetRow = row + rowStep;
            if (targetRow < 0 || targetRow >= Contents.Count)
            {
                return null;
            }

            var anchors = Contents[targetRow].GetCaretAnchors();
            return anchors.Any() ? anchors[System.Math.Min(column, anchors.Count - 1)] : null;
        }

        public override VathBase BuildVath()
        {
            return new Vtable(Contents.Select(BuildVathCore).ToList());
        }
    }
}
