/*
 * Tests of the document model: merging runs and undoing the merge, splitting a run that holds an
 * operator, an Mrow taking over and giving back a row's sons, the order of caret anchors and
 * vertical caret movement in structures, and round trips through MathHelper's serializer and
 * deserializer, including the rows it adds to plain MathML.
 */
using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Utils;
using Xunit;
using static Sytazo.Windows.MathEditor.Tests.Formula;

namespace Sytazo.Windows.MathEditor.Tests
{
    public class DocumentModelTests
    {
        [Fact]
        public void RunsOfOneKindMergeAndTheMergeUndoes()
        {
            var left = new Mn("12");
            var right = new Mn("3");
            var row = Row(left, right);
            // ToList copies the nodes now, because Merge moves them into left and the undo
            // operation needs the original list.
            var moved = right.Contents.ToList();

            // Merge appends right's contents to left, "12" plus "3" giving "123", and takes right
            // out of the row.
            Assert.True(left.Merge(right));
            Assert.Equal("123", Text(left));
            Assert.Equal(new IMath[] { left }, row.Contents);

            // The undo is built from the same left, right and moved nodes: right comes back after
            // left, each run gets its own text back, and the moved node's father is right again.
            new MergeOperation(left, right, moved).Undo();
            Assert.Equal(new IMath[] { left, right }, row.Contents);
            Assert.Equal("12", Text(left));
            Assert.Equal("3", Text(right));
            Assert.Same(right, moved[0].Father);
        }

        [Fact]
        public void AnOperatorInsideARunSplitsItAndAnotherKindDoesNotMerge()
        {
            var number = new Mn("12");
            Assert.False(number.IsNeedSplit());
            number.Contents.Insert(1, new Mo("+"));
            // An operator inside the run makes IsNeedSplit report true.
            Assert.True(number.IsNeedSplit());

            var identifier = new Mi("x");
            var row = Row(new Mn("1"), identifier);
            // A number and an identifier do not merge: Merge returns false and nothing moves.
            Assert.False(((ISplitMerge) row.Contents[0]).Merge(identifier));
            Assert.Equal(2, row.Contents.Count);
            Assert.Same(row, identifier.Father);
        }

        [Fact]
        public void ARowTakesThePlaceOfItsSonsAndGivesThemBack()
        {
            var plus = new Mo("+");
            var x = new Mi("x");
            var one = new Mn("1");
            var father = Row(plus, x, one);
            // Typed as the interface so that its insert and remove members are the ones called.
            ICaretAnchor row = new Mrow();

            // The row takes the place of x and one in their father and becomes their father.
            row.InsertCaretAnchor(new List<IMath>() { x, one });
            Assert.Equal(new IMath[] { plus, row }, father.Contents);
            Assert.Same(father, row.Father);
            Assert.Same(row, x.Father);

            // Removing gives the sons back in order, at the row's place, and leaves the row empty.
            Assert.Equal(new IMath[] { x, one }, row.RemoveCaretAnchor());
            Assert.Equal(new IMath[] { plus, x, one }, father.Contents);
            Assert.Same(father, x.Father);
            Assert.Same(father, one.Father);
            Assert.Empty(row.Contents);
        }

        [Fact]
        public void StructuresListTheirAnchorsInCaretOrder()
        {
            var body = new Mrow();
            var index = new Mrow();
            // The anchors come index first, although the constructor takes the body first.
            Assert.Equal(new IMath[] { index, body }, new Mroot(body, index).GetCaretAnchors());

            var sub = new Mrow();
            var sup = new Mrow();
            // Only sub and sup are listed; the integral operator base is not.
            Assert.Equal(new IMath[] { sub, sup }, new Msubsup(new Mo(OperatorSymbols.IntegrateCommand), sub, sup).GetCaretAnchors());

            var table = new Mtable(new Mtr(new Mtd(), new Mtd()), new Mtr(new Mtd()));
            // The cells are the first content of each Mtd, read row by row: cells 0 and 1 in the
            // first Mtr, cell 2 in the second.
            var cells = table.Contents.SelectMany(tr => tr.Contents).Select(td => td.Contents[0]).ToList();
            Assert.Equal(cells, table.GetCaretAnchors());
            // Down from cell 1, in the second column, reaches cell 2, the only cell of the next
            // row; up from cell 2 reaches cell 0.
            Assert.Same(cells[2], table.GetCaretAnchorForVerticalMovement(VerticalDirection.Down, cells[1]));
            Assert.Same(cells[0], table.GetCaretAnchorForVerticalMovement(VerticalDirection.Up, cells[2]));
            // A single row has no row below it, so it returns null.
            Assert.Null(table.Contents[0].GetCaretAnchorForVerticalMovement(VerticalDirection.Down, cells[0]));
        }

