/*
 * A square root node with a single slot, the radicand, which is an empty row by default.
 */
using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Msqrt为【平方根】节点
    /// </summary>
    public class Msqrt : MathStructure
    {
        public Msqrt() : this(new Mrow())
        {
        }

        public Msqrt(MathBase body) : base(body)
        {
        }

        /// <summary>
        /// The elements are wrapped in a new row, which becomes the single slot and the father of
        /// each element.
        /// </summary>
        public Msqrt(List<MathBase> body) : this(new Mrow(body))
        {
        }

        public override VathBase BuildVath()
        {
            return new Vsqrt(Contents.Select(BuildVathCore).ToList());
        }
    }
}
