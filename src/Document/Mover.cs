using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Mover为【上方】节点：底和上方的内容或重音符号（Mo）
    /// </summary>
    public class Mover : MathStructure
    {
        public Mover(MathBase baseContent, MathBase overscript) : base(baseContent, overscript)
        {
        }

        /// <summary>
        /// The over part stands above the base.
        /// </summary>
        protected override bool IsSecondAbove => true;

        public override VathBase BuildVath()
        {
            return new Vover(Contents.Select(BuildVathCore).ToList());
        }
    }
}
