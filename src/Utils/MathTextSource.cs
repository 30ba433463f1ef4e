/*
 * Feeds one string to the WPF TextFormatter as a single run with one set of properties, followed
 * by an end-of-paragraph marker.
 */
using System;
using System.Windows.Media.TextFormatting;

namespace Sytazo.Windows.MathEditor.Utils
{
    /// <summary>
    /// 公式渲染内容源
    /// </summary>
    public class MathTextSource : TextSource
    {
        /// <summary>
        /// 需要渲染的文本
        /// </summary>
        private readonly string _text;

        /// <summary>
        /// 渲染文本时使用的属性
        /// </summary>
        private readonly TextRunProperties _properties;

        /// <summary>
        /// 构造一个公式渲染用文本数据发生器.
        /// </summary>
        /// <param name="text">要渲染的文本.</param>
        /// <param name="properties">用于渲染的属性</param>
        public MathTextSource(string text, TextRunProperties properties)
        {
            _text = text;
            _properties = properties;
        }

        /// <summary>
        /// 根据指定的索引获取一个待渲染文本.不受控制字符
        /// </summary>
        /// <param name="textSourceCharacterIndex">字符索引.</param>
        /// <returns>一个文本渲染单元.</returns>
        public override TextRun GetTextRun(int textSourceCharacterIndex)
        {
            // Past the end the source returns an end-of-paragraph marker of length 1; before it,
            // one run covers the rest of the string. For "ab", index 0 gives a run of 2 and index
            // 2 the marker; an empty string yields the marker at once.
            if (textSourceCharacterIndex >= _text.Length)
                return new TextEndOfParagraph(1);
            return new TextCharacters(_text, textSourceCharacterIndex, _text.Length - textSourceCharacterIndex,
                _properties);
        }

        public override TextSpan<CultureSpecificCharacterBufferRange> GetPrecedingText(int textSourceCharacterIndexLimit)
        {
            // Clamps the limit into 0..length and returns the text from the start: for "ab" a
            // limit of 5 gives 2 characters and -1 gives none.
            var length = Math.Max(0, Math.Min(textSourceCharacterIndexLimit, _text.Length));
            var range = new CharacterBufferRange(_text, 0, length);
            return new TextSpan<CultureSpecificCharacterBufferRange>(length,
                new CultureSpecificCharacterBufferRange(_properties.CultureInfo, range));
        }

        public override int GetTextEffectCharacterIndexFromTextSourceCharacterIndex(int textSourceCharacterIndex)
        {
            // Indices map one to one, since the run properties carry no text effects.
            return textSourceCharacterIndex;
        }
    }
}
