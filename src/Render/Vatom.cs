/*
 * Vatom is a leaf node holding one text run. It picks a content type from the text once, in the
 * constructor. It asks the context's formatter for a text line to size itself, and formats the
 * line again when drawing.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;
using System.Text.RegularExpressions;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Render
{
    public class Vatom : VathBase
    {
        private readonly string _contentString;
        private readonly ContentType _contentType;
        public string Text => _contentString;

        public Vatom(string text)
        {
            _contentString = text;
            // The tests run in order and each needs only one matching character, so "2x" is
            // Alphabet and "3.5" is Number. A non-empty all-whitespace string is Space, and
            // anything else, including the empty string, is ChineseText. Null text throws from
            // Regex.IsMatch.
            if (Regex.IsMatch(text, "[A-Za-z]"))
            {
                _contentType = ContentType.Alphabet;
            }
            else if (Regex.IsMatch(text, "[.0-9]"))
            {
                _contentType = ContentType.Number;
            }
            else if (string.IsNullOrWhiteSpace(text) && !string.IsNullOrEmpty(text))
            {
                _contentType = ContentType.Space;
            }
            else
            {
                _contentType = ContentType.ChineseText;
            }
        }

        protected Vatom(string text, ContentType type)
        {
            _contentString = text;
            _contentType = type;
        }

        private ContentType Type => _contentType;

        protected override Size MeasureOverride(Size availableSize)
        {
            var textLine = Context.Formatter.Format(Context, _contentString, Type, Level, RenderForeground);

            Width = textLine.WidthIncludingTrailingWhitespace;
            if (Type == ContentType.Space)
            {
                // Space runs occupy half of their formatted width.
                Width /= 2;
            }

            Height = textLine.Height; 
            // The baseline sits at half the line height.
            AlignY = Height / 2;
            return Size;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            return finalSize;
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            // The line is formatted again here, so drawing uses the level, context and foreground
            // current at render time.
            var textLine = Context.Formatter.Format(Context, _contentString, Type, Level, RenderForeground);
            textLine.Draw(drawingContext, new Point(0, 0), InvertAxes.None);
        }

        public override string ToString()
        {
            return _contentString;
        }
    } 
}
