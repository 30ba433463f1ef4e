using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// MLog为【对数】节点（紧跟在log之后）：作为下标的底数，然后是真数
    /// </summary>
    public class MLog : MathBase
    {
        public MLog() : this(new Mrow(), new Mrow())
        {
        }

        public MLog(MathBase baseContent, MathBase argument)
        {
            this.AddContents(new List<IMath>() { baseContent, argument });
        }

        public override List<IMath> GetCaretAnchors()
        {
            return Contents.Where(c => c is ICaretAnchor).ToList();
        }

        /// <summary>
        /// The argument stands above the lowered base, the reverse of the anchor order.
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
            return new Vlog(Contents.Select(BuildVathCore).ToList());
        }
    }
}
