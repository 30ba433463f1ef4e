using System.Collections.Generic;

namespace Sytazo.Windows.MathEditor.Document;

/// <summary>
///     拆分和合并的核心接口（将连续的数学元素分开和合并起来）
/// </summary>
public interface ISplitMerge : ICaretAnchor
{
    #region 公共方法

    /// <summary>
    ///     是否需要拆分
    /// </summary>
    /// <returns></returns>
    bool IsNeedSplit();

    /// <summary>
    ///     合并（需要合并的元素完成合并后返回给上一个）
    /// </summary>
    /// <param name="next"></param>
    /// <returns></returns>
    bool Merge(ISplitMerge next);

    /// <summary>
    ///     创建新实例
    /// </summary>
    /// <param name="maths"></param>
    /// <returns></returns>
    IMath NewInstance(List<IMath> maths);

    #endregion
}
