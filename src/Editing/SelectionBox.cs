/*
 * Keeps a selection between two MathPositions, asks MathSelectionProvider for the view items
 * between them, draws their bounding box on a SelectionLayer inserted into the view, and raises
 * MathItemsSelectionChanged. Points, a single position or the whole document are first turned into
 * left and right positions; all of these paths end in the private TryGetSelectedMathItems, which
 * stores the positions. Init wires the layer and event handlers to one MathArea, and
 * RefreshSelectionBox unwires them before rewiring to a new area. A document change clears the
 * selection, and a view context property change puts the area back in insert mode.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Render;
using Sytazo.Windows.MathEditor.Selection;
using Sytazo.Windows.MathEditor.Selection.Handler;

namespace Sytazo.Windows.MathEditor.Editing
{
    public class SelectionBox
    {
        private MathArea _mathArea;

        private SelectionLayer _selectionLayer;
        private MathSelectionProvider _selectionProvider;

        /// <summary>
        /// The last selection ends, kept so the cache and a refresh can redo the selection. Either
        /// may be null when a point hit nothing.
        /// </summary>
        private MathPosition _leftPosition;
        private MathPosition _rightPosition;
        public event EventHandler<MathItemsSelectionEventArgs> MathItemsSelectionChanged;
        /// <summary>
        /// While set, UnselectMathItems does nothing, so document changes do not clear the
        /// selection.
        /// </summary>
        private bool _isDoubleClickSelection;
        /// <summary>
        /// True after SelectMathItems has drawn a box and false after UnselectMathItems.
        /// </summary>
        private bool _isSelection;

        public bool IsDoubleClickSelection
        {
            get => _isDoubleClickSelection;
            set => _isDoubleClickSelection = value;
        }

        public bool IsSelection
        {
            get => _isSelection;
            private set => _isSelection = value;
        }

        public SelectionBox(MathArea mathArea)
        {
            Init(mathArea);
        }

        public void RefreshSelectionBox(MathArea mathArea)
        {
            // The old layer and handlers go, so the box is drawn and told of changes once; a
            // selection is drawn again on the new layer.
            _mathArea.MathView.RemoveLayer(_selectionLayer);
            _mathArea.LostFocus -= MathAreaOnLostFocus;
            _mathArea.Document!.DocumentChanged -= Document_DocumentChanged;
            _mathArea.MathView.Context.PropertyChanged -= Context_PropertyChanged;
            Init(mathArea);
            // The stored positions are selected again through the new area's provider.
            if (IsSelection && TryGetSelectedMathItems(_leftPosition, _rightPosition, out var selectedItems))
            {
                SelectMathItems(selectedItems);
            }
        }

        /// <summary>
        /// Adds handlers without removing any, so calling it again needs the removal done in
        /// RefreshSelectionBox first, or every event is handled twice.
        /// </summary>
        private void Init(MathArea mathArea)
        {
            _mathArea = mathArea;
            _selectionLayer = new SelectionLayer();
            _selectionProvider = new MathSelectionProvider(mathArea);

            _mathArea.MathView.InsertLayer(_selectionLayer);

            _mathArea.LostFocus += MathAreaOnLostFocus;
            _mathArea.Document!.DocumentChanged += Document_DocumentChanged;
            _mathArea.MathView.Context.PropertyChanged += Context_PropertyChanged;
        }

        public bool TryGetSelectedItemsCache(out SelectedMathItemsInfo selectedMathItemsInfo)
        {
            selectedMathItemsInfo = new SelectedMathItemsInfo()
            {
                LeftPosition = _leftPosition,
                RightPosition = _rightPosition
            };

            // With either end missing, the lists stay null and the info is invalid.
            if (_leftPosition == null || _rightPosition == null)
            {
                return selectedMathItemsInfo.IsValidInfo;
            }

            _selectionProvider.Select(_leftPosition, _rightPosition);
            selectedMathItemsInfo.SelectedItems = _selectionProvider.SelectViewVathTrees;
            selectedMathItemsInfo.SelectedTreeNodes = _selectionProvider.SelectDocumentMathTrees;

            return selectedMathItemsInfo.IsValidInfo;
        }

        public bool TryGetSelectedMathItems(Point startPoint, Point endPoint, out IList<VathBase> selectedItems)
        {
            var startSelection = GetCurrentMathPositionFromPoint(startPoint);
            var endSelection = GetCurrentMathPositionFromPoint(endPoint);
            // Only X decides the order: a start at X 120 and an end at X 40 makes the end point
            // the left position. If either point hits nothing, its position is null and the result
            // is false.
            if (startPoint.X <= endPoint.X)
            {
                _leftPosition = startSelection;
                _rightPosition = endSelection;
            }
            else
            {
                _leftPosition = endSelection;
                _rightPosition = startSelection;
            }

            return TryGetSelectedMathItems(_leftPosition, _rightPosition, out selectedItems);
        }

        public bool TryGetSelectedMathItems(MathPosition currentPosition, out IList<VathBase> selectedItems)
        {
            // An empty row has nothing to select, so the result is false with an empty list.
            if (currentPosition.CurrentMathRow.Contents.Count == 0)
            {
                selectedItems = new List<VathBase>();
                return false;
            }

            // Index -1 is before the first child and Count-1 is after the last, so a row with 3
            // contents gives -1 to 2, which is the whole row.
            var leftSelection = new MathPosition()
            {
                CurrentMathRow = currentPosition.CurrentMathRow,
                CurrentIndex = -1
            };

            var rightSelection = new MathPosition()
            {
                CurrentMathRow = currentPosition.CurrentMathRow,
                CurrentIndex = currentPosition.CurrentMathRow.Contents.Count - 1
            };

            return TryGetSelectedMathItems(leftSelection, rightSelection, out selectedItems);
        }

        public bool SelectAll(out IList<VathBase> selectedItems)
        {
            var root = SelectRoot();
            var leftSelection = new MathPosition()
            {
                CurrentIndex = -1,
                CurrentMathRow = root
            };

            var rightSelection = new MathPosition()
            {
                CurrentIndex = root.Contents.Count - 1,
                CurrentMathRow = root
            };

            return TryGetSelectedMathItems(leftSelection, rightSelection, out selectedItems);
        }

        /// <summary>
        /// When the document root has exactly one child, that child is used as the row to select;
        /// otherwise the root itself is used.
        /// </summary>
        IMath SelectRoot()
        {
            if (_mathArea.Document.Math.Contents.Count == 1)
            {
                return _mathArea.Document.Math.Contents.First();
            }
            return _mathArea.Document.Math;
        }

        private bool TryGetSelectedMathItems(MathPosition leftPosition, MathPosition rightPosition,
            out IList<VathBase> selectedItems)
        {
            // The positions are stored even when one is null, so later cache calls see the same
            // ends.
            selectedItems = new List<VathBase>();
            _leftPosition = leftPosition;
            _rightPosition = rightPosition;

            if (_leftPosition != null && _rightPosition != null)
            {
                _selectionProvider.Select(_leftPosition, _rightPosition);
                selectedItems = _selectionProvider.SelectViewVathTrees;
            }

            return selectedItems?.Count > 0;
        }

        /// <summary>
        /// An empty list is ignored; GetSelectionRect also needs at least one item.
        /// </summary>
        public void SelectMathItems(IList<VathBase> selectedItems)
        {
            if (selectedItems.Count == 0)
            {
                return;
            }
            // Switches to select mode before drawing. The event is raised with a null sender.
            _mathArea.ChangeEditMode(EditMode.Select);
            var selectRect = GetSelectionRect(selectedItems);
            _selectionLayer.Show(selectRect);
            IsSelection = true;

            this.MathItemsSelectionChanged?.Invoke(null,
                new MathItemsSelectionEventArgs(true, selectRect, _mathArea.ActualWidth));
        }

        public void UnselectMathItems()
        {
            if (IsDoubleClickSelection)
            {
                return;
            }

            // The event is raised even when no box is shown, and it is raised before the flag and
            // layer are cleared.
            this.MathItemsSelectionChanged?.Invoke(null,
                new MathItemsSelectionEventArgs(false, null, _mathArea.ActualWidth));

            IsSelection = false;

            _selectionLayer.Hide();
        }

        private void MathAreaOnLostFocus(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Any document edit drops the selection unless IsDoubleClickSelection is set.
        /// </summary>
        private void Document_DocumentChanged(object sender, MathPosition e)
        {
            UnselectMathItems();
        }

        private void Context_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The box goes with the selection; the caret shows again where it stands.
            _mathArea.ChangeEditMode(EditMode.Insert);
            if (_mathArea.IsKeyboardFocused)
            {
                _mathArea.Caret.Show();
            }
        }

        private Rect GetSelectionRect(IList<VathBase> vathBases)
        {
            // Union of all item boxes: items at X 10 width 20 and X 50 width 5 give left 10, right
            // 55 and width 45.
            var mathLeft = vathBases.Min(x => x.Location.X);
            var mathRight = vathBases.Max(x => x.Location.X + x.Size.Width);

            var mathTop = vathBases.Min(x => x.Location.Y);
            var mathBottom = vathBases.Max(x => x.Location.Y + x.Size.Height);
            return new Rect(mathLeft, mathTop, mathRight - mathLeft, mathBottom - mathTop);
        }

        /// <summary>
        /// Returns null when the point hits nothing or hits a view with no father.
        /// </summary>
        public MathPosition GetCurrentMathPositionFromPoint(Point point)
        {
            if (!TryGetVathBaseFromPoint(point, out var hitVath, out var isLeft))
            {
                return null;
            }

            var mathPosition = new MathPosition();

            // For these views the position is inside the hit view's own document node, before its
            // first child.
            if (hitVath is Vrow or Vtext or Vn or Vi)
            {
                // 几个只存在值的特殊VathBase
                // Vrow始终位于下标（CurrentIndex == -1）
                mathPosition.CurrentIndex = -1;
                mathPosition.CurrentMathRow = MathHelper.GetMathBase(hitVath, _mathArea);
            }
            else
            {
                var hitFather = hitVath.Father;
                // An operator whose parent is neither a row nor a root Vath is replaced by that
                // parent, so the position falls beside the enclosing structure.
                if (hitVath is Vo && hitFather is not Vrow and not Vath)
                {
                    hitVath = hitFather;
                    hitFather = hitVath.Father;
                }

                // CurrentIndex means after the child at that index. Hitting the child at index 2
                // gives 1 on its left half and 2 on its right half.
                mathPosition.CurrentIndex = hitFather.Contents.IndexOf(hitVath) - (isLeft ? 1 : 0);
                mathPosition.CurrentMathRow = MathHelper.GetMathBase(hitFather, _mathArea);
            }

            return mathPosition;
        }

        private bool TryGetVathBaseFromPoint(Point point, out VathBase vathBase, out bool isLeft)
        {
            isLeft = false;
            vathBase = _mathArea.MathView.GetMathBaseAt(point);
            vathBase = ValidHitVath(vathBase);

            // A null hit, or the root (which has no father), cannot give a position.
            if (vathBase?.Father is null)
            {
                return false;
            }

            var left = vathBase.Location.X;
            var right = vathBase.Location.X + vathBase.Width;
            // With left 100 and width 40 the middle is 120, so a click at X 110 counts as left.
            isLeft = ((left + right) / 2) > point.X;

            return true;
        }

        private static VathBase ValidHitVath(VathBase hitVath)
        {
            // A table cell hit is redirected to its first content (null if it is empty), and a
            // table row hit to its parent.
            return hitVath switch
            {
                Vtd => hitVath.Contents.FirstOrDefault(),
                Vtr => hitVath.Father,
                _ => hitVath
            };
        }
    }
}
