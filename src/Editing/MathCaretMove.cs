namespace Sytazo.Windows.MathEditor.Editing;

/// <summary>
///     光标移动
/// </summary>
public enum MathCaretMove
{
    /// <summary>
    ///     不移动
    /// </summary>
    None,

    /// <summary>
    ///     上
    /// </summary>
    Up,

    /// <summary>
    ///     下
    /// </summary>
    Down,

    /// <summary>
    ///     左
    /// </summary>
    Left,

    /// <summary>
    ///     右
    /// </summary>
    Right
}
