namespace Sytazo.Windows.MathEditor.Utils;

/// <summary>
///     OverType枚举
/// </summary>
public enum OverType
{
    /// <summary>
    ///     其他
    /// </summary>
    Other,

    /// <summary>
    ///     点
    /// </summary>
    Dot,

    /// <summary>
    ///     右箭头
    /// </summary>
    ArrowRight,

    /// <summary>
    ///     平均值
    /// </summary>
    Average,

    /// <summary>
    ///     半圆
    /// </summary>
    Semicircle,

    /// <summary>
    ///     帽^
    /// </summary>
    Hat
}
