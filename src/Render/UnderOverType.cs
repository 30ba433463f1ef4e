/*
 * A five-case enum of kinds for content placed under or over an element, with Other as the default
 * value.
 */
namespace Sytazo.Windows.MathEditor.Render;

/// <summary>
///     顶部底部类型
/// </summary>
public enum UnderOverType
{
    Other,
    RightArrow,
    LeftArrow,
    Equal,
    RightOverLeft
}
