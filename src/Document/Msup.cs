using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Msup为【上标】节点：底数和上标
    /// </summary>
    public class Msup : MathBase
    {
        public Msup() : this(new Mrow(), new Mrow())
        {
        }

        public Msup(MathBase baseContent, MathBase superscript)
        {
            this.AddContents(new List<IMath>() { baseContent, superscript });
        }

        public override List<IMath> GetCaretAnchors()
        {
            return Contents.Where(c => c is ICaretAnchor).ToList();
        }

        /// <summary>
        /// The superscript stands above the base, the reverse of the anchor order.
        /// </summary>
        protected override IMath GetCaretAnchorByDirectionUp(int currentCaretAnchorIndex)
        {
            return GetCaretAnchors()[currentCaretAnchorIndex] == Contents[1] ? null : Contents[1] as ICaretAnchor;
        }

        protected override IMath GetCaretAnchorByDirectionDown(int currentCaretAnchorIndex)
        {
            return GetCaretAnchors()[currentCaretAnchorIndex] == Contents[0] ? null : Contents[0] as ICaretAnchor;
        }

        public override bool IsEnterEnable => false;

        public override VathBase BuildVath()
        {
            return new Vsup(Contents.Select(BuildVathCore).ToList());
        }
    }
}
