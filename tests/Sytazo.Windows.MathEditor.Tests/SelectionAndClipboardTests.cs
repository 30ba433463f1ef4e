/*
 * Tests the selection and clipboard helpers on small formulas. A caret is stored and rebuilt in a
 * copy of its formula. A tree marked with two carets is split to find what lies between them.
 * Copied formulas round-trip through JSON, and atom lists become text. Rebuilt elements are
 * compared to the originals through MathHelper.Serializer.
 */
using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Selection.EditHandler;
using Sytazo.Windows.MathEditor.Selection.Handler;
using Sytazo.Windows.MathEditor.Selection.Helper;
using Sytazo.Windows.MathEditor.Selection.TreeBuilder;
using Xunit;
using static Sytazo.Windows.MathEditor.Tests.Formula;

namespace Sytazo.Windows.MathEditor.Tests
{
    public class SelectionAndClipboardTests
    {
        [Fact]
        public void APositionIsStoredAndFoundAgainInACopyOfItsFormula()
        {
            var numerator = Row(new Mi("x"), new Mo("+"));
            var math = Of(new Mn("12"), new Mfrac(numerator, new Mrow()));

            // Only a position is given, yet the status stores a copy of the whole formula as Root.
            var status = MathPositionStatus.BuildStatus(At(numerator, 1));
            var position = MathPositionStatus.BuildPosition(status);

            Assert.Equal(1, position.CurrentIndex);
            Assert.NotSame(numerator, position.CurrentMathRow);
            Assert.Equal(MathHelper.Serializer(numerator), MathHelper.Serializer(position.CurrentMathRow));
            Assert.Equal(MathHelper.Serializer(math), MathHelper.Serializer(status.Root));
            // The first entry of ToMathTree is the stored Root, so the rebuilt row sits inside
            // that copy.
            Assert.Same(status.Root, MathHelper.ToMathTree(position.CurrentMathRow)[0]);
        }

        [Fact]
        public void TheSelectionIsWhatLiesBetweenTwoPositions()
        {
            var plus = new Mo("+");
            var x = new Mi("x");
            var number = new Mn("123");
            var math = Of(new Mn("1"), plus, x, new Mo("="), number);
            // The elements at indices 1 and 2, plus and x, lie between positions 0 and 2.
            var row = math.Contents[0];

            // The later position may come first.
            Assert.Equal(new IMath[] { plus, x }, Select(math, At(row, 2), At(row, 0)));
            // Inside a number the positions index its contents, so 0 to 2 selects all of its
            // contents except the first.
            Assert.Equal(number.Contents.Skip(1), Select(math, At(number, 0), At(number, 2)));
        }

        [Fact]
        public void FormulasGoToTheClipboardAsJsonAndAtomsAsText()
        {
            var maths = new List<IMath>() { new Mfrac(Row(new Mn("1"), new Mo("+")), new Mrow()), new Mo("<") };

            var content = MultiMathSelectionCopyDataHelper.Serializer(maths);
            Assert.True(MultiMathSelectionCopyDataHelper.TryDeserializer(content, out var read));
            Assert.Equal(maths.Select(MathHelper.Serializer), read.Select(MathHelper.Serializer));

            // Text that is not JSON fails and still returns an empty list. Blank text fails too.
            Assert.False(MultiMathSelectionCopyDataHelper.TryDeserializer("{ not json", out read));
            Assert.Empty(read);
            Assert.False(MultiMathSelectionCopyDataHelper.TryDeserializer(" ", out read));

            var number = new Mn("12");
            // Atoms join into text. A list that holds the Mn itself rather than its atoms is
            // refused.
            Assert.True(InsertMathHandler.TryBuildTextFromAtomElement(new List<IMath>(number.Contents) { new Mo("<") }, out var text));
            Assert.Equal("12<", text);
            Assert.False(InsertMathHandler.TryBuildTextFromAtomElement(new List<IMath>() { number }, out _));
        }

        private static List<object> Select(IMath math, MathPosition start, MathPosition end)
        {
            // Marks the formula with both carets, then separates the subtree between them and
            // returns each node's content.
            var tree = FormulaTreeBuilderProvider.BuildDocumentWithCaretPosition(math, start, end);
            return new SubtreeSeparateHandler().Separate(tree).Select(node => node.Content).ToList();
        }
    }
}
