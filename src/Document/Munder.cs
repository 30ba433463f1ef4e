using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Munder为【下方】节点：底和下方的内容或重音符号（Mo）
    /// </summary>
    public class Munder : MathStructure
    {
        /// <summary>
        /// The attribute that marks the under part as an accent stretched under the base.
        /// </summary>
        internal const string AccentUnder = "accentunder";

        public Munder(MathBase baseContent, MathBase underscript) : base(baseContent, underscript)
        {
        }

        public Munder(MathBase baseContent, MathBase underscript, bool accentUnder) : this(baseContent, underscript)
        {
            if (accentUnder)
            {
                AddMAttribute(new Amstyle(AccentUnder, "true"));
            }
        }

        public override VathBase BuildVath()
        {
            return new Vunder(Contents.Select(BuildVathCore).ToList());
        }
    }
}
