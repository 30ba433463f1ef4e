/*
 * Builds regular-expression character classes that sort math glyphs into rendering groups, mostly
 * by joining OperatorSymbols constants between square brackets. Each pattern is computed once into
 * a static readonly field and exposed through a read-only property, so callers only ever read
 * fixed strings. The constants are inserted without escaping, so every character of a constant
 * becomes a class member on its own. A constant containing ']', '-' or '\' would change the class
 * instead of simply adding itself.
 */
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Render
{
    internal static class OperatorSymbolPatterns
    {
        /// <summary>
        /// Any single character from the integral, sum, product and capital-pi constants matches. A
        /// whole multi-character string is not matched as a unit.
        /// </summary>
        private static readonly string s_symbolPattern = "[" + OperatorSymbols.IntegrateCommand +
                                                              OperatorSymbols.SumCommand +
                                                              OperatorSymbols.ProductCommand +
                                                              OperatorSymbols.CapitalPi + "]";
        public static string SymbolPattern => s_symbolPattern;
        // 原为 [A-z]，会将一些符号括进去，应使用 Unicode C 语言转义，将特定的区间排除
        private static readonly string s_alphabetPattern = "[!-'*,.-<>-Z^-z]";
        /// <summary>
        /// The class spans '!' to ''', '*', ',', '.' to '&lt;', '&gt;' to 'Z' and '^' to 'z'.
        /// Digits, '/', ':', ';', '?', '@', '_' and the backquote therefore match too. Space, '(',
        /// ')', '+', '-', '=', '[', '\', ']' and everything after 'z' do not.
        /// </summary>
        public static string AlphabetPattern => s_alphabetPattern;

        /// <summary>
        /// LetterX and LetterY are members here and also in CustomFontFamilyPattern. Their
        /// characters match both classes, so the caller's order of tests decides which group they
        /// land in.
        /// </summary>
        private static readonly string s_chineseTextPattern = "[" + OperatorSymbols.FullEqualCommand +
                                                                    OperatorSymbols.EmptySetCommand +
                                                                    OperatorSymbols.SimilarCommand +
                                                                    OperatorSymbols.UnionCommand +
                                                                    OperatorSymbols.IntersectionCommand +
                                                                    OperatorSymbols.AngleCommand +
                                                                    OperatorSymbols.Triangle +
                                                                    OperatorSymbols.Circle +
                                                                    OperatorSymbols.Parallelogram +
                                                                    OperatorSymbols.LessOrEqualCommand +
                                                                    OperatorSymbols.LargerOrEqualCommand +
                                                                    OperatorSymbols.LetterX +
                                                                    OperatorSymbols.LetterY + "]";
        public static string ChineseTextPattern => s_chineseTextPattern;

        /// <summary>
        /// The circled digits one through ten, which are ten consecutive code points.
        /// </summary>
        private static readonly string s_numberPattern = "[①-⑩]";
        public static string NumberPattern => s_numberPattern;

        private static readonly string s_boldOperatorPattern = "[" + OperatorSymbols.AnySymbol +
                                                                     OperatorSymbols.ExistSymbol + "]";
        public static string BoldOperatorPattern => s_boldOperatorPattern;
        /// <summary>
        /// Covers the 26 private-use code points U+F061 through U+F07A inclusive; Greek letters in
        /// their standard Unicode block do not match.
        /// </summary>
        private static readonly string s_greekAlphabetPattern = "[\uF061-\uF07A]";
        public static string GreekAlphabetPattern => s_greekAlphabetPattern;
        private static readonly string s_customFontFamilyPattern = "[" + OperatorSymbols.MuchLessThan +
                                                                         OperatorSymbols.MuchGreaterThan +
                                                                         OperatorSymbols.NeitherSubSetNorEqual +
                                                                         OperatorSymbols.NeitherSuperSetNorEqual +
                                                                         OperatorSymbols.ProperSubset +
                                                                         OperatorSymbols.SubSetNotEqual +
                                                                         OperatorSymbols.SuperSetNotEqual +
                                                                         OperatorSymbols.HorizontalParallelogram +
                                                                         OperatorSymbols.Nabla +
                                                                         OperatorSymbols.EulerNumber +
                                                                         OperatorSymbols.LetterX +
                                                                         OperatorSymbols.LetterY + 
                                                                         OperatorSymbols.Check +
                                                                         OperatorSymbols.DoubleIntegral +
                                                                         OperatorSymbols.ComplementSet +
                                                                         OperatorSymbols.ParallelAndEqual + "]";
        public static string CustomFontFamilyPattern => s_customFontFamilyPattern;

    }
}
