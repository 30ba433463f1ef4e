/*
 * Draws a translucent rectangle over a caret area. Show stores the rectangle and the visibility
 * flag and asks for a redraw, Hide clears the flag, and OnRender paints only while the flag is
 * set.
 */
using System.Windows;
using System.Windows.Media;

using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Editing
{
    public class HighlightLayer : Layer
    {
        private bool _isVisible;
        private Rect _caretRect;
        private double _locationX;
        private readonly Brush _highlightBrush;

        public HighlightLayer()
            : base(KnownLayer.Highlight)
        {
            // The system highlight color is drawn at 0.2 opacity, so the content underneath shows
            // through.
            _highlightBrush = new SolidColorBrush(SystemColors.HighlightColor) { Opacity = 0.2 };
        }

        public void Show(double locationX, Rect caretRect, bool isVisible = true)
        {
            _caretRect = caretRect;
            _locationX = locationX;
            _isVisible = isVisible;
            this.InvalidateVisual();
        }

        public void Hide()
        {
            // When the layer is already hidden, no redraw is requested.
            if (!this._isVisible)
            {
                return;
            }

            this._isVisible = false;
            this.InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            if (!this._isVisible)
                return;

            // No pen is passed, so the rectangle is filled and has no outline.
            drawingContext.DrawRectangle(_highlightBrush, null, _caretRect);
        }
    }
}
