/*
 * Draws a blinking editing caret on its own layer. Show stores where to draw and starts a 530 ms
 * timer that toggles the caret on and off, repainting on each toggle. Hide stops the timer and
 * clears the caret.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Editing
{
    public class CaretLayer : Layer
    {
        /// <summary>
        /// OnRender draws the caret only while both _blink (the lit phase of the blink) and
        /// _isVisible are true.
        /// </summary>
        private bool _blink;
        private bool _isVisible;
        private Rect _caretRect;
        private double _locationX;
        private readonly DispatcherTimer _caretBlinkTimer;

        public Brush CaretBrush { get; set; }

        public CaretLayer() : base(KnownLayer.Caret)
        {
            _caretBlinkTimer = new DispatcherTimer {Interval = TimeSpan.FromMilliseconds(530)};
            _caretBlinkTimer.Tick += (s, e) =>
            {
                _blink = !_blink;
                InvalidateVisual();
            };
        }

        public void Show(double locationX, Rect caretRect)
        {
            _blink = true;
            _isVisible = true;
            _caretRect = caretRect;
            _locationX = locationX;
            // Stop then Start restarts the interval, so after each move the caret stays lit a full
            // 530 ms before its first toggle.
            _caretBlinkTimer.Stop();
            _caretBlinkTimer.Start();
            InvalidateVisual();
        }

        public void Hide()
        {
            // Once the caret is hidden, further calls do nothing.
            if (!_isVisible) return;
            _isVisible = false;
            _caretBlinkTimer.Stop();
            InvalidateVisual();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            if (!_isVisible || !_blink)
                return;

            var brush = CaretBrush ?? Brushes.Black;
            // The caret is a 2-pixel line along the bottom of caretRect plus a vertical line at
            // locationX spanning its full height.
            drawingContext.DrawLine(new Pen(brush, 2), _caretRect.BottomLeft, _caretRect.BottomRight);
            drawingContext.DrawLine(new Pen(brush, 2), new Point(_locationX, _caretRect.Top), new Point(_locationX, _caretRect.Bottom));
        }
    }
}
