namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
///     常见的渲染显示用的层的枚举
/// </summary>
public enum KnownLayer
{
    /// <summary>
    ///     选取
    /// </summary>
    Selection,

    /// <summary>
    ///     数学
    /// </summary>
    Math,

    /// <summary>
    ///     光标
    /// </summary>
    Caret,

    /// <summary>
    ///     高亮
    /// </summary>
    Highlight
}
