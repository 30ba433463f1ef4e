/*
 * Immutable event data for a selection change: whether items are now selected, the rectangle
 * around them (null when the selection is cleared) and the math area's width at that moment.
 */
using System;
using System.Windows;

namespace Sytazo.Windows.MathEditor.Editing
{
    public class MathItemsSelectionEventArgs:EventArgs
    {
        private readonly bool _isSelected;
        private readonly Rect? _selectRect;
        private readonly double _mathAreaWidth;

        public bool IsSelected => _isSelected;

        public Rect? SelectRect => _selectRect;
     
        public double MathAreaWidth => _mathAreaWidth;

        public MathItemsSelectionEventArgs(bool isSelected,Rect? selectRect,double mathAreaWidth)
        {
            _isSelected = isSelected;
            _selectRect = selectRect;
            _mathAreaWidth = mathAreaWidth;
        }
    }
}
