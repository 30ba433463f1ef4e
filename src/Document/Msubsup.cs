using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Msubsup为【上下标】节点：底数、下标和上标；底数为Mo时（积分、排列组合）不是光标锚点
    /// </summary>
    public class Msubsup : MathStructure
    {
        public Msubsup() : this(new Mrow(), new Mrow(), new Mrow())
        {
        }

        public Msubsup(MathBase baseContent, MathBase subscript, MathBase superscript) : base(baseContent, subscript, superscript)
        {
        }

        /// <summary>
        /// The superscript (the third child) is above the base and the subscript.
        /// </summary>
        protected override IMath GetCaretAnchorByDirectionUp(int currentCaretAnchorIndex)
        {
            return GetCaretAnchors()[currentCaretAnchorIndex] == Contents[2] ? null : Contents[2] as ICaretAnchor;
        }

        /// <summary>
        /// The subscript (the second child) is below the base and the superscript.
        /// </summary>
        protected override IMath GetCaretAnchorByDirectionDown(int currentCaretAnchorIndex)
        {
            return GetCaretAnchors()[currentCaretAnchorIndex] == Contents[1] ? null : Contents[1] as ICaretAnchor;
        }

        public override VathBase BuildVath()
        {
            return new Vsubsup(Contents.Select(BuildVathCore).ToList());
        }
    }
}
