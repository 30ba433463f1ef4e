/*
 * Supplies fixed paragraph settings for a formula line: no wrapping, no indent, left-to-right,
 * left-aligned. One TextFormatter call therefore yields one unbroken line.
 */
using System.Windows;
using System.Windows.Media.TextFormatting;

namespace Sytazo.Windows.MathEditor.Utils
{
    public class MathTextParagraphProperties : TextParagraphProperties
    {
        private readonly TextRunProperties _properties;

        public MathTextParagraphProperties(TextRunProperties defaultProperties)
        {
            _properties = defaultProperties;
        }

        public override bool FirstLineInParagraph => false;

        public override double Indent => 0.0;

        /// <summary>
        /// Line height equals the run's em size, so a 64-unit font gives a 64-unit line.
        /// </summary>
        public override double LineHeight => _properties.FontRenderingEmSize;

        public override TextWrapping TextWrapping => TextWrapping.NoWrap;

        public override FlowDirection FlowDirection => FlowDirection.LeftToRight;

        public override TextAlignment TextAlignment => TextAlignment.Left;

        public override TextRunProperties DefaultTextRunProperties => _properties;

        public override TextMarkerProperties TextMarkerProperties => null;
    }
}