        [Fact]
        public void UpAndDownFollowTheStructuresLayout()
        {
            var fraction = new Mfrac();
            var numerator = fraction.Contents[0];
            var denominator = fraction.Contents[1];
            Assert.Same(denominator, fraction.GetCaretAnchorForVerticalMovement(VerticalDirection.Down, numerator));
            Assert.Same(numerator, fraction.GetCaretAnchorForVerticalMovement(VerticalDirection.Up, denominator));
            // Up from the numerator has nowhere to go, so it returns null.
            Assert.Null(fraction.GetCaretAnchorForVerticalMovement(VerticalDirection.Up, numerator));

            var scripts = new Msubsup();
            var baseRow = scripts.Contents[0];
            var sub = scripts.Contents[1];
            var sup = scripts.Contents[2];
            // From the base, up reaches sup and down reaches sub; sub and sup then lead to each
            // other, and up from sup gives null.
            Assert.Same(sup, scripts.GetCaretAnchorForVerticalMovement(VerticalDirection.Up, baseRow));
            Assert.Same(sub, scripts.GetCaretAnchorForVerticalMovement(VerticalDirection.Down, baseRow));
            Assert.Same(sup, scripts.GetCaretAnchorForVerticalMovement(VerticalDirection.Up, sub));
            Assert.Same(sub, scripts.GetCaretAnchorForVerticalMovement(VerticalDirection.Down, sup));
            Assert.Null(scripts.GetCaretAnchorForVerticalMovement(VerticalDirection.Up, sup));

            var power = new Msup();
            Assert.Same(power.Contents[1], power.GetCaretAnchorForVerticalMovement(VerticalDirection.Up, power.Contents[0]));
            // An Msup has no sub, so down from its base gives null.
            Assert.Null(power.GetCaretAnchorForVerticalMovement(VerticalDirection.Down, power.Contents[0]));
        }

        [Fact]
        public void EveryStructureSurvivesSerializingAndDeserializing()
        {
            // The fence carries an open attribute of "{" around a table with rows of different
            // lengths.
            var fence = new Mfenced(new Mtable(new Mtr(new Mtd(), new Mtd()), new Mtr(new Mtd())));
            fence.AddMAttribute(new Amstyle(MAttributeString.Open, "{"));
            var math = Of(
                new Mn("12"), new Mo("<"), new Mtext("中"),
                new Msup(Row(new Mi("x"), new Mo("+")), new Mrow()),
                new Msub(new Mrow(), Row(new Mn("1"), new Mo("-"))),
                new Msubsup(new Mo(OperatorSymbols.IntegrateCommand), new Mrow(), new Mrow()),
                new Mfrac(new Mrow(), new Mrow()),
                new Msqrt(Row(new Mo("-"), new Mn("2"))),
                new Mroot(new Mrow(), Row(new Mn("3"), new Mo("!"))),
                new Mover(new Mrow(), new Mo(OperatorSymbols.Hat)),
                new Munder(new Mo("lim"), Row(new Mi("x"), new Mo(OperatorSymbols.ArrowRight))),
                new Munderover(new Mo(OperatorSymbols.SumCommand), new Mrow(), new Mrow()),
                new Mi("log"), new MLog(),
                fence);

            var text = MathHelper.Serializer(math);
            // The less-than sign of an operator is written escaped.
            Assert.Contains("<mo>&lt;</mo>", text);
            var read = MathHelper.Deserializer(text);

            Assert.IsType<Math>(read);
            // Serializing the read tree again gives the same text, so every structure, attribute
            // and non-ASCII text survives the round trip.
            Assert.Equal(text, MathHelper.Serializer(read));
            // The operator's stored text goes through Escaper.StrFilter before it is compared with
            // the plain character.
            Assert.Equal("<", Escaper.StrFilter(((Mo) read.Contents[0].Contents[1]).Text));

            // An operator of several characters keeps its markup characters escaped.
            var operators = MathHelper.Serializer(MathHelper.Deserializer("<math><mo>&lt;=</mo><mo>&amp;&amp;</mo></math>"));
            Assert.Contains("<mo>&lt;=</mo><mo>&amp;&amp;</mo>", operators);
            var operatorsRead = MathHelper.Deserializer(operators);
            Assert.Equal(operators, MathHelper.Serializer(operatorsRead));
            // Both multi-character operators read back to the same escaped form, and the first one
            // filters to "<=".
            Assert.Equal("<=", Escaper.StrFilter(((Mo) operatorsRead.Contents[0].Contents[0]).Text));
        }

        [Fact]
        public void PlainMathMLGetsTheRowsThatTheCaretNeeds()
        {
            var operatorOnly = MathHelper.Deserializer("<math><mo>+</mo></math>");
            // A lone operator and a lone fraction at the top are each wrapped in an Mrow.
            Assert.IsType<Mo>(Assert.IsType<Mrow>(operatorOnly.Contents.Single()).Contents.Single());
            var fraction = MathHelper.Deserializer("<math><mfrac><mn>1</mn><mn>2</mn></mfrac></math>");
            Assert.IsType<Mfrac>(Assert.IsType<Mrow>(fraction.Contents.Single()).Contents.Single());

            // A fragment whose top element is msqrt or mtd comes back as that element, with its
            // children gathered into one Mrow whose father is that element.
            var root = MathHelper.Deserializer("<msqrt><mn>2</mn><mi>x</mi></msqrt>");
            Assert.Equal(2, Assert.IsType<Mrow>(root.Contents.Single()).Contents.Count);
            var cell = MathHelper.Deserializer("<mtd><mn>2</mn><mo>+</mo><mi>x</mi></mtd>");
            Assert.Equal(3, Assert.IsType<Mrow>(cell.Contents.Single()).Contents.Count);
            Assert.Same(cell, cell.Contents[0].Father);
        }
    }
}
