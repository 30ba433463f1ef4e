using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Documents;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// 光标：文档中的一个位置，以及它在光标层和高亮层上的显示
    /// </summary>
    /// <remarks>
    /// SetPosition keeps the very position it is given, and FixPosition corrects it in place, so an
    /// edit through that position moves the caret (see <see cref="MathDocument"/>). A move makes a
    /// new position.
    /// </remarks>
    public class Caret
    {
        private readonly MathArea _mathArea;
        private readonly CaretLayer _caretLayer = new CaretLayer();
        private readonly HighlightLayer _highlightLayer = new HighlightLayer();
        private CaretMode _caretMode;
        private MathPosition _position;
        private bool _isShown;
        private double _shownLocationX;
        private Rect _shownCaretRect;

        public Caret(MathArea mathArea, CaretMode mode)
        {
            _mathArea = mathArea;
            _caretMode = mode;
            _position = new MathPosition() { CurrentMathRow = MathHelper.ToICaretAnchorTree(mathArea.Document.Math).First() };
            mathArea.MathView.InsertLayer(_caretLayer);
            mathArea.MathView.InsertLayer(_highlightLayer);
            mathArea.Document.DocumentChanged += Document_DocumentChanged;
            mathArea.MathView.Context.PropertyChanged += (sender, e) => RefreshCaretBrush();
            // The view lays the formula out after a change; the caret is drawn again where it now is.
            mathArea.MathView.LayoutUpdated += (sender, e) =>
            {
                if (_isShown && (LocationX != _shownLocationX || CaretRect != _shownCaretRect))
                {
                    Show();
                }
            };
        }

        public MathPosition Position => _position;

        /// <summary>
        /// The x of the caret in the view: behind the element it stands after, or at the start of
        /// its row.
        /// </summary>
        public double LocationX
        {
            get
            {
                var vath = MathHelper.GetVathBase(_position.CurrentMathRow, _mathArea);
                if (vath == null)
                {
                    return 0;
                }

                if (_position.CurrentIndex < 0 || _position.CurrentIndex >= vath.Contents.Count)
                {
                    return vath.Location.X;
                }

                var item = vath.Contents[_position.CurrentIndex];
                return item.Location.X + item.Width;
            }
        }

        /// <summary>
        /// The box of the row the caret edits; for a caret inside a run, of the row around it.
        /// </summary>
        public Rect CaretRect
        {
            get
            {
                var row = _position.CurrentMathRow;
                if (row is ISplitMerge && row.Father is Mrow)
                {
                    row = row.Father;
                }

                var vath = MathHelper.GetVathBase(row, _mathArea);
                return vath == null ? new Rect() : new Rect(vath.Location, vath.Size);
            }
        }

        public void SetPosition(MathPosition position)
        {
            _position = position;
            if (_isShown)
            {
                Show();
            }
        }

        /// <summary>
        /// Moves an illegal position the way IsLegal gives until it is legal.
        /// </summary>
        public void FixPosition()
        {
            while (!_position.IsLegal(out var direction))
            {
                var next = Step(_position.GetNewPosition(), direction);
                if (next == null)
                {
                    return;
                }

                _position.SetNewPosition(next);
            }
        }

        public void MoveLeft() => Show(MathCaretMove.Left);

        public void MoveRight() => Show(MathCaretMove.Right);

        public void MoveUp() => Show(MathCaretMove.Up);

        public void MoveDown() => Show(MathCaretMove.Down);

        /// <summary>
        /// Moves the caret one step that way, then shows it.
        /// </summary>
        public void Show(MathCaretMove move)
        {
            switch (move)
            {
                case MathCaretMove.Left:
                    MoveHorizontal(LogicalDirection.Backward);
                    break;
                case MathCaretMove.Right:
                    MoveHorizontal(LogicalDirection.Forward);
                    break;
                case MathCaretMove.Up:
                    MoveVertical(VerticalDirection.Up);
                    break;
                case MathCaretMove.Down:
                    MoveVertical(VerticalDirection.Down);
                    break;
            }

            Show();
        }

        public void Show()
        {
            if (_mathArea.EditMode == EditMode.Select)
            {
                // Placing the caret ends a selection, editable or not; a double click's selection
                // stands, and the caret stays hidden.
                _mathArea.ChangeEditMode(EditMode.Insert);
                if (_mathArea.EditMode == EditMode.Select)
                {
                    return;
                }
            }

            if (!_mathArea.MathView.Context.IsEditable)
            {
                return;
            }

            _isShown = true;
            RefreshCaretBrush();
            _shownLocationX = LocationX;
            _shownCaretRect = CaretRect;
            if (_caretMode == CaretMode.BackgroundHighlight)
            {
                _highlightLayer.Show(_shownLocationX, _shownCaretRect);
            }
            else
            {
                _highlightLayer.Hide();
            }

            _caretLayer.Show(_shownLocationX, _shownCaretRect);
        }

        public void Hide()
        {
            _isShown = false;
            _caretLayer.Hide();
            _highlightLayer.Hide();
        }

        /// <summary>
        /// The caret takes the colour of its row when the row has one of its own, else the
        /// context's foreground.
        /// </summary>
        public void RefreshCaretBrush()
        {
            var mathColor = _position.CurrentMathRow.GetMAttributes().FirstOrDefault(a => a.Name == MAttributeString.MathColor);
            _caretLayer.CaretBrush = string.IsNullOrEmpty(mathColor?.Value)
                ? _mathArea.MathView.Context.Foreground
                : Media.BrushCreator.GetOrCreate(mathColor.Value);
            _caretLayer.InvalidateVisual();
        }

        /// <summary>
        /// Underline and Cursor draw the caret line under the row; BackgroundHighlight also lays a
        /// highlight over the row.
        /// </summary>
        public void SetLayersByCaretMode(CaretMode mode)
        {
            _caretMode = mode;
            if (_isShown)
            {
                Show();
            }
        }

        private void Document_DocumentChanged(object sender, MathPosition position)
        {
            // A copy: the given position may be kept by an undo record.
            SetPosition(position.GetNewPosition());
            FixPosition();
            if (_mathArea.IsKeyboardFocused)
            {
                Show();
            }
        }

        private void MoveHorizontal(LogicalDirection direction)
        {
            var next = Step(_position.GetNewPosition(), direction);
            while (next != null && !next.IsLegal())
            {
                next = Step(next, direction);
            }

            if (next != null)
            {
                SetPosition(next);
            }
        }

        /// <summary>
        /// The nearest structure around the caret that has an anchor that way takes the caret, at
        /// the place of that anchor nearest to the caret's x.
        /// </summary>
        private void MoveVertical(VerticalDirection direction)
        {
            IMath anchor = _position.CurrentMathRow;
            for (var math = anchor.Father; math != null; math = math.Father)
            {
                if (math is ICaretAnchor)
                {
                    anchor = math;
                    continue;
                }

                var target = math.GetCaretAnchorForVerticalMovement(direction, anchor);
                if (target != null)
                {
                    SetPosition(new MathPosition() { CurrentMathRow = target, CurrentIndex = GetIndexNearest(target, LocationX) });
                    FixPosition();
                    return;
                }
            }
        }

        private int GetIndexNearest(IMath row, double locationX)
        {
            var vath = MathHelper.GetVathBase(row, _mathArea);
            return vath == null ? -1 : vath.Contents.Count(item => item.Location.X + item.Width / 2 < locationX) - 1;
        }

        /// <summary>
        /// One caret step that way: over an element of the row, into the first (or last) anchor of
        /// a structure or into a row or run, or out of the row; null at either end of the formula.
        /// </summary>
        private static MathPosition Step(MathPosition position, LogicalDirection direction)
        {
            var row = position.CurrentMathRow;
            var index = position.CurrentIndex;
            var forward = direction == LogicalDirection.Forward;
            if (forward ? index >= row.Contents.Count - 1 : index < 0)
            {
                return StepOut(row, forward);
            }

            var math = row.Contents[forward ? index + 1 : index];
            var anchors = math is ICaretAnchor ? new List<IMath>() { math } : math.GetCaretAnchorsForHorizontalMovement();
            if (!anchors.Any())
            {
                return At(row, forward ? index + 1 : index - 1);
            }

            return forward ? At(anchors.First(), -1) : At(anchors.Last(), anchors.Last().Contents.Count - 1);
        }

        /// <summary>
        /// Leaves a row at its end: into the row around it, or to the next (or previous) anchor of
        /// the structure it is a part of, or past that structure.
        /// </summary>
        private static MathPosition StepOut(IMath row, bool forward)
        {
            var father = row.Father;
            if (father is ICaretAnchor)
            {
                return At(father, father.Contents.IndexOf(row) - (forward ? 0 : 1));
            }

            // The structure is the ancestor that stands in a row: a table, not its cells.
            var structure = father;
            while (structure?.Father != null && !(structure.Father is ICaretAnchor))
            {
                structure = structure.Father;
            }

            if (structure?.Father == null)
            {
                return null;
            }

            var anchors = structure.GetCaretAnchorsForHorizontalMovement();
            var next = anchors.IndexOf(row) + (forward ? 1 : -1);
            if (anchors.Contains(row) && next >= 0 && next < anchors.Count)
            {
                return forward ? At(anchors[next], -1) : At(anchors[next], anchors[next].Contents.Count - 1);
            }

            return At(structure.Father, structure.Father.Contents.IndexOf(structure) - (forward ? 0 : 1));
        }

        private static MathPosition At(IMath row, int index)
        {
            return new MathPosition() { CurrentMathRow = row, CurrentIndex = index };
        }
    }
}
