using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Render
{
    /// <summary>
    /// 渲染视图：显示文档的公式（Math层）以及它下面和上面的各层
    /// </summary>
    /// <remarks>
    /// The render tree is built again from the document on every measure, so any change of the
    /// document or of its attributes shows once the view is measured again: DocumentChanged and a
    /// change of the context do that here, an undo through InvalidateMeasure.
    /// </remarks>
    public class MathView : FrameworkElement
    {
        private readonly MathDocument _document = new MathDocument();
        private readonly MathContext _context = new MathContext();

        /// <summary>
        /// The layers in the order of KnownLayer; those before KnownLayer.Math lie under the formula.
        /// </summary>
        private readonly List<Layer> _layers = new List<Layer>();

        private VathBase _vath;

        public MathView()
        {
            _document.DocumentChanged += (sender, position) => InvalidateMeasure();
            _context.PropertyChanged += (sender, e) => InvalidateMeasure();
            BuildVath();
        }

        public MathDocument Document => _document;

        public MathContext Context => _context;

        /// <summary>
        /// 公式的实际大小
        /// </summary>
        public Size MathSize => _vath.Size;

        /// <summary>
        /// 公式的基线（轴线）到视图顶部的距离
        /// </summary>
        public double Align => _vath.AlignY + _context.SymbolOffset / 2;

        public VathBase GetVath()
        {
            return _vath;
        }

        public void InsertLayer(Layer layer)
        {
            var index = _layers.Count(l => l.KnownLayer <= layer.KnownLayer);
            _layers.Insert(index, layer);
            AddVisualChild(layer);
            InvalidateMeasure();
        }

        public void RemoveLayer(Layer layer)
        {
            _layers.Remove(layer);
            RemoveVisualChild(layer);
            InvalidateMeasure();
        }

        /// <summary>
        /// The deepest render element whose box holds the point, in the coordinates of this view;
        /// null when the point is off the formula.
        /// </summary>
        public VathBase GetMathBaseAt(Point point)
        {
            return GetMathBaseAt(_vath, point);
        }

        public void InvalidateCursorIfMouseWithin()
        {
            if (IsMouseOver)
            {
                Mouse.UpdateCursor();
            }
        }

        protected override int VisualChildrenCount => _layers.Count + 1;

        protected override Visual GetVisualChild(int index)
        {
            var below = _layers.Count(l => l.KnownLayer < KnownLayer.Math);
            if (index == below)
            {
                return _vath;
            }

            return _layers[index < below ? index : index - 1];
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            BuildVath();
            _vath.Measure(availableSize);
            _layers.ForEach(layer => layer.Measure(availableSize));
            // The root puts its content half a SymbolOffset down, so as much is left below it.
            return new Size(_vath.Width, _vath.Height + _context.SymbolOffset);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            _vath.Arrange(new Rect(new Point(0, 0), _vath.Size));
            _layers.ForEach(layer => layer.Arrange(new Rect(finalSize)));
            return finalSize;
        }

        private void BuildVath()
        {
            var vath = _document.Math.BuildVath();
            vath.MAttributes = _document.Math.GetMAttributes();
            vath.Context = _context;
            if (_vath != null)
            {
                RemoveVisualChild(_vath);
            }

            _vath = vath;
            AddVisualChild(_vath);
        }

        /// <summary>
        /// Hidden elements (an accent or an arrow that its structure draws itself) take no hits. In
        /// a row, above or below its elements, the element under the point is hit at its middle.
        /// </summary>
        private static VathBase GetMathBaseAt(VathBase vath, Point point)
        {
            foreach (var content in vath.Contents.Where(content => content.Visibility == Visibility.Visible))
            {
                var hit = GetMathBaseAt(content, point);
                if (hit != null)
                {
                    return hit;
                }
            }

            if (!new Rect(vath.Location, vath.Size).Contains(point))
            {
                return null;
            }

            var under = vath is Vrow ? vath.Contents.FirstOrDefault(content => content.Location.X <= point.X && point.X <= content.Location.X + content.Width) : null;
            return under == null ? vath : GetMathBaseAt(under, new Point(point.X, under.Location.Y + under.Height / 2));
        }
    }
}
