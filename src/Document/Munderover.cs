/*
 * An under-over node with three slots in the order base, upper, lower. It keeps the default caret
 * order and renders its slots through Vunderover.
 */
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Munderover为【上下方】节点：底、上方、下方（第1个为上方，第2个为下方）
    /// </summary>
    public class Munderover : MathStructure
    {
        public Munderover(MathBase baseContent, MathBase upper, MathBase lower) : base(baseContent, upper, lower)
        {
        }

        public override VathBase BuildVath()
        {
            return new Vunderover(Contents.Select(BuildVathCore).ToList());
        }
    }
}
