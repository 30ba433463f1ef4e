using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Mtr为【表格行】节点：一行单元格Mtd
    /// </summary>
    public class Mtr : MathBase
    {
        public Mtr(params Mtd[] cells) : this(cells.Cast<MathBase>().ToList())
        {
        }

        public Mtr(List<MathBase> cells)
        {
            this.AddContents(cells);
        }

        /// <summary>
        /// The rows of its cells, left to right.
        /// </summary>
        public override List<IMath> GetCaretAnchors()
        {
            return Contents.SelectMany(cell => cell.GetCaretAnchors()).ToList();
        }

        /// <summary>
        /// The cells of a row lie side by side; moving up or down is the table's.
        /// </summary>
        protected override IMath GetCaretAnchorByDirectionUp(int currentCaretAnchorIndex)
        {
            return null;
        }

        protected override IMath GetCaretAnchorByDirectionDown(int currentCaretAnchorIndex)
        {
            return null;
        }

        public override VathBase BuildVath()
        {
            return new Vtr(Contents.Select(BuildVathCore).ToList());
        }
    }
}
