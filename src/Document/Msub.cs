using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Msub为【下标】节点：底数和下标
    /// </summary>
    public class Msub : MathBase
    {
        public Msub() : this(new Mrow(), new Mrow())
        {
        }

        public Msub(MathBase baseContent, MathBase subscript)
        {
            this.AddContents(new List<IMath>() { baseContent, subscript });
        }

        public override List<IMath> GetCaretAnchors()
        {
            return Contents.Where(c => c is ICaretAnchor).ToList();
        }

        public override bool IsEnterEnable => false;

        public override VathBase BuildVath()
        {
            return new Vsub(Contents.Select(BuildVathCore).ToList());
        }
    }
}
