/*
 * Carries the size, typeface and brush that one formula run is drawn with. Everything else is
 * fixed: a transparent background, no effects or decorations, and bottom baseline alignment.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

namespace Sytazo.Windows.MathEditor.Utils
{
    /// <summary>
    /// 公式渲染文本属性
    /// </summary>
    public class MathTextRunProperties : TextRunProperties
    {
        /// <summary>
        /// 字体大小
        /// </summary>
        private readonly double _fontSize;

        /// <summary>
        /// 字体
        /// </summary>
        private readonly Typeface _typeface;

        /// <summary>
        /// 符号前景色.
        /// </summary>
        private readonly Brush _foreground;

        public MathTextRunProperties(double fontSize, Brush foreground, Typeface typeface)
        {
            _fontSize = fontSize;
            _typeface = typeface;
            _foreground = foreground;
        }

        /// <summary>
        /// The em size comes straight from the size the formatter computed, for example 72 for a
        /// level-2 symbol.
        /// </summary>
        public override double FontRenderingEmSize => _fontSize;

        public override Typeface Typeface => _typeface;

        public override double FontHintingEmSize => 0.0;

        public override Brush ForegroundBrush => _foreground;

        public override Brush BackgroundBrush => Brushes.Transparent;

        /// <summary>
        /// Read from the current thread's culture on each access rather than stored.
        /// </summary>
        public override CultureInfo CultureInfo => CultureInfo.CurrentCulture;

        public override TextEffectCollection TextEffects => null;

        public override TextDecorationCollection TextDecorations => null;

        /// <summary>
        /// Bottom alignment places runs along their bottom edge rather than the text baseline.
        /// </summary>
        public override BaselineAlignment BaselineAlignment => BaselineAlignment.Bottom;
    }
}
