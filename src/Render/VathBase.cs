/*
 * Base panel for every node of the formula layout tree. Each node owns an ordered child list that
 * also serves as its visual children. Two values flow down the tree through property setters: a
 * MathContext, and an absolute Location computed from the offsets recorded in RelativeLocations
 * during arrange. Foreground colour comes from an optional math-colour attribute and falls back to
 * the context foreground.
 */
using Sytazo.Windows.MathEditor.Document;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Render
{
    public abstract class VathBase : Panel
    {
        // Arrange 后的相对位置
        public readonly Dictionary<VathBase, Point> RelativeLocations;

        // 位置本身不应该影响属性，供事件处理
        private Point _location;
        // Context 属性
        private MathContext _context;

        // 内容集合
        private readonly List<VathBase> _contents;

        public List<VathBase> Contents => _contents;

        // 本身的属性
        private List<IMathAttribute> _mAttributes;
        public List<IMathAttribute> MAttributes
        {
            get => _mAttributes;
            set => _mAttributes = value;
        }

        protected VathBase()
        {
            _contents = new List<VathBase>();
            RelativeLocations = new Dictionary<VathBase, Point>();
            // The child list is still empty here, so nothing cascades yet. MAttributes is left
            // null by this constructor.
            Context = new MathContext();
        }

        private int _level;
        public virtual int Level
        {
            get => _level;
            set => _level = value;
        }

        /// <summary>
        /// Wraps the framework Width and Height, so a node that has not set them reports NaN for
        /// both.
        /// </summary>
        public Size Size
        {
            get => new Size(Width, Height);
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        public Point Location
        {
            get => _location;
            set
            {
                _location = value;
                // Each child's location becomes the parent location plus its recorded offset; for
                // example, a parent at (10, 5) with offset (0, 2) puts the child at (10, 7). The
                // child's own setter then repeats this for its children. A child missing from
                // RelativeLocations throws KeyNotFoundException.
                foreach (var content in _contents)
                {
                    // 各个 content 之间的相对位置
                    content.Location = new Point(value.X + RelativeLocations[content].X, value.Y + RelativeLocations[content].Y);
                }
            }
        }

        /// <summary>
        /// 基线的高度一直在变化，应该保存一个和当前对象绑定
        /// </summary>
        private double _alignY;
        public double AlignY
        {
            get => _alignY;
            set => _alignY = value;
        }

        private VathBase _father;
        public VathBase Father
        {
            get => _father;
            set => _father = value;
        }

        public MathContext Context
        {
            get => _context;
            set
            {
                _context = value;
                // Assigning a context cascades recursively through the whole subtree.
                foreach (var content in _contents)
                {
                    content.Context = _context;
                }
            }
        }

        protected Brush RenderForeground
        {
            get => GetCustomForeground() ?? Context.Foreground;
        }

        /// <summary>
        /// Visual children come from the Contents list, not from the panel's Children collection.
        /// </summary>
        protected override int VisualChildrenCount => _contents.Count;

        protected override Visual GetVisualChild(int index)
        {
            return _contents[index];
        }

        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            // Reports a hit for any point it is asked about, without testing that point against
            // drawn geometry.
            return new PointHitTestResult(this, hitTestParameters.HitPoint);
        }

        private Brush GetCustomForeground()
        {
            // MAttributes must be assigned before this runs, because FirstOrDefault throws on a
            // null source. The first attribute named MathColor wins; if it is missing or its value
            // is empty, null is returned and the context foreground is used.
            var mathColorAttribute =
                MAttributes.FirstOrDefault(attr => attr.Name == MAttributeString.MathColor);

            if (mathColorAttribute == null || string.IsNullOrEmpty(mathColorAttribute.Value))
            {
                return null;
            }

            return Media.BrushCreator.GetOrCreate(mathColorAttribute.Value);
        }
    }
}
