using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Mover为【上方】节点：底和上方的内容或重音符号（Mo）
    /// </summary>
    public class Mover : MathBase
    {
        public Mover(MathBase baseContent, MathBase overscript)
        {
            this.AddContents(new List<IMath>() { baseContent, overscript });
        }

        public override List<IMath> GetCaretAnchors()
        {
            return Contents.Where(c => c is ICaretAnchor).ToList();
        }

        /// <summary>
        /// The over part stands above the base, the reverse of the anchor order.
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
            return new Vover(Contents.Select(BuildVathCore).ToList());
        }
    }
}
