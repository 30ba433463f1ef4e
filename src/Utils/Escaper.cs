namespace Sytazo.Windows.MathEditor.Utils
{
    public static class Escaper
    {
        /// <summary>
        /// The only whitespace character IsValid(char) accepts.
        /// </summary>
        private const char UnicodeSpace = ' ';

        /// <summary>
        /// 将生成的字符串进行过滤,处理对象是<,>,&
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string XmlFilter(this string text)
        {
            // Every occurrence is escaped, the ampersands first so the entities added here stay as
            // they are.
            return text.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;");
        }

        /// <summary>
        /// Inverse of XmlFilter: the three entities go back to their characters, the ampersands
        /// last; anything else passes through.
        /// </summary>
        public static string StrFilter(this string text)
        {
            return text.Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
        }

        public static bool IsValid(string text)
        {
            return !string.IsNullOrEmpty(text);
        }

        /// <summary>
        /// Rejects all whitespace except the plain space, so tabs and line breaks are refused.
        /// </summary>
        public static bool IsValid(char c)
        {
            return !char.IsWhiteSpace(c) || c == UnicodeSpace;
        }
    }
}
