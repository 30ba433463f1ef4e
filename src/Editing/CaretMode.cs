namespace Sytazo.Windows.MathEditor.Editing;

/// <summary>
///     光标模式
/// </summary>
public enum CaretMode
{
    /// <summary>
    ///     底部光标
    /// </summary>
    Underline,

    /// <summary>
    ///     背景光标
    /// </summary>
    BackgroundHighlight,
    
    /// <summary>
    ///     横竖线光标
    /// </summary>
    Cursor
}
