/*
 * Tests two editing rules: MathPosition.IsLegal rejecting caret positions at the edges of runs,
 * power boxes, dotted symbols and tables while reporting a direction for each, and MathHelper
 * finding nodes by a colour attribute, with AddMathAttributeOperation's undo removing that colour.
 */
using System.Windows.Documents;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Utils;
using Xunit;
using static Sytazo.Windows.MathEditor.Tests.Formula;

namespace Sytazo.Windows.MathEditor.Tests
{
    public class EditingRuleTests
    {
        [Fact]
        public void TheCaretIsKeptOffTheEdgesOfRunsPowerBoxesDottedSymbolsAndTables()
        {
            var run = new Mn("12");
            var row = Of(run, new Mo("+"), PowerBox()).Contents[0];
            // Around the two-digit run, position -1 is rejected with Backward and 1 with Forward,
            // while 0 is accepted.
            AssertIllegal(At(run, -1), LogicalDirection.Backward);
            AssertIllegal(At(run, 1), LogicalDirection.Forward);
            Assert.True(At(run, 0).IsLegal());
            // In the row, position 1 is rejected with Forward while position 2 is accepted.
            AssertIllegal(At(row, 1), LogicalDirection.Forward);
            Assert.True(At(row, 2).IsLegal());

            var dotted = new Mover(new Mn("2"), new Mo(OperatorSymbols.Dot));
            dotted.AddMAttribute(new Amstyle(MAttributeString.MinSize, MAttributeString.SingleSymbol));
            Of(dotted);
            AssertIllegal(At(dotted.Contents[0], -1), LogicalDirection.Backward);
            AssertIllegal(At(dotted.Contents[0], 0), LogicalDirection.Forward);

            var fence = new Mfenced(new Mtable(new Mtr(new Mtd())));
            Of(fence);
            // Inside the fence around the table, the directions are the reverse of the dotted
            // case: -1 gives Forward and 0 gives Backward.
            AssertIllegal(At(fence.Contents[0], -1), LogicalDirection.Forward);
            AssertIllegal(At(fence.Contents[0], 0), LogicalDirection.Backward);
        }

        [Fact]
        public void AColourIsFoundOnContainersAndItsUndoTakesItOff()
        {
            var x = new Mi("x");
            var math = Of(new Mn("1"), x);
            var colour = new Amstyle(MAttributeString.MathColor, "#FFFF0000");

            // The operation is created before the colour is added, and the colour is then added
            // directly, so only the Undo below takes it off.
            var operation = new AddMathAttributeOperation(x, colour);
            x.AddMAttribute(colour);
            x.Contents[0].AddMAttribute(colour);
            // Only x is found, although its first content carries the same colour.
            Assert.Equal(new IMath[] { x }, MathHelper.GetIMathsWithMAttribute(math, MAttributeString.MathColor));
            Assert.Equal(new IMath[] { x }, MathHelper.GetIMathsWithMAttribute(math, MAttributeString.MathColor, "#FFFF0000"));
            // Passing a value narrows the search, so a different colour finds nothing.
            Assert.Empty(MathHelper.GetIMathsWithMAttribute(math, MAttributeString.MathColor, "#FF0000FF"));

            operation.Undo();
            Assert.False(x.ContainMAttribute(MAttributeString.MathColor));
        }

        /// <summary>
        /// Checks both that the position is rejected and that IsLegal reports the expected
        /// direction.
        /// </summary>
        private static void AssertIllegal(MathPosition position, LogicalDirection expected)
        {
            Assert.False(position.IsLegal(out var direction));
            Assert.Equal(expected, direction);
        }
    }
}
