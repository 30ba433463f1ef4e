using System.Collections.Generic;

namespace Sytazo.Windows.MathEditor.Document;

/// <summary>
///     光标锚点（光标可以出现到的地方是这个类型镜像）
/// </summary>
public interface ICaretAnchor : IMath
{
    /// <summary>
    ///     删光标锚点
    /// </summary>
    /// <returns></returns>
    List<IMath> RemoveCaretAnchor();

    /// <summary>
    ///     插入光标锚点
    /// </summary>
    /// <param name="sons"></param>
    void InsertCaretAnchor(List<IMath> sons);

    /// <summary>
    ///     是否需要移除
    /// </summary>
    /// <returns></returns>
    bool IsNeedRemove();
}
