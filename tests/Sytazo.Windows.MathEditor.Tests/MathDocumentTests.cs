/*
 * Tests MathDocument edits on the root row of a fresh document: inserting, removing, moving an
 * element into and out of a superscript base, flattening nested rows, and replacing the whole
 * formula. Inserts and removals leave the given position's index alone and record the caret to
 * move to, which GetNewPosition returns. Moves and flattening update the position itself. The
 * operations these edits return are undone or redone to check that contents and Father links come
 * back.
 */
using System.Collections.Generic;
using System.Windows.Documents;
using Sytazo.Documents;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Editing;
using Xunit;
using static Sytazo.Windows.MathEditor.Tests.Formula;

namespace Sytazo.Windows.MathEditor.Tests
{
    public class MathDocumentTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test starts from a new document whose
        /// root row is empty.
        /// </summary>
        private readonly MathDocument _document = new MathDocument();

        private IMath Row => _document.Math.Contents[0];

        [Fact]
        public void AnInsertIsPendingOnItsPositionUntilTheNextEdit()
        {
            var one = new Mn("1");
            var plus = new Mo("+");
            var x = new Mi("x");
            // Index -1 is the caret before the first element; index i stands behind the element at
            // i.
            var position = At(Row, -1);

            _document.Insert(position, new List<IMath>() { one, plus, x });
            Assert.Equal(new IMath[] { one, plus, x }, Row.Contents);
            Assert.Same(Row, x.Father);
            // The insert leaves the position's own index alone. The pending caret goes behind the
            // last inserted element: -1 + 3 = 2.
            Assert.Equal(-1, position.CurrentIndex);
            Assert.Equal(2, position.GetNewPosition().CurrentIndex);

            // The undo of a forward delete: put back, then stand where the caret stood.
            var before = At(Row, 0);
            _document.Insert(position, new Mn("2"));
            position.SetNewPosition(before);
            Assert.Equal(0, position.GetNewPosition().CurrentIndex);
        }

        [Fact]
        public void RemovesThroughOnePositionTakeConsecutiveElements()
        {
            var one = new Mn("1");
            var plus = new Mo("+");
            var x = new Mi("x");
            var equal = new Mo("=");
            _document.Insert(At(Row, -1), new List<IMath>() { one, plus, x, equal });

            // A backward remove takes the element the caret stands behind: x at index 2. The
            // second remove works from the caret the first one left, index 1, so it takes plus and
            // leaves the caret at 0, behind one.
            var backward = At(Row, 2);
            Assert.Same(x, _document.Remove(backward));
            Assert.Same(plus, _document.Remove(backward));
            Assert.Equal(0, backward.GetNewPosition().CurrentIndex);
            Assert.Equal(LogicalDirection.Backward, backward.DeleteDirection);

            // A forward remove takes the element after the caret, and the caret stays at -1. After
            // one goes, equal has moved up to index 0, so it goes next.
            var forward = At(Row, -1);
            Assert.Same(one, _document.Remove(forward, LogicalDirection.Forward));
            Assert.Same(equal, _document.Remove(forward, LogicalDirection.Forward));
            Assert.Equal(-1, forward.GetNewPosition().CurrentIndex);
            Assert.Empty(Row.Contents);
        }

        [Fact]
        public void APowerBoxTakesTheElementBeforeItAndGivesItBackForAnEdit()
        {
            var box = PowerBox();
            // The base row is empty until an element is moved in.
            var baseRow = box.Contents[0];
            _document.Insert(At(Row, -1), box);
            var x = new Mi("x");
            var position = At(Row, -1);
            _document.Insert(position, x);

            // Moves x, the element before the box, into the box's base. The result is wrapped in a
            // CombinationOperation further down so it can be undone.
            var moveIn = _document.MoveinBaseofScript(position);
            Assert.Equal(new IMath[] { box }, Row.Contents);
            Assert.Equal(new IMath[] { x }, baseRow.Contents);
            Assert.Same(baseRow, x.Father);
            // The caret behind x stays behind it, now in the base.
            Assert.Same(baseRow, position.CurrentMathRow);
            Assert.Equal(0, position.CurrentIndex);

            var one = new Mn("1");
            _document.Insert(At(Row, -1), one);
            var behindBox = At(Row, 1);
            // x comes back out of the base before the box, which shifts the box to index 2. The
            // caret moves with it and stays behind the box.
            var moveOut = _document.MoveoutBaseofScript(behindBox);
            Assert.Equal(new IMath[] { one, x, box }, Row.Contents);
            Assert.Equal(2, behindBox.CurrentIndex);

            new CombinationOperation(moveOut).Undo();
            Assert.Equal(new IMath[] { one, box }, Row.Contents);
            Assert.Same(baseRow, x.Father);
            // Editing the list directly rather than through the document brings the row back to
            // [box], the state the move-in left, so that move can be undone.
            Row.Contents.Remove(one);
            new CombinationOperation(moveIn).Undo();
            Assert.Equal(new IMath[] { x, box }, Row.Contents);
            Assert.Empty(baseRow.Contents);
            Assert.Same(Row, x.Father);
        }

