/*
 * Drawing layer that covers the selected area with a half-transparent highlight. Show stores the
 * rectangle, makes the layer visible and asks for a redraw. Hide does the reverse, and does
 * nothing if the layer is not visible. OnRender paints the stored rectangle grown by the padding
 * on every side.
 */
using System.Windows;
using System.Windows.Media;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// 选择层
    /// </summary>
    public class SelectionLayer : Layer
    {
        /// <summary>
        /// 选择矩形
        /// </summary>
        private Rect _selectionRect;

        /// <summary>
        /// 填充内边距
        /// </summary>
        private Thickness _padding;

        /// <summary>
        /// 画刷
        /// </summary>
        private readonly Brush _brush;

        /// <summary>
        /// 选择层
        /// </summary>
        public SelectionLayer()
            : base(KnownLayer.Selection)
        {
            this._padding = new Thickness(2);
            // The system highlight color is used at half opacity, so the formula under it shows
            // through.
            this._brush = new SolidColorBrush(SystemColors.HighlightColor)
            {
                Opacity = 0.5
            };
            // Hidden rather than Collapsed, so the layer keeps its layout space while there is no
            // selection.
            this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 显示
        /// </summary>
        /// <param name="selectionRect">选择矩形</param>
        public void Show(Rect selectionRect)
        {
            this.Visibility = Visibility.Visible;
            this._selectionRect = selectionRect;
            this.InvalidateVisual();
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            if (this.Visibility != Visibility.Visible)
            {
                return;
            }
            this.Visibility = Visibility.Hidden;
            this.InvalidateVisual();
        }

        /// <summary>
        /// 自定义渲染过程。这里在存在选择状态的时候，绘制一个半透明的选区覆盖在文档之上
        /// </summary>
        /// <param name="drawingContext">绘图上下文</param> 
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // IsVisible is also false while an ancestor is hidden, so nothing is drawn then
            // either.
            if (!this.IsVisible)
            {
                return;
            }
            // With a padding of 2 on each side, a 10×5 rectangle at (3,4) becomes 14×9 at (1,2).
            var padded = new Rect(
                this._selectionRect.Left - this._padding.Left,
                this._selectionRect.Top - this._padding.Top,
                this._selectionRect.Width + this._padding.Left + this._padding.Right,
                this._selectionRect.Height + this._padding.Top + this._padding.Bottom);
            drawingContext.DrawRectangle(this._brush, null, padded);
        }
    }
}
