/*
 * Lays out a run of Vatom children side by side on one shared baseline and keeps their joined text
 * for ToString. Children come either one per character of a string or from a list, and each one
 * gets this node as its Father. Measuring finds the tallest part above the baseline and below it.
 * Arranging then places the children left to right and shifts each one down so that its AlignY
 * lines up with the run's AlignY.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace Sytazo.Windows.MathEditor.Render;

public class Vtext : VathBase
    {
        private int level;
        private readonly string _text;
        public Vtext(string text)
        {
            _text = text;
            // Each character becomes its own Vatom, so "ab" yields two children with texts "a" and
            // "b".
            var contents = _text.Select(c => new Vatom(c.ToString())).ToList();
            foreach (var content in contents)
                content.Father = this;
            Contents.AddRange(contents);
        }

        public Vtext(VathBase content): this(new List<VathBase> {content}) { }
        public Vtext(VathBase content1, VathBase content2) : this(new List<VathBase> { content1, content2 }) { }

        public Vtext(VathBase content1, VathBase content2, VathBase content3) : this(new List<VathBase> {
            content1, content2, content3 }) { }

        public Vtext(List<VathBase> contents)
        {
            // Only exact Vatom instances are kept: nulls, other node types and Vatom subclasses
            // are dropped silently, so the single-node constructors can leave Contents empty.
            var items = contents.Where(c => c != null && c.GetType() == typeof(Vatom)).ToList();
            var sb = new StringBuilder();
            foreach (var item in items)
            {
                item.Father = this;
                sb.Append(((Vatom) item).Text);
            }
            Contents.AddRange(items);
            _text = sb.ToString();
        }

        public override int Level
        {
            get => level;
            set
            {
                level = value;
                foreach (var content in Contents)
                {
                    // Setting the level pushes the same value into every child, so a whole run
                    // always shares one level.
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
            Width = Contents.Aggregate(0.0, (c, o) => c + o.Width);
            // For example, children with AlignY 10 and height 14, and AlignY 8 and height 16, give
            // up 10 and down max(4, 8) = 8, so Height 18 and AlignY 10.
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
                // Continuing that example, the second child's top sits at 10 - 8 = 2.
                RelativeLocations.Add(node, new Point(diffX, AlignY - node.AlignY));
                node.Arrange(new Rect(RelativeLocations[node], node.Size));
                diffX += node.Width;
            }

            return finalSize;
        }

        public override string ToString()
        {
            return _text;
        }
    }
