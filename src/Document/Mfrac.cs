/*
 * A fraction node with a numerator slot and a denominator slot, each a fresh empty row unless
 * given.
 */
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Mfrac为【分数】节点：分子在上，分母在下；属性bevelled为斜分数
    /// </summary>
    public class Mfrac : MathStructure
    {
        public Mfrac() : this(new Mrow(), new Mrow())
        {
        }

        public Mfrac(MathBase numerator, MathBase denominator) : base(numerator, denominator)
        {
        }

        /// <summary>
        /// The two slots render in stored order, numerator first, through Vfrac.
        /// </summary>
        public override VathBase BuildVath()
        {
            return new Vfrac(Contents.Select(BuildVathCore).ToList());
        }
    }
}
