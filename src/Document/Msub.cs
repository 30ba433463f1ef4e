/*
 * A subscript node with a base slot and then a subscript slot, each a fresh empty row by default.
 */
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Msub为【下标】节点：底数和下标
    /// </summary>
    public class Msub : MathStructure
    {
        public Msub() : this(new Mrow(), new Mrow())
        {
        }

        public Msub(MathBase baseContent, MathBase subscript) : base(baseContent, subscript)
        {
        }

        /// <summary>
        /// It keeps MathStructure's default up and down order, unlike Msup.
        /// </summary>
        public override VathBase BuildVath()
        {
            return new Vsub(Contents.Select(BuildVathCore).ToList());
        }
    }
}
