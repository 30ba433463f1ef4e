#nullable enable

namespace Sytazo.Windows.MathEditor.Utils;

/// <summary>
///     括弧类型枚举类型
/// </summary>
public enum FenceType
{
    /// <summary>
    ///     无括弧
    /// </summary>
    None,

    /// <summary>
    ///     大括号
    /// </summary>
    Brace,

    /// <summary>
    ///     中括号
    /// </summary>
    Bracket,

    /// <summary>
    ///     小括号
    /// </summary>
    Parenthesis,

    /// <summary>
    ///     绝对值
    /// </summary>
    Absolute
}
