using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Tests
{
    /// <summary>
    /// Short ways to write the formulas the tests edit.
    /// </summary>
    internal static class Formula
    {
        public static Mrow Row(params MathBase[] contents) => new Mrow(contents.ToList());

        public static Math Of(params MathBase[] contents) => new Math(contents.ToList());

        public static MathPosition At(IMath row, int index) => new MathPosition() { CurrentMathRow = row, CurrentIndex = index };

        /// <summary>
        /// The superscript that PowerCommand inserts: its base takes the element before it.
        /// </summary>
        public static Msup PowerBox()
        {
            var box = new Msup();
            box.AddMAttribute(new Amstyle(MAttributeString.MaxSize, MAttributeString.NoMathSpace));
            return box;
        }

        public static string Text(IMath run) => string.Concat(run.Contents.Cast<Matom>().Select(atom => atom.Text));
    }
}
