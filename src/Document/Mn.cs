/*
 * A number run in which each character, digit or point, is its own Matom. It merges only with
 * another Mn, so a digit never joins an identifier.
 */
using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Mn为【数字】节点，连续输入的数字和小数点
    /// </summary>
    public class Mn : MathToken
    {
        /// <summary>
        /// Example: "3.14" gives four Matoms: "3", ".", "1" and "4".
        /// </summary>
        public Mn(string text) : base(ToAtoms(text))
        {
        }

        public Mn(MathBase content) : base(new List<MathBase>() { content })
        {
        }

        public Mn(List<MathBase> contents) : base(contents)
        {
        }

        /// <summary>
        /// Returns an Mn, so a rebuilt run keeps the number kind; each element must be a MathBase.
        /// </summary>
        public override IMath NewInstance(List<IMath> maths)
        {
            return new Mn(maths.Cast<MathBase>().ToList());
        }

        public override VathBase BuildVath()
        {
            return new Vn(Contents.Select(BuildVathCore).ToList());
        }
    }
}
