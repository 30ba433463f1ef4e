namespace Sytazo.Windows.MathEditor.Document;

/// <summary>
///     规则管理
/// </summary>
public interface ICustomOperationRule
{
    #region 属性

    /// <summary>
    ///     是否允许回车
    /// </summary>
    public bool IsEnterEnable { get; }

    #endregion
}
