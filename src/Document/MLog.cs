/*
 * A logarithm node with two slots, the base and then the argument, each a fresh empty row unless
 * given. Up moves the caret into the argument and down into the base.
 */
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// MLog为【对数】节点（紧跟在log之后）：作为下标的底数，然后是真数
    /// </summary>
    public class MLog : MathStructure
    {
        public MLog() : this(new Mrow(), new Mrow())
        {
        }

        public MLog(MathBase baseContent, MathBase argument) : base(baseContent, argument)
        {
        }

        /// <summary>
        /// The argument stands above the lowered base.
        /// </summary>
        protected override bool IsSecondAbove => true;

        public override VathBase BuildVath()
        {
            // Each slot is rendered in stored order, base before argument, and the list goes to
            // Vlog.
            return new Vlog(Contents.Select(BuildVathCore).ToList());
        }
    }
}
