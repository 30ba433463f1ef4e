/*
 * An identifier run in which each character is its own Matom. It merges only with another Mi,
 * because MathToken compares exact types.
 */
using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Mi为【标识符】节点，连续输入的字母
    /// </summary>
    public class Mi : MathToken
    {
        /// <summary>
        /// Example: "ab" gives two Matoms, "a" and "b"; an empty string gives an empty run.
        /// </summary>
        public Mi(string text) : base(ToAtoms(text))
        {
        }

        public Mi(MathBase content) : base(new List<MathBase>() { content })
        {
        }

        public Mi(List<MathBase> contents) : base(contents)
        {
        }

        /// <summary>
        /// Rebuilds an Mi from the elements given; each must be a MathBase or the cast throws.
        /// </summary>
        public override IMath NewInstance(List<IMath> maths)
        {
            return new Mi(maths.Cast<MathBase>().ToList());
        }

        public override VathBase BuildVath()
        {
            return new Vi(Contents.Select(BuildVathCore).ToList());
        }
    }
}
