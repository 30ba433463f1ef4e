/*
 * Turns a piece of math text into a single formatted WPF TextLine, choosing font size, style,
 * family and weight from its ContentType and nesting level. Format gets these four values from the
 * Get methods. It then combines them with the context's foreground brush into run and paragraph
 * properties and lays the text out with one TextFormatter shared by all calls. Each Get method
 * throws ArgumentOutOfRangeException for any ContentType it does not list, and GetFontSize also
 * throws for level 0.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

namespace Sytazo.Windows.MathEditor.Utils
{
    /// <summary>
    /// 生成TextLine
    /// </summary>
    public static class TextFormater
    {
        /// <summary>
        /// Created once in the static constructor and reused by every Format call.
        /// </summary>
        private static readonly TextFormatter Formatter;

        static TextFormater()
        {
            Formatter = TextFormatter.Create();
        }

        public static TextLine Format(MathContext context, string text, ContentType type, int level)
        {
            var fontSize = GetFontSize(context, type, level);
            var fontStyle = GetFontStyle(type);
            var fontFamily = GetFontFamily(type);
            var fontWeight = GetFontWeight(type);
            // Stretch is always Normal.
            var typeface = new Typeface(fontFamily, fontStyle, fontWeight, FontStretches.Normal);
            var properties = new MathTextRunProperties(fontSize, context.Foreground, typeface);
            var source = new MathTextSource(text, properties);
            var paragraphProperties = new MathTextParagraphProperties(properties);
            // Formats one line starting at text index 0, with a paragraph width of 65536 and no
            // previous line break state.
            return Formatter.FormatLine(source, 0, 65536, paragraphProperties, null);
        }

        public static double GetFontSize(MathContext context, ContentType type, int level)
        {
            var size = context.DefaultFontSize;
            // This first switch only validates the type, so an unknown type throws before level is
            // examined.
            switch (type)
            {
                case ContentType.Symbol:
                case ContentType.Number:
                case ContentType.Operator:
                case ContentType.Alphabet:
                case ContentType.GreekAlphabet:
                case ContentType.ChineseText:
                case ContentType.BoldOperator:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            switch (type)
            {
                case ContentType.Number:
                case ContentType.Operator:
                case ContentType.Alphabet:
                case ContentType.GreekAlphabet:
                case ContentType.ChineseText:
                case ContentType.BoldOperator:
                    // Level 1 is full size and each deeper level shrinks. Any level above 3, and
                    // also any negative level, falls to the 0.42 arm. With a default size of 20,
                    // level 3 gives 11.6 and level 5 gives 8.4.
                    return level switch
                    {
                        0 => throw new ArgumentOutOfRangeException(nameof(level), level, null),
                        1 => 1 * size,
                        2 => 0.75 * size,
                        3 => 0.58 * size,
                        _ => 0.42 * size
                    };
                // Symbols are 1.5 times the other kinds at each level, as MathTextFormatter draws
                // them. With a default size of 20, level 2 gives 22.5 instead of 15.
                case ContentType.Symbol:
                    // Negative levels also take the 0.63 arm here. With a default size of 20,
                    // level 3 gives 17.4 and level 4 gives 12.6.
                    return level switch
                    {
                        0 => throw new ArgumentOutOfRangeException(nameof(level), level, null),
                        1 => 1.5 * size,
                        2 => 1.125 * size,
                        3 => 0.87 * size,
                        _ => 0.63 * size
                    };
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }


        public static FontWeight GetFontWeight(ContentType type)
        {
            switch (type)
            {
                case ContentType.Symbol:
                case ContentType.Number:
                case ContentType.Operator:
                case ContentType.Alphabet:
                case ContentType.GreekAlphabet:
                case ContentType.ChineseText:
                    return FontWeights.Normal;

                // BoldOperator is the only type drawn ExtraBold; every other listed type uses
                // Normal weight.
                case ContentType.BoldOperator:
                    return FontWeights.ExtraBold;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        public static FontStyle GetFontStyle(ContentType type)
        {
            switch (type)
            {
                case ContentType.Symbol:
                case ContentType.Number:
                case ContentType.Operator:
                case ContentType.ChineseText:
                case ContentType.BoldOperator:
                    return FontStyles.Normal;
                // Only Latin and Greek letters are italic; numbers, operators, symbols and Chinese
                // text stay upright.
                case ContentType.Alphabet:
                case ContentType.GreekAlphabet:
                    return FontStyles.Italic;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        public static FontFamily GetFontFamily(ContentType type)
        {
            switch (type)
            {
                // Symbols, operators, Greek letters and bold operators all use the Symbol font. A
                // new FontFamily is built on every call rather than cached.
                case ContentType.Symbol:
                case ContentType.Operator:
                case ContentType.GreekAlphabet:
                case ContentType.BoldOperator:
                    return new FontFamily("Symbol");
                case ContentType.Number: 
                case ContentType.Alphabet:
                    return new FontFamily("Times New Roman");
                case ContentType.ChineseText:
                    return new FontFamily("宋体");
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
    }
}
