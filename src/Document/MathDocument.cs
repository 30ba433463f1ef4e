using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Sytazo.Documents;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// 数学公式文档：公式树和对它的编辑
    /// </summary>
    /// <remarks>
    /// Every edit goes through a <see cref="MathPosition"/>, which keeps the last edit done through
    /// it as pending. Insert and Remove first settle what is pending on the position (CurrentIndex
    /// and CurrentMathRow take the values of GetNewPosition() and the lists are emptied), then edit
    /// the row at that place and leave the edit pending in InsertMaths or RemoveMaths and
    /// DeleteDirection. So CurrentIndex still names the place of the edit, GetNewPosition() gives
    /// the place after it, several Removes through one position take consecutive elements, and
    /// SetNewPosition puts a position somewhere afresh. MoveoutBaseofScript, MoveinBaseofScript and
    /// RemoveNestMrow settle the position as well and carry it along with the elements they move,
    /// so a caller may assign CurrentIndex directly after them. The caret holds the very position it
    /// is given, so an edit through that position moves the caret.
    /// </remarks>
    public class MathDocument
    {
        private Math _math = new Math();

        /// <summary>
        /// The document changed as a whole or the caret has to go to the position given: the view
        /// is built again and the caret goes there.
        /// </summary>
        public event EventHandler<MathPosition> DocumentChanged;

        public Math Math => _math;

        public string MathText
        {
            get => MathHelper.Serializer(_math);
            set
            {
                var math = string.IsNullOrEmpty(value) ? new Math() : (Math) MathHelper.Deserializer(value);
                SetMath(math, new MathPosition() { CurrentMathRow = MathHelper.ToICaretAnchorTree(math).First() });
            }
        }

        public void SetMath(Math math, MathPosition position)
        {
            _math = math;
            UpdateCaret(position);
        }

        public void UpdateCaret(MathPosition position)
        {
            DocumentChanged?.Invoke(this, position);
        }

        public void Insert(MathPosition position, IMath math)
        {
            Insert(position, new List<IMath>() { math });
        }

        /// <summary>
        /// Inserts after the element the position stands behind; GetNewPosition() is then behind
        /// the last one inserted.
        /// </summary>
        public void Insert(MathPosition position, List<IMath> maths)
        {
            Settle(position);
            var row = position.CurrentMathRow;
            row.Contents.InsertRange(position.CurrentIndex + 1, maths);
            maths.ForEach(math => math.Father = row);
            position.InsertMaths.AddRange(maths);
        }

        /// <summary>
        /// Backward removes the element before the position, Forward the one after it. The removed
        /// element keeps its Father, so that an undo puts it back as it was.
        /// </summary>
        public IMath Remove(MathPosition position, LogicalDirection direction = LogicalDirection.Backward)
        {
            Settle(position);
            var row = position.CurrentMathRow;
            var index = direction == LogicalDirection.Backward ? position.CurrentIndex : position.CurrentIndex + 1;
            var math = row.Contents[index];
            row.Contents.RemoveAt(index);
            position.RemoveMaths.Add(math);
            position.DeleteDirection = direction;
            return math;
        }

        /// <summary>
        /// The bases of the power boxes in the row of the position go back into that row, in front
        /// of their box, so that they can merge with what was typed beside them.
        /// </summary>
        public List<IOperation> MoveoutBaseofScript(MathPosition position)
        {
            Settle(position);
            var operations = new List<IOperation>();
            var row = GetScriptRow(position);
            foreach (var box in row.Contents.Where(IsPowerBox).ToList())
            {
                if (!(box.Contents[0] is Mrow))
                {
                    ICaretAnchor baseRow = new Mrow();
                    var baseContents = new List<IMath>() { box.Contents[0] };
                    baseRow.InsertCaretAnchor(baseContents);
                    operations.Add(new EditCaretAnchorOperation(baseRow, baseContents, false));
                }

                var sons = box.Contents[0].Contents.ToList();
                if (!sons.Any())
                {
                    continue;
                }

                var index = row.Contents.IndexOf(box);
                if (position.CurrentMathRow == box.Contents[0])
                {
                    position.CurrentMathRow = row;
                    position.CurrentIndex += index;
                }
                else if (position.CurrentMathRow == row && position.CurrentIndex >= index)
                {
                    position.CurrentIndex += sons.Count;
                }

                var operation = new EditSingleSupOperation(sons, box, true);
                operation.Redo();
                operations.Add(operation);
            }

            return operations;
        }

        /// <summary>
        /// The element in front of each power box with an empty base in the row of the position
        /// goes into that base.
        /// </summary>
        public List<IOperation> MoveinBaseofScript(MathPosition position)
        {
            Settle(position);
            var operations = new List<IOperation>();
            var row = GetScriptRow(position);
            foreach (var box in row.Contents.Where(IsPowerBox).ToList())
            {
                var index = row.Contents.IndexOf(box);
                var baseRow = box.Contents[0];
                if (index < 1 || !(baseRow is Mrow) || baseRow.Contents.Any())
                {
                    continue;
                }

                // A caret behind the element, or in the empty base, ends up behind it in the base.
                if (position.CurrentMathRow == baseRow || position.CurrentMathRow == row && position.CurrentIndex == index - 1)
                {
                    position.CurrentMathRow = baseRow;
                    position.CurrentIndex = 0;
                }
                else if (position.CurrentMathRow == row && position.CurrentIndex >= index)
                {
                    position.CurrentIndex -= 1;
                }

                var operation = new EditSingleSupOperation(new List<IMath>() { row.Contents[index - 1] }, box, false);
                operation.Redo();
                operations.Add(operation);
            }

            return operations;
        }

        /// <summary>
        /// A row of the position, or a row the position stands right behind, that a row holds
        /// directly gives its elements to the outer row, and the position goes along; null when
        /// there is no such row.
        /// </summary>
        public IOperation RemoveNestMrow(MathPosition position)
        {
            Settle(position);
            if (position.CurrentMath is Mrow behind && behind.IsNeedRemove())
            {
                position.CurrentMathRow = behind;
                position.CurrentIndex = behind.Contents.Count - 1;
            }

            if (!(position.CurrentMathRow is Mrow row) || !row.IsNeedRemove())
            {
                return null;
            }

            var father = row.Father;
            var index = father.Contents.IndexOf(row);
            var sons = row.RemoveCaretAnchor();
            position.CurrentMathRow = father;
            position.CurrentIndex += index;
            // An empty row has no sons to find its place by: its undo puts it back at its index.
            return sons.Any() ? new EditCaretAnchorOperation(row, sons, true) : new MoveEmptyISplitMergeOperation(row, index);
        }

        private static void Settle(MathPosition position)
        {
            position.SetNewPosition(position.GetNewPosition());
        }

        /// <summary>
        /// 幂数式装填框：标记了maxsize=nomathspace的上标，它的底数是它前面的元素
        /// </summary>
        private static bool IsPowerBox(IMath math)
        {
            return math is Msup && math.ContainMAttribute(MAttributeString.MaxSize, MAttributeString.NoMathSpace);
        }

        /// <summary>
        /// The row whose power boxes an edit at the position concerns: the row of a typed run, and
        /// for a position in a power box's base the row that holds the box.
        /// </summary>
        private static IMath GetScriptRow(MathPosition position)
        {
            var row = position.CurrentMathRow;
            if (row is ISplitMerge && row.Father is Mrow)
            {
                row = row.Father;
            }

            if (IsPowerBox(row.Father) && row.Father.Contents[0] == row)
            {
                row = row.Father.Father;
            }

            return row;
        }
    }
}
