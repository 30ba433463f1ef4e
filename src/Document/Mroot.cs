using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Mroot为【根式】节点：被开方数和根指数
    /// </summary>
    public class Mroot : MathStructure
    {
        public Mroot() : this(new Mrow(), new Mrow())
        {
        }

        public Mroot(MathBase body, MathBase index) : base(body, index)
        {
        }

        /// <summary>
        /// The index comes first: it stands left of the body, up in the radical's crook.
        /// </summary>
        public override List<IMath> GetCaretAnchors()
        {
            return new List<IMath>() { Contents[1], Contents[0] }.Where(c => c is ICaretAnchor).ToList();
        }

        public override VathBase BuildVath()
        {
            return new Vroot(Contents.Select(BuildVathCore).ToList());
        }
    }
}
