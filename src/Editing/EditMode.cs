namespace Sytazo.Windows.MathEditor.Editing;

/// <summary>
///     编辑模式
/// </summary>
public enum EditMode
{
    /// <summary>
    ///     插入模式
    /// </summary>
    Insert,

    /// <summary>
    ///     选择模式
    /// </summary>
    Select
}
