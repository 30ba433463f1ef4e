/*
 * An operator or symbol held as a single atom. Its text passes through Escaper.StrFilter before Vo
 * renders it.
 */
using Sytazo.Windows.MathEditor.Render;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Mo为【运算符】节点，一个运算符或符号
    /// </summary>
    public class Mo : Matom
    {
        public Mo(string text) : base(text)
        {
        }

        public override VathBase BuildVath()
        {
            return new Vo(Escaper.StrFilter(Text));
        }
    }
}
