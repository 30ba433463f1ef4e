/*
 * Lays out any non-null child nodes in a horizontal row on a shared baseline and leaves a fixed
 * gap between neighbours. The gap is twice Context.SymbolOffset. Measuring must run before
 * arranging, because arranging reads the AlignY that measuring sets. Setting Level on the row
 * pushes that value down to every child.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Sytazo.Windows.MathEditor.Render;
public class Vtr : VathBase
    {
        private int level;

        public Vtr() : this(new List<VathBase>()) { }
        public Vtr(VathBase content): this(new List<VathBase> {content}) { }
        public Vtr(VathBase content1, VathBase content2) : this(new List<VathBase>()
        {
            content1,
            content2
        })
        { }
        public Vtr(VathBase content1, VathBase content2, VathBase content3) : this(new List<VathBase> {
            content1, content2, content3 }) { }

        public double SpaceInner => Context.SymbolOffset * 2;

        public Vtr(List<VathBase> contents)
        {
            // Nulls are filtered out, so with null arguments the gap count follows the remaining
            // children only.
            var contentList = contents.Where(c => c != null).ToList();
            foreach (var content in contentList)
            {
                content.Father = this;
            }
            Contents.AddRange(contentList);
        }

        public override int Level
        {
            get => level;
            set
            {
                level = value;
                foreach (var content in Contents)
                {
                    content.Level = level;
                }
            }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            foreach (var content in Contents)
            {
                content.Measure(availableSize);
            }

            var upHeight = Contents.Aggregate(0.0, (c, o) => Math.Max(c, o.AlignY));
            var downHeight = Contents.Aggregate(0.0, (c, o) => Math.Max(c, o.Height - o.AlignY));
            // Gaps go only between neighbours: n children get n - 1 gaps, and an empty row gets no
            // gap, so its width and height are both 0.
            var diffWidth = Contents.Count > 0 ? SpaceInner * (Contents.Count - 1) : 0;
            // For example, widths 5, 7 and 3 with SpaceInner 2 give 15 + 2 * 2 = 19.
            Width = Contents.Aggregate(0.0, (c, o) => c + o.Width) + diffWidth;
            Height = upHeight + downHeight;
            AlignY = upHeight;

            return Size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            RelativeLocations.Clear();
            var diffX = 0.0;
            foreach (var node in Contents)
            {
                RelativeLocations.Add(node, new Point(diffX, AlignY - node.AlignY));
                node.Arrange(new Rect(RelativeLocations[node], node.Size));
                // With those numbers the children start at x = 0, 7 and 16. The gap added after
                // the last child is never used.
                diffX += node.Width + SpaceInner;
            }

            return finalSize;
        }
    }
