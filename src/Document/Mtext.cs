/*
 * A text run built like the other token kinds, with one Matom per character. It merges only with
 * another Mtext, since MathToken compares exact types.
 */
using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Mtext为【文本】节点，空格、中文和其他非Ascii字符
    /// </summary>
    public class Mtext : MathToken
    {
        /// <summary>
        /// Example: "x y" gives three Matoms, and the space is one of them.
        /// </summary>
        public Mtext(string text) : base(ToAtoms(text))
        {
        }

        public Mtext(MathBase content) : base(new List<MathBase>() { content })
        {
        }

        public Mtext(List<MathBase> contents) : base(contents)
        {
        }

        /// <summary>
        /// Returns an Mtext, so a rebuilt run keeps the text kind; each element must be a MathBase.
        /// </summary>
        public override IMath NewInstance(List<IMath> maths)
        {
            return new Mtext(maths.Cast<MathBase>().ToList());
        }

        public override VathBase BuildVath()
        {
            return new Vtext(Contents.Select(BuildVathCore).ToList());
        }
    }
}
