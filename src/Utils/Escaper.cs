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
            // Matches whole strings only; a longer string containing these characters is returned
            // unchanged.
            if (text == "<")
            {
                text = "&lt;";
            }

            if (text == ">")
            {
                text = "&gt;";
            }

            if (text == "&")
            {
                text = "&amp;";
            }

            return text;
        }

        /// <summary>
        /// Inverse of XmlFilter for exactly the three entity strings; anything else passes through.
        /// </summary>
        public static string StrFilter(this string text)
        {
            if (text == "&lt;")
            {
                text = "<";
            }

            if (text == "&gt;")
            {
                text = ">";
            }

            if (text == "&amp;")
            {
                text = "&";
            }

            return text;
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
