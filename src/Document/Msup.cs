/*
 * A superscript node with a base slot and then a superscript slot. When marked
 * maxsize=nomathspace, MathDocument treats it as a power box whose empty base takes the element in
 * front of it.
 */
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Msup为【上标】节点：底数和上标
    /// </summary>
    public class Msup : MathStructure
    {
        public Msup() : this(new Mrow(), new Mrow())
        {
        }

        /// <summary>
        /// Up from the base goes to the superscript, and down from the superscript goes to the
        /// base.
        /// </summary>
        public Msup(MathBase baseContent, MathBase superscript) : base(baseContent, superscript)
        {
        }

        /// <summary>
        /// The superscript stands above the base.
        /// </summary>
        protected override bool IsSecondAbove => true;

        public override VathBase BuildVath()
        {
            return new Vsup(Contents.Select(BuildVathCore).ToList());
        }
    }
}
