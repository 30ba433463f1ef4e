/*
 * Turns a piece of formula text into a single WPF TextLine. Format picks size, style, family and
 * weight from the content type and nesting level. It then wraps them in the run, source and
 * paragraph property classes and asks a TextFormatter to lay out one line. Style, weight and
 * family can each be fixed for all types through nullable properties, which raise PropertyChanged
 * when they change. A shared DefaultFormatter is created on first read and reused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.TextFormatting;

namespace Sytazo.Windows.MathEditor.Utils
{
    /// <summary>
    /// 数学符号排版格式化器
    /// </summary>
    public class MathTextFormatter : INotifyPropertyChanged
    {
        /// <summary>
        /// 公式渲染使用的字体大小
        /// </summary>
        public const double DefaultFontSize = 64.0;

        private static MathTextFormatter? _defaultFormatter;

        /// <summary>
        /// Created on first read and then returned on every later read.
        /// </summary>
        public static MathTextFormatter DefaultFormatter => _defaultFormatter ??= new MathTextFormatter();

        private FontFamily? _fontFamily;
        private FontWeight? _fontWeight;
        private FontStyle? _fontStyle;

        /// <summary>
        /// 用于计算字体排版的格式发生器
        /// </summary>
        private readonly TextFormatter _formatter;

        /// <summary>
        /// 创建实例时,将创建一个默认的<see cref="TextFormatter"/>来初始化<see cref="_formatter"/>
        /// </summary>
        public MathTextFormatter()
        {
            // One TextFormatter per instance, reused by every Format call.
            _formatter = TextFormatter.Create();
        }

        /// <summary>
        /// Null means each content type gets its own style from GetFontStyle; a value applies to
        /// every type.
        /// </summary>
        public FontStyle? FontStyle
        {
            get => _fontStyle;
            set
            {
                // Comparing first keeps PropertyChanged, and so each listening MathContext, quiet
                // when the same value is set again.
                if (Equals(value, _fontStyle)) return;
                _fontStyle = value;
                OnPropertyChanged();
            }
        }

        public FontWeight? FontWeight
        {
            get => _fontWeight;
            set
            {
                if (Equals(value, _fontWeight)) return;
                _fontWeight = value;
                OnPropertyChanged();
            }
        }

        public FontFamily? FontFamily
        {
            get => _fontFamily;
            set
            {
                if (Equals(value, _fontFamily)) return;
                _fontFamily = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// 公式渲染使用的格式生成器
        /// </summary>
        protected TextFormatter Formatter => _formatter;

        /// <summary>
        /// 将指定的文本转化为可布局的文本单元
        /// </summary>
        public TextLine Format(MathContext context, string text, ContentType type, int level, Brush foreground)
        {
            // The size is computed first, so a level of 0 or an unknown content type throws before
            // any typeface is built.
            var fontSize = GetFontSize(context, type, level);
            var fontStyle = GetFontStyle(type);
            var fontFamily = GetFontFamily(type);
            var fontWeight = GetFontWeight(type);
            // Stretch is always normal; only style, weight and family vary.
            var typeFace = new Typeface(fontFamily, fontStyle, fontWeight, FontStretches.Normal);
            var properties = new MathTextRunProperties(fontSize, foreground, typeFace);
            var textSource = new MathTextSource(text, properties);
            var paragraphProperties = new MathTextParagraphProperties(properties);
            // Lays out from index 0 with a paragraph width of 65536 and no previous line break;
            // the paragraph properties turn wrapping off, so the whole string comes back as one
            // TextLine.
            return Formatter.FormatLine(textSource, 0, 65536, paragraphProperties, null);
        }

        /// <summary>
        /// 获取符号的字号
        /// </summary>
        public double GetFontSize(MathContext context, ContentType type, int level)
        {
            // Every size is a factor of the constant 64, chosen by content type and then by level,
            // where 1 is largest and any level above 3 takes the smallest factor. For example a
            // Symbol at level 2 gets 1.125 × 64 = 72, an Alphabet at level 3 gets 0.58 × 64 =
            // 37.12, and ChineseText at level 5 falls to 0.368 × 64 = 23.552. Level 0 throws, and
            // negative levels fall to the last factor.
            var fontSize = DefaultFontSize;
            switch (type)
            {
                // Symbols run larger than plain characters at each level: 96 at level 1 against
                // 64.
                case ContentType.Symbol: //符号
                    switch (level)
                    {
                        case 0:
                            throw new ArgumentOutOfRangeException(nameof(level), level, null);
                        case 1:
                            return 1.5 * fontSize;
                        case 2:
                            return 1.125 * fontSize;
                        case 3:
                            return 0.87 * fontSize;
                        default:
                            return 0.63 * fontSize;
                    }
                case ContentType.Number: //数字
                case ContentType.Operator: //方程符号
                case ContentType.Alphabet: //字母
                case ContentType.GreekAlphabet: //希腊字母
                // Level 1 is the base size itself, 64.
                case ContentType.BoldOperator: //大型符号(积分号,求和符号等)
                case ContentType.Space: //空格
                    switch (level)
                    {
                        case 0:
                            throw new ArgumentOutOfRangeException(nameof(level), level, null);
                        case 1:
                            return 1.00 * fontSize;
                        case 2:
                            return 0.75 * fontSize;
                        case 3:
                            return 0.58 * fontSize;
                        default:
                            return 0.42 * fontSize;
                    }
                // Text is a little smaller than plain characters: 0.875 × 64 = 56 at level 1.
                case ContentType.ChineseText: //文本
                    switch (level)
                    {
                        case 0:
                            throw new ArgumentOutOfRangeException(nameof(level), level, null);
                        case 1:
                            return 0.875 * fontSize;
                        case 2:
                            return 0.656 * fontSize;
                        case 3:
                            return 0.508 * fontSize;
                        default:
                            return 0.368 * fontSize;
                    }
                // 自定义字体的大小默认为普通方程原符号的大小
                case ContentType.CustomFont:
                    switch (level)
                    {
                        case 0:
                            throw new ArgumentOutOfRangeException(nameof(level), level, null);
                        case 1:
                            return 1.00 * fontSize;
                        case 2:
                            return 0.75 * fontSize;
                        case 3:
                            return 0.58 * fontSize;
                        default:
                            return 0.42 * fontSize;
                    }
            }

            // Reached only for a type that none of the cases above covers.
            throw new ArgumentOutOfRangeException(nameof(type), type, null);
        }

        /// <summary>
        /// 获取字形的字体样式
        /// </summary>
        /// <param name="type">元素的类型</param>
        public FontWeight GetFontWeight(ContentType type)
        {
            // A set FontWeight wins for every content type, BoldOperator included.
            if (FontWeight != null)
                return FontWeight.Value;
            switch (type)
            {
                case ContentType.BoldOperator:
                    // Only BoldOperator is drawn heavier; every other listed type is normal.
                    return System.Windows.FontWeights.ExtraBold;
                case ContentType.Symbol:
                case ContentType.Number:
                case ContentType.Operator:
                case ContentType.Alphabet:
                case ContentType.ChineseText:
                case ContentType.GreekAlphabet:
                case ContentType.Space:
                case ContentType.CustomFont:
                    return System.Windows.FontWeights.Normal;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// 获取字形的倾斜样式
        /// </summary>
        /// <param name="type">元素的类型</param>
        public virtual FontStyle GetFontStyle(ContentType type)
        {
            // Virtual, so a subclass can replace the per-type choice; by default letters are
            // italic and everything else upright.
            if (FontStyle != null)
                return FontStyle.Value;
            switch (type)
            {
                case ContentType.Symbol:
                case ContentType.Number:
                case ContentType.Operator:
                case ContentType.ChineseText:
                case ContentType.BoldOperator:
                case ContentType.Space:
                case ContentType.CustomFont:
                    return System.Windows.FontStyles.Normal;
                case ContentType.Alphabet:
                case ContentType.GreekAlphabet:
                    return System.Windows.FontStyles.Italic;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// 获取字形的基础字体
        /// </summary>
        /// <param name="type">元素的类型</param>
        public FontFamily GetFontFamily(ContentType type)
        {
            // A set FontFamily replaces every per-type family, including the embedded one used for
            // CustomFont.
            if (FontFamily != null)
                return FontFamily;
            switch (type)
            {
                case ContentType.Symbol:
                case ContentType.Operator:
                case ContentType.GreekAlphabet:
                case ContentType.BoldOperator:
                    // A new FontFamily object is made on each call, so each Format call builds its
                    // own.
                    return new FontFamily("Symbol");
                case ContentType.Number:
                case ContentType.Alphabet:
                    return new FontFamily("Times New Roman");
                case ContentType.ChineseText:
                case ContentType.Space:
                    return new FontFamily("宋体");
                case ContentType.CustomFont:
                    // Loads a font bundled as a resource in another assembly, addressed by a pack
                    // URI plus a family name after the #.
                    return new FontFamily(new Uri("pack://application:,,,/EasiNote.Resources;component/Resources/Fonts/"), "./#en Regular");
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }

        /// <summary>
        /// 上下文关联的对象属性取值发生了变化
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Returns false and raises nothing when the value is equal under the default comparer;
        /// otherwise stores it and raises PropertyChanged with the caller's name.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }
    }
}
