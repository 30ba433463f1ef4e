using System.Text.RegularExpressions;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
/// One operator or symbol, drawn in the font that its characters call for.
/// </summary>
public class Vo : Vatom
{
    // The first matching pattern wins, so the order matters where patterns overlap.
    private static readonly (string Pattern, ContentType Type)[] s_patterns =
    {
        (OperatorSymbolPatterns.SymbolPattern, ContentType.Symbol),
        (OperatorSymbolPatterns.BoldOperatorPattern, ContentType.BoldOperator),
        (OperatorSymbolPatterns.NumberPattern, ContentType.Number),
        (OperatorSymbolPatterns.GreekAlphabetPattern, ContentType.GreekAlphabet),
        (OperatorSymbolPatterns.CustomFontFamilyPattern, ContentType.CustomFont),
        (OperatorSymbolPatterns.ChineseTextPattern, ContentType.ChineseText),
        (OperatorSymbolPatterns.AlphabetPattern, ContentType.Alphabet),
    };

    public Vo(string text) : base(text, GetContentType(text))
    {
    }

    private static ContentType GetContentType(string text)
    {
        foreach (var (pattern, type) in s_patterns)
        {
            if (Regex.IsMatch(text, pattern))
            {
                return type;
            }
        }

        return ContentType.Operator;
    }
}
