/*
 * Vath is the root of a rendered formula tree. It adopts its child nodes and pushes a level of 1
 * down through them on each measure. It takes its size and baseline from the first child, then
 * places every child at a fixed vertical offset before fixing absolute positions from the origin.
 */
using System.Windows;
using System.Windows.Media.TextFormatting;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Render
{
    public class Vath : VathBase
    {
        public Vath() : this(new System.Collections.Generic.List<VathBase>())
        {
        }

        public Vath(string content) : this(new System.Collections.Generic.List<VathBase>())
        {
        }

        public Vath(VathBase content) : this(new System.Collections.Generic.List<VathBase> { content })
        {
        }

        private int m_level;

        public override int Level
        {
            get => m_level;
            set
            {
                m_level = value;
                foreach (var content in Contents)
                {
                    content.Level = m_level;
                }
            }
        }


        /// <summary>
        /// Half of the context's SymbolOffset; for example, a SymbolOffset of 4 places children 2
        /// units down.
        /// </summary>
        private double Offset => Context.SymbolOffset / 2d;

        public Vath(System.Collections.Generic.List<VathBase> contents)
        {
            Father = null;
            foreach (var content in contents)
            {
                // Linking each child back to this node lets the tree be walked upward; the root
                // itself has no father.
                content.Father = this;
                Contents.Add(content);
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            // Because the Level setter cascades, every child's level is reset to 1 before
            // measuring.
            Level = 1;
            // The loop returns on its first pass, so only the first child is measured and sets the
            // size and baseline. An empty Contents falls through to a zero size.
            foreach (var item in Contents)
            {
                item.Measure(availableSize);
                Width = item.Width;
                Height = item.Height;
                AlignY = item.AlignY;
                return Size;
            }

            Width = 0;
            Height = 0;
            return Size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            RelativeLocations.Clear();

            foreach (var item in Contents)
            {
                RelativeLocations.Add(item, new Point(0, Offset));
                item.Arrange(new Rect(RelativeLocations[item], item.Size));
            }
            
            // This must follow the loop: the Location setter looks up each child's
            // RelativeLocations entry and turns it into an absolute position.
            Location = new Point(0, 0);

            return finalSize;
        }
    } 

}
