namespace Sytazo.Windows.MathEditor.Utils;

/// <summary>
///     字符类型，根据这个确定用什么样的字体表现。
/// </summary>
public enum ContentType
{
    /// <summary>
    ///     字符，括号类
    /// </summary>
    Symbol = 0,

    /// <summary>
    ///     数字
    /// </summary>
    Number = 1,

    /// <summary>
    ///     操作符类型
    /// </summary>
    Operator = 2,

    /// <summary>
    ///     字母
    /// </summary>
    Alphabet = 3,

    /// <summary>
    ///     中文
    /// </summary>
    ChineseText = 4,

    /// <summary>
    ///     希腊字符
    /// </summary>
    GreekAlphabet = 5,

    /// <summary>
    ///     粗体符号
    /// </summary>
    BoldOperator = 6,

    /// <summary>
    ///     空格；制表符，换行符
    /// </summary>
    Space = 7,

    /// <summary>
    ///     自定义的字体
    /// </summary>
    CustomFont = 8
}
