using System.Collections.Generic;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document;

/// <summary>
///     数学元素（纯逻辑数学元素）
/// </summary>
public interface IMath
{
    #region 属性

    /// <summary>
    ///     父元素
    /// </summary>
    public IMath Father { get; set; }

    /// <summary>
    ///     内容
    /// </summary>
    public List<IMath> Contents { get; }

    #endregion

    #region 方法

    /// <summary>
    ///     获得属性
    /// </summary>
    /// <returns></returns>
    List<IMathAttribute> GetMAttributes();

    /// <summary>
    ///     添加属性
    /// </summary>
    /// <param name="mathAttribute"></param>
    void AddMAttribute(IMathAttribute mathAttribute);

    /// <summary>
    ///     移除属性
    /// </summary>
    /// <param name="mathAttribute"></param>
    void RemoveMAttribute(IMathAttribute mathAttribute);

    /// <summary>
    ///     是否有某个属性
    /// </summary>
    /// <param name="name"></param>
    /// <param name="value"></param>
    /// <returns></returns>
    bool ContainMAttribute(string name, string value = null);

    /// <summary>
    ///     获取光标锚点
    /// </summary>
    /// <returns></returns>
    List<IMath> GetCaretAnchors();

    /// <summary>
    ///     生产一个视图对象
    /// </summary>
    /// <returns></returns>
    VathBase BuildVath();

    /// <summary>
    ///     获取竖直方向的锚点（因为竖方向关系复杂，需要在每个数学元素类文件中实现这个功能）
    /// </summary>
    /// <param name="verticalDirection"></param>
    /// <param name="currentMathRow"></param>
    /// <returns></returns>
    IMath GetCaretAnchorForVerticalMovement(VerticalDirection verticalDirection, IMath currentMathRow);
    
    /// <summary>
    /// 返回水平方向上可能的锚点(不含自身)
    /// </summary>
    /// <returns></returns>
    List<IMath> GetCaretAnchorsForHorizontalMovement();
    
    /// <summary>
    /// 判断math是否是当前数学元素中的某个后代数学元素。
    /// </summary>
    /// <param name="math"></param>
    /// <returns></returns>
    bool Contains(IMath math);
    #endregion
}

/// <summary>
///     垂直移动方向
/// </summary>
public enum VerticalDirection
{
    /// <summary>
    /// Passed to GetCaretAnchorForVerticalMovement, where each element decides the target row.
    /// </summary>
    Up,
    Down
}