        [Fact]
        public void ARowInARowIsFlattenedAndTheFlatteningUndoes()
        {
            var plus = new Mo("+");
            var inner = Row(new Mn("1"), new Mi("x"));
            _document.Insert(At(Row, -1), new List<IMath>() { plus, inner });
            // Behind index 0 stands plus, which is not a row, so nothing is flattened and no
            // operation is returned.
            Assert.Null(_document.RemoveNestMrow(At(Row, 0)));

            // Behind the row, as when the last line of a table is left: behind its last element.
            var behind = At(Row, 1);
            // The caret behind inner ends up behind x, the last of plus, 1, x, at index 2.
            var flattening = _document.RemoveNestMrow(behind);
            Assert.Equal(3, Row.Contents.Count);
            Assert.Same(Row, behind.CurrentMathRow);
            Assert.Equal(2, behind.CurrentIndex);
            flattening.Undo();

            // The caret stands inside inner behind 1. After flattening, that 1 lands at Row index
            // 1, so the caret becomes 1.
            var position = At(inner, 0);
            var operation = _document.RemoveNestMrow(position);
            Assert.Equal(3, Row.Contents.Count);
            Assert.Same(Row, Row.Contents[1].Father);
            Assert.Same(Row, position.CurrentMathRow);
            Assert.Equal(1, position.CurrentIndex);

            operation.Undo();
            Assert.Equal(new IMath[] { plus, inner }, Row.Contents);
            Assert.Equal(2, inner.Contents.Count);
            Assert.Same(inner, inner.Contents[0].Father);

            // An empty row, as two lines leave when they merge, goes back to its place.
            var empty = new Mrow();
            _document.Insert(At(Row, 0), empty);
            var emptyPosition = At(empty, -1);
            var removal = _document.RemoveNestMrow(emptyPosition);
            Assert.Equal(new IMath[] { plus, inner }, Row.Contents);
            // The caret from inside the removed empty row goes to where the row stood, behind plus
            // at index 0.
            Assert.Equal(0, emptyPosition.CurrentIndex);
            removal.Undo();
            Assert.Equal(new IMath[] { plus, empty, inner }, Row.Contents);
            removal.Redo();
            Assert.Equal(new IMath[] { plus, inner }, Row.Contents);
        }

        [Fact]
        public void MathTextReadsBackAndTellsWhereTheCaretGoes()
        {
            MathPosition changed = null;
            _document.DocumentChanged += (sender, position) => changed = position;
            var text = MathHelper.Serializer(Of(new Mn("1"), new Mo("+"), new Mfrac(Row(new Mi("x"), new Mo("-")), new Mrow())));

            // Parsing the text raises DocumentChanged with the caret at the start of the new root
            // row.
            _document.MathText = text;
            Assert.Equal(text, _document.MathText);
            Assert.Same(Row, changed.CurrentMathRow);
            Assert.Equal(-1, changed.CurrentIndex);

            _document.MathText = null;
            Assert.Empty(Row.Contents);
            _document.MathText = "";
            Assert.Empty(Row.Contents);

            var math = new Math();
            var caret = At(math.Contents[0], -1);
            // SetMath raises DocumentChanged with the very caret it was given.
            _document.SetMath(math, caret);
            Assert.Same(math, _document.Math);
            Assert.Same(caret, changed);
        }
    }
}
