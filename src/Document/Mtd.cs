/*
 * A table cell that holds one row. Only children that are caret anchors take the caret, so a
 * non-anchor content leaves the cell with no caret stop.
 */
using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Mtd为【单元格】节点：一个单元格放一行
    /// </summary>
    public class Mtd : MathBase
    {
        public Mtd() : this(new Mrow())
        {
        }

        /// <summary>
        /// The content becomes the only child, and the cell becomes its father.
        /// </summary>
        public Mtd(MathBase content)
        {
            this.AddContents(new List<IMath>() { content });
        }

        /// <summary>
        /// The list is wrapped in a new row first, so the cell still holds a single child.
        /// </summary>
        public Mtd(List<MathBase> contents) : this(new Mrow(contents))
        {
        }

        public override List<IMath> GetCaretAnchors()
        {
            return Contents.Where(c => c is ICaretAnchor).ToList();
        }

        public override VathBase BuildVath()
        {
            return new Vtd(Contents.Select(BuildVathCore).ToList());
        }
    }
}
