/*
 * A caret location in the math document, given as a row element and an index into that row's
 * Contents. It also holds pending insert and remove lists that describe an edit in progress.
 * GetNewPosition works out where the caret lands after that edit. IsLegal checks that landing spot
 * against several layout rules and, on failure, reports which way to move. SetNewPosition adopts
 * another position and clears the pending edits. MathPositionStatus turns a position into a
 * serialized snapshot plus the row's node level, and can rebuild a position from that snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Selection.Handler;
using Sytazo.Windows.MathEditor.Utils;
using Sytazo.Linq;

namespace Sytazo.Windows.MathEditor.Document;

/// <summary>
///     数学位置（把所有数学元素能表达的光标位置抽象为这个类，一个数学位置对应到一个具体显示的光标）
/// </summary>
public class MathPosition
{
    #region 成员字段

    /// <summary>
    ///     运算执行完成后需要删除的数学
    /// </summary>
    public readonly List<IMath> RemoveMaths;

    /// <summary>
    ///     运算执行完成后需要插入的数学
    /// </summary>
    public readonly List<IMath> InsertMaths;

    #endregion

    #region 属性

    /// <summary>
    ///     当前光标所在行位置
    /// </summary>
    /// <remarks>
    ///     -1,Mrow的第一个位置
    ///     0，Mrow第一个元素的后面
    ///     1，Mrow第二个元素的后面
    ///     ......
    ///     Contents.Count - 1,Mrow的最后一个位置
    /// </remarks>
    public int CurrentIndex { get; set; }

    /// <summary>
    ///     当前光标
    /// </summary>
    public IMath CurrentMath => CurrentIndex == -1 || !CurrentMathRow.Contents.Any() ? null : CurrentMathRow.Contents[CurrentIndex];

    /// <summary>
    ///     当前文本光标所在行
    /// </summary>
    public IMath CurrentMathRow { get; set; }

    /// <summary>
    ///     DeleteKey
    /// </summary>
    public LogicalDirection DeleteDirection { get; set; }

    #endregion

    #region 构造器

    /// <summary>
    ///     根据文档数据结构初始化位置
    /// </summary>
    public MathPosition()
    {
        // The row stays null until the caller assigns one. IsLegal reads the row's Contents and
        // Father, so the row must be set before that call.
        this.CurrentIndex = -1;
        this.CurrentMathRow = null;
        this.RemoveMaths = new List<IMath>();
        this.InsertMaths = new List<IMath>();
    }

    /// <summary>
    ///     拷贝构造
    /// </summary>
    /// <param name="position"></param>
    [Obsolete("建议逐步改为position.GetNewPosition()")]
    public MathPosition(MathPosition position) : this()
    {
        // Only the index and row are copied. The new instance starts with empty insert and remove
        // lists and the default DeleteDirection value.
        if (position == null) { throw new ArgumentNullException(nameof(position)); }

        this.CurrentIndex = position.CurrentIndex;
        this.CurrentMathRow = position.CurrentMathRow;
    }

    #endregion

    #region 公共方法

    /// <summary>
    ///     求出本次变化后的新位置（本次变化是指此前的插入数学或者删除数学）
    ///     把实际引起光标位置需要发生变化的抽象出来（例如光标左侧有数学, 删除操作, 不同方向的删除光标不一定发生变化）
    /// </summary>
    /// <returns></returns>
    public MathPosition GetNewPosition()
    {
        // Insert only: the caret moves right past the inserted elements. For example, index 2 with
        // 3 inserted gives 5.
        if (InsertMaths.Any() && !RemoveMaths.Any()) { return new MathPosition(this) { CurrentIndex = this.CurrentIndex + InsertMaths.Count }; }

        // Remove only: a backward delete moves the caret left by the number removed (index 4 with
        // 2 removed gives 2). Any other direction leaves the index unchanged.
        if (!InsertMaths.Any() && RemoveMaths.Any())
        {
            return this.DeleteDirection == LogicalDirection.Backward
                       ? new MathPosition(this) { CurrentIndex = this.CurrentIndex - RemoveMaths.Count }
                       : new MathPosition(this);
        }

        // Both inserts and removes: a backward delete subtracts the removed count and then adds
        // the inserted count (index 4, 2 removed, 1 inserted gives 3). Otherwise only the inserted
        // count is added.
        if (InsertMaths.Any() && RemoveMaths.Any())
        {
            return this.DeleteDirection == LogicalDirection.Backward
                       ? new MathPosition(this)
                       {
                           CurrentIndex = this.CurrentIndex - RemoveMaths.Count + InsertMaths.Count
                       }
                       : new MathPosition(this) { CurrentIndex = this.CurrentIndex + InsertMaths.Count };
        }

        // Nothing is pending, so the result is a copy with the same index and row.
        return new MathPosition(this);
    }

    /// <summary>
    ///     是否合法位置
    /// </summary>
    /// <returns></returns>
    public bool IsLegal() => IsLegal(out _);

    /// <summary>
    /// On failure, direction says which way to move away from the illegal spot. On success it is
    /// always Backward.
    /// </summary>
    public bool IsLegal(out LogicalDirection direction)
    {
        //本次变化后的位置;
        var position = GetNewPosition();

        // Every check below uses the position after the pending edit, not this instance's current
        // index.
        var mathRow = position.CurrentMathRow;
        var count = mathRow.Contents.Count;
        var rightIndex = position.CurrentIndex + 1;

        // Applies to a split-merge row whose father is an Mrow. Index -1 asks to move backward,
        // and the last index (Count - 1) asks to move forward.
        if (mathRow is ISplitMerge splitMerge && splitMerge.Father is Mrow) //选中的文字被拆分为多段，光标处于段落的起始处
        {
            if (position.CurrentIndex == -1)
            {
                direction = LogicalDirection.Backward;
                return false;
            }

            if (position.CurrentIndex == splitMerge.Contents.Count - 1)
            {
                direction = LogicalDirection.Forward;
                return false;
            }
        }

        //下一个数学元素是上标或者下标
        if (rightIndex < count && mathRow.Contents[rightIndex].ContainMAttribute(MAttributeString.MaxSize, MAttributeString.NoMathSpace) && mathRow.Contents[rightIndex] is Msup)
        {
            // The next element is an Msup that carries the MaxSize/NoMathSpace attribute, so the
            // caret is pushed forward past it.
            direction = LogicalDirection.Forward;
            return false;
        }

        //单个符号的底，不能插入光标
        if (mathRow.Father.ContainMAttribute(MAttributeString.MinSize, MAttributeString.SingleSymbol))
        {
            // Inside a father marked MinSize/SingleSymbol, no index is legal. From -1 the caret
            // moves backward; from any other index it moves forward.
            direction = position.CurrentIndex == -1 ? LogicalDirection.Backward : LogicalDirection.Forward;
            return false;
        }

        //table第一个单元格，开始位置 结束位置都不可进入
        if (mathRow is Mrow row && row.Contents.OneOrDefault() is Mtable)
        {
            // A row for which OneOrDefault gives an Mtable is refused at every index. The
            // directions here are the reverse of the previous rule: from -1 the caret moves
            // forward, otherwise backward.
            direction = position.CurrentIndex == -1 ? LogicalDirection.Forward : LogicalDirection.Backward;
            return false;
        }

        // No rule matched, so the spot is legal.
        direction = LogicalDirection.Backward;
        return true;
    }

    /// <summary>
    ///     把一个新的数学位置赋值给当前数学位置
    /// </summary>
    /// <param name="position"></param>
    public void SetNewPosition(MathPosition position)
    {
        // Index and row are taken and what was pending here is dropped, so this instance stands
        // exactly where the given position stands.
        if (position == null) { throw new ArgumentNullException(nameof(position)); }

        // Because the pending lists are cleared after copying, a later GetNewPosition on this
        // instance returns a plain copy until new edits are queued.
        this.CurrentIndex = position.CurrentIndex;
        this.CurrentMathRow = position.CurrentMathRow;
        this.InsertMaths.Clear();
        this.RemoveMaths.Clear();
    }

    #endregion
}

/// <summary>
///     数学位置的状态类
/// </summary>
internal class MathPositionStatus
{
    #region 字段

    /// <summary>
    /// A cached root. It stays null until Root is set, as BuildPosition does.
    /// </summary>
    private IMath root;

    #endregion

    #region 属性

    /// <summary>
    ///     光标索引
    /// </summary>
    public int Index { get; set; }

    /// <summary>
    ///     当前行节点层次
    /// </summary>
    public string CurrentRowNodeLevel { get; set; } = "";

    /// <summary>
    ///     Math实例
    /// </summary>
    public string MathData { get; set; } = "";

    /// <summary>
    ///     数学元素根节点
    /// </summary>
    public IMath Root
    {
        // With no cached root, every read calls the deserializer on MathData again.
        get => this.root ?? MathHelper.Deserializer(this.MathData);
        set => this.root = value;
    }

    #endregion

    #region 句柄方法

    /// <summary>
    ///     根据当前MathPosition构建MathPositionStatus
    /// </summary>
    /// <param name="mathPosition"></param>
    /// <returns></returns>
    public static MathPositionStatus BuildStatus(MathPosition mathPosition)
    {
        // The snapshot stores the serialized MathRoot of a provider built from the row, together
        // with the row's node level in that provider.
        var provider = new MathDocumentTreeProvider(mathPosition.CurrentMathRow);
        var currentRowNodeLevel = provider.GetNodeLevel(mathPosition.CurrentMathRow);
        // If the provider cannot find the row, the snapshot stops with an
        // InvalidOperationException.
        if (currentRowNodeLevel == null) { throw new InvalidOperationException("Can not found node"); }

        var mathData = MathHelper.Serializer(provider.MathRoot);
        return new MathPositionStatus { Index = mathPosition.CurrentIndex, CurrentRowNodeLevel = currentRowNodeLevel, MathData = mathData };
    }

    /// <summary>
    ///     根据MathPositionStatus构建MathPosition
    /// </summary>
    /// <param name="status"></param>
    /// <returns></returns>
    public static MathPosition BuildPosition(MathPositionStatus status)
    {
        // The document is deserialized once and cached in status.Root, so Root returns the same
        // tree that the new position's row belongs to.
        var math = MathHelper.Deserializer(status.MathData);
        status.Root = math;

        var provider = new MathDocumentTreeProvider(math);
        // The row is found by the node level recorded in BuildStatus, so a level must point to the
        // matching element in the rebuilt tree.
        var currentMathRow = provider.FindByNodeLevel(status.CurrentRowNodeLevel);
        if (currentMathRow == null) { throw new InvalidOperationException("Can not found node"); }

        // Only the row and index are restored; DeleteDirection and the pending lists start fresh.
        return new MathPosition { CurrentMathRow = currentMathRow, CurrentIndex = status.Index };
    }

    #endregion
}
