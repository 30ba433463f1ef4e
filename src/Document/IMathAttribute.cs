namespace Sytazo.Windows.MathEditor.Document;

/// <summary>
///     数学元素属性
/// </summary>
public interface IMathAttribute
{
    #region 属性

    /// <summary>
    ///     属性名字
    /// </summary>
    public string Name { get; }

    /// <summary>
    ///     属性值
    /// </summary>
    public string Value { get; set; }

    #endregion
}
