using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Msqrt为【平方根】节点
    /// </summary>
    public class Msqrt : MathBase
    {
        public Msqrt() : this(new Mrow())
        {
        }

        public Msqrt(MathBase body)
        {
            this.AddContents(new List<IMath>() { body });
        }

        public override List<IMath> GetCaretAnchors()
        {
            return Contents.Where(c => c is ICaretAnchor).ToList();
        }

        public override bool IsEnterEnable => false;

        public override VathBase BuildVath()
        {
            return new Vsqrt(Contents.Select(BuildVathCore).ToList());
        }
    }
}
