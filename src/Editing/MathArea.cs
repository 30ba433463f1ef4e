/*
 * Turns keyboard and IME text, deletions, table edits and colour changes into edits of the math
 * tree. The tree belongs to a MathView this control creates and wraps. Each structural step is
 * paired with an undo/redo operation passed to InsertOperation, which drops it while
 * IsUndoRedoEnable is false; callers group steps into one undo step by opening a transaction on
 * UndoRedo. PerformInput and PerformDelete both follow the primary edit with the same fix-up
 * chain: move the caret out of base/script areas, fix ISplitMerge containers, remove nested Mrow,
 * move back in, fix the caret, then call Document.UpdateCaret. The caret, IME support, selection
 * box and input handlers all receive this control and share its caret position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Sytazo.Documents;
using Sytazo.IO;
using Sytazo.Linq;
using Sytazo.Windows.Input;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Editing.EditingHandler;
using Sytazo.Windows.MathEditor.Render;
using Sytazo.Windows.MathEditor.Selection;
using Sytazo.Windows.MathEditor.Selection.EditHandler;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// 编辑区容器
    /// 在MathView的基础上扩展编辑控制
    /// </summary>
    public class MathArea : Control,ITextCaret
    {
        #region 字段 & 属性 

        /// <summary>
        /// 光标
        /// </summary>
        private readonly Caret _caret;

        /// <summary>
        /// 渲染视图
        /// </summary>
        private readonly MathView _view;

        /// <summary>
        /// 输入法支持
        /// </summary>
        private readonly ImeSupport _ime;

        /// <summary>
        /// 内容
        /// </summary>
        private readonly MathDocument _mathDocument;

        /// <summary>
        /// 选择框
        /// </summary>
        private SelectionBox _selectionBox;

        /// <summary>
        /// 撤销重做，被记录的算子只能是纯数据或者跟编辑控件无关的对象
        /// </summary>
        private IUndoRedoProvider _undoRedo;

        /// <summary>
        /// 编辑状态
        /// </summary>
        private EditMode _editMode;

        /// <summary>
        /// 光标
        /// </summary>
        public Caret Caret => _caret;

        /// <summary>
        /// 绑定的视图对象
        /// </summary>
        public MathView MathView => _view;

        /// <summary>
        /// 输入法支持
        /// </summary>
        public ImeSupport Ime => _ime;

        /// <summary>
        /// 编辑器内容
        /// </summary>
        public MathDocument Document => _mathDocument;

        /// <summary>
        /// 选择框
        /// </summary>
        public SelectionBox SelectionBox
        {
            get => _selectionBox;
            private set => _selectionBox = value;
        }

        /// <summary>
        /// 撤销重做
        /// </summary>
        public IUndoRedoProvider UndoRedo
        {
            // Created lazily on first read. A provider assigned before that replaces the default.
            // Assigning null makes the next read create a fresh UndoRedoProvider.
            get => _undoRedo ?? (_undoRedo = new UndoRedoProvider());
            set => _undoRedo = value;
        }
        
        /// <summary>
        /// 激活撤销重做
        /// </summary>
        private bool _isUndoRedoEnable = true;

        /// <summary>
        /// 撤销重做是否激活，记录的算子只能是纯数据或者跟编辑控件无关的对象
        /// </summary>
        public bool IsUndoRedoEnable
        {
            // This flag only gates InsertOperation and CommitOperationTransaction. Transactions
            // are still begun on UndoRedo while it is false; they just receive no operations.
            get => _isUndoRedoEnable;
            set => _isUndoRedoEnable = value;
        }

        /// <summary>
        /// 表格是否可以编辑
        /// </summary>
        private bool _isMtableEnable = true;

        /// <summary>
        /// 表格是否可以编辑
        /// </summary>
        public bool IsMtableEnable
        {
            get => _isMtableEnable;
            set => _isMtableEnable = value;
        }

        /// <summary>
        /// 编辑状态
        /// </summary>
        public EditMode EditMode => _editMode;
        #endregion

        static MathArea()
        {
            // Points the default style key at this type, so the control's template is looked up
            // for MathArea rather than for Control.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MathArea), new FrameworkPropertyMetadata(typeof(MathArea)));
        }

        /// <summary>
        /// The view is created first because the document is taken from it. Caret, IME support and
        /// selection box each receive this control. The mouse and command handler objects are not
        /// kept in fields here. The keyboard handler is only created from the Loaded event, so no
        /// keyboard handler exists before the control has loaded.
        /// </summary>
        public MathArea(CaretMode mode = CaretMode.Underline)
        {
            _view = new MathView();
            _mathDocument = _view.Document;
            _caret = new Caret(this, mode);
            _ime = new ImeSupport(this);
            SelectionBox = new SelectionBox(this);
            _ = new MouseHandler(this);
            _ = new CommandHandler(this);
            Loaded += (sender, e) => { _ = new KeyboardHandler(this); };
            ContextMenu = MathCustomMenuConstructor.BuildContextMenu(this);
        }

        #region public operation

        /// <summary>
        /// 改变编辑状态
        /// </summary>
        /// <param name="editMode"></param>
        public void ChangeEditMode(EditMode editMode)
        {
            // 双击选择 直接返回选择状态
            if (SelectionBox.IsDoubleClickSelection)
            {
                // A double-click selection overrides the requested mode, so the control stays in
                // Select.
                editMode = EditMode.Select;
            }

            _editMode = editMode;
            // Entering Select hides the caret. Any other mode clears the selected items instead,
            // so a caret and a selection are not shown together.
            if (editMode == EditMode.Select)
            {
                Caret.Hide();
            }
            else
            {
                SelectionBox.UnselectMathItems();
            }
        }

        /// <summary>
        /// 修改光标样式
        /// </summary>
        /// <param name="mode"></param>
        public void ChangeCaretMode(CaretMode mode)
        {
            Caret.SetLayersByCaretMode(mode);
            // 重绘选择框
            SelectionBox.RefreshSelectionBox(this);
        }

        /// <summary>
        /// 把输入数据插入光标
        /// </summary>
        /// <param name="text"></param>
        public void PerformInput(string text)
        {
            // 过滤特殊字符
            if (!Escaper.IsValid(text))
            {
                // The whole string is rejected if Escaper rejects it; characters are then checked
                // again one by one below.
                return;
            }

            // One transaction covers the selection removal and every per-character insert, so
            // typing a string undoes as one step. It is committed only through
            // CommitOperationTransaction, but the using statement disposes it in every case.
            using (var transaction = UndoRedo.BeginTransaction())
            {
                // 如果处于选择状态,则先删除已选择的元素，然后进入输入状态
                if (EditMode == EditMode.Select)
                {
                    // The selection is removed inside the transaction, so a single undo restores
                    // both the removed items and the state before typing.
                    RemoveSelection();
                    _editMode = EditMode.Insert;
                }

                // 一个个的转换并插入
                foreach (var item in text)
                {
                    // 不支持的字符，过滤掉
                    if (!Escaper.IsValid(item))
                    {
                        continue;
                    }

                    // 控制字符，过滤掉
                    if (item < ' ')
                    {
                        // Characters below the space character, such as tab or newline, are
                        // dropped here.
                        continue;
                    }

                    // Each character becomes its own node and runs the full insert path. For
                    // example, "x2+中 " yields Mi("x"), Mn("2"), Mo("+"), Mtext("中") and Mtext("
                    // "). The space is excluded from the Mo branch by the != ' ' test, so it falls
                    // through to Mtext.
                    if (item >= '0' && item <= '9' || item == '.')
                    {
                        // 数字/点[num]
                        PerformInput(new Mn(item.ToString()));
                    }
                    else if (item >= 'A' && item <= 'Z' || item >= 'a' && item <= 'z')
                    {
                        // 大小写字母[Id]
                        PerformInput(new Mi(item.ToString()));
                    }
                    else if (item <= 127 && item > 0 && item != ' ')
                    {
                        // 除数字字母外的其他Ascii字符[Mo]
                        PerformInput(new Mo(item.ToString()));
                    }
                    else
                    {
                        // 空格及非Ascii字符（中文特殊符号）[Mtext]
                        PerformInput(new Mtext(item.ToString()));
                    }
                }
                CommitOperationTransaction(transaction);
            }
        }
        
        /// <summary>
        /// 把数据插入光标
        /// </summary>
        /// <param name="math"></param>
        public void PerformInput(IMath math)
        {
            // beginUndoRedoTransaction stays false, so the recorded steps go into whatever
            // transaction the caller has open.
            PerformInput(new List<IMath> {math});
        }

        /// <summary>
        /// 插入操作
        /// </summary>
        /// <param name="maths">准备插入的元素集合</param>
        /// <param name="beginUndoRedoTransaction">是否需要处理撤销重做过程</param>
        public void PerformInput(List<IMath> maths,bool beginUndoRedoTransaction = false)
        {
            // An empty list records nothing and opens no transaction.
            if (0 == maths.Count)
            {
                return;
            }

            // The last inserted node; it decides where the caret lands after a split below.
            var current = maths.Last();

            // Starts as the number of inserted nodes and grows below by how far the caret moves
            // when leaving a base/script area.
            var mathCount = maths.Count;
            
            #region 插入新输入
            // Snapshots before and after the insert drive undo and redo. Undo goes to the after
            // position and calls Document.Remove once per inserted node. Redo goes back to the
            // before position and inserts the same list again.
            var firstPosition = Caret.Position.GetNewPosition();

            Document.Insert(Caret.Position, maths);

            var secondPosition = Caret.Position.GetNewPosition();

            // 设置撤销回退
            Action undo = () =>
            {
                Caret.Position.SetNewPosition(secondPosition);
                // 按插入数量逐个删除
                for (var i = 0; i < maths.Count; i++)
                {
                    Document.Remove(Caret.Position);
                }
            };
            Action redo = () =>
            {
                Caret.Position.SetNewPosition(firstPosition);
                Document.Insert(Caret.Position, maths);
            };
            // The transaction, when requested, is opened after the insert has happened but before
            // the first InsertOperation. Because of that, the insert step is still recorded inside
            // it.
            IUndoRedoTransaction transaction = null;
            if (beginUndoRedoTransaction)
            {
                transaction = UndoRedo.BeginTransaction();
            }

            InsertOperation(new EditOperation(undo, redo));
            #endregion

            #region Base\Script修正

            // 根据新输入，调整光标进入base\right区域
            var operations = Document.MoveoutBaseofScript(Caret.Position);
            // MoveoutBaseofScript returns a list of steps, recorded together as one
            // CombinationOperation.
            InsertOperation(new CombinationOperation(operations));
            #endregion
            #region CaretAnchor修正

            // 插入后，光标应该停留的位置
            var afterPosition = Caret.Position.GetNewPosition();
            // 增加插入元素的数量
            mathCount += (afterPosition.CurrentIndex - secondPosition.CurrentIndex);

            // 修正：CaretAnchor需要往上提升
            var caretAnchor = afterPosition.CurrentMathRow as ICaretAnchor;
            // The growth of mathCount is the caret's index shift from leaving a base/script area.
            // For example, a caret at index 3 after inserting one node that ends at index 5 makes
            // mathCount 1 + 2 = 3. This branch then handles an ISplitMerge caret row that reports
            // it must be split around the new input.
            if (caretAnchor is ISplitMerge splitMerge && splitMerge.IsNeedSplit())
            {
                var grandFather = caretAnchor.Father;
                // 非升级出来的舍入型，需要先创建一个行节点
                if (!(grandFather is Mrow))
                {
                    // When the container's father is not an Mrow, a new Mrow is created around it,
                    // so there is a row to lift the contents into.
                    ICaretAnchor currentRow = new Mrow();
                    var currentRowContents = new List<IMath>() { caretAnchor };
                    // 这里不做历史纪录，会导致 caretAnchor提升元素找不到栈
                    currentRow.InsertCaretAnchor(currentRowContents);
                    InsertOperation(new EditCaretAnchorOperation(currentRow, currentRowContents, false));
                    grandFather = currentRow;
                }

                // The index and count are read before RemoveCaretAnchor, because afterwards the
                // container is no longer in grandFather. The list RemoveCaretAnchor returns is
                // recorded with flag true below.
                var index = grandFather.Contents.IndexOf(caretAnchor);
                var count = caretAnchor.Contents.Count;
                var removeCaretAnchors = caretAnchor.RemoveCaretAnchor();
                Caret.Position.CurrentMathRow = grandFather;
                // The caret is placed on the last inserted node in grandFather. If that node is
                // itself an ISplitMerge, the caret goes to the end of its contents instead.
                Caret.Position.CurrentIndex = grandFather.Contents.IndexOf(current);
                if (maths.Last() is ISplitMerge merge)
                {
                    Caret.Position.CurrentMathRow = merge;
                    Caret.Position.CurrentIndex = merge.Contents.Count - 1;
                }
                InsertOperation(new EditCaretAnchorOperation(caretAnchor, removeCaretAnchors, true));


                // 临时保存光标前，光标后数量
                var preCount = firstPosition.CurrentIndex + 1;
                // preCount includes the slot at firstPosition, since index -1 means the start of
                // the row. Example: the container held 6 nodes after the insert, the caret was at
                // index 1, and mathCount is 1. Then preCount is 2 and postCount is 3; postIndex is
                // index+3. So nodes index..index+1 go to preMath, nodes index+3..index+5 go to
                // postMath, and the inserted node at index+2 stays in grandFather.
                var postCount = count - mathCount - preCount;

                // 临时保存光标前，光标后索引
                var preIndex = index;
                var postIndex = index + count - postCount;
                // Two empty containers of the same kind as the split one receive the parts before
                // and after the input.
                var preMath = splitMerge.NewInstance(new List<IMath>());
                var postMath = splitMerge.NewInstance(new List<IMath>());

                // A part with no nodes produces no container in the tree. For that reason
                // undoSplit only touches holders that received contents.
                MergeMatom(preIndex, preCount, postIndex, postCount, grandFather, preMath, postMath);

                // 设置撤销回退
                Action undoSplit = () =>
                {
                    // Undo calls RemoveCaretAnchor on each non-empty holder. Redo runs MergeMatom
                    // again with the captured indices and counts.
                    if (preMath is ISplitMerge preMergeMath && !preMath.IsContentsEmpty())
                    {
                        preMergeMath.RemoveCaretAnchor();
                    }
                    if (postMath is ISplitMerge postMergeMath && !postMath.IsContentsEmpty())
                    {
                        postMergeMath.RemoveCaretAnchor();
                    }
                };
                Action redoSplit = () => { MergeMatom(preIndex, preCount, postIndex, postCount, grandFather, preMath, postMath); };
                InsertOperation(new EditOperation(undoSplit, redoSplit));
            }
            #endregion
            #region Mrow合并
            // The last inserted node that is not an empty ISplitMerge gives the caret position for
            // merging. Enumerable.Last throws InvalidOperationException when no node qualifies.
            var lastInserted = maths.Last(m => !(m is ISplitMerge) || !m.IsContentsEmpty());

            var lastInsertedIndex = lastInserted.Father.Contents.IndexOf(lastInserted);
            var caretPosition = new MathPosition()
            {
                CurrentMathRow = lastInserted.Father,
                CurrentIndex = lastInsertedIndex
            };

            // Merging runs on the father of the first inserted node, with the caret set to just
            // after lastInserted.
            MergeContents(maths.First().Father, caretPosition);
            #endregion

            // 修正光标
            Caret.FixPosition();
            #region 嵌套列修正

            // Positions before and after nest removal are captured, so the caret move it causes is
            // recorded as a CaretOperation.
            var firstPosition2 = Caret.Position.GetNewPosition();

            var removeNestMrowOperations = Document.RemoveNestMrow(Caret.Position);

            var secondPosition2 = Caret.Position.GetNewPosition();

            // RemoveNestMrow may return null; nothing is recorded for it then, but the caret
            // operation still is.
            if (removeNestMrowOperations != null)
            {
                InsertOperation(removeNestMrowOperations);
            }

            InsertOperation(new CaretOperation(this, firstPosition2, secondPosition2));

            // 根据新输入，调整光标进入base\right区域
            var operationsIn = Document.MoveinBaseofScript(Caret.Position);
            // This moves the caret back into base/script areas, the counterpart of the move-out
            // done earlier.
            InsertOperation(new CombinationOperation(operationsIn));
            #endregion

            #region 光标保持最终位置
            // 修正光标
            Caret.FixPosition();
            // The final caret move from after nest removal to the fixed position is recorded, then
            // the document is told where the caret ends up.
            var thirdPosition = Caret.Position.GetNewPosition();
            InsertOperation(new CaretOperation(this, secondPosition2, thirdPosition));
            Document.UpdateCaret(thirdPosition);

            #endregion
            // Only a transaction opened by this call is committed and disposed; a caller-owned
            // transaction is left to the caller.
            transaction?.Commit();
            transaction?.Dispose();
        }

        /// <summary>
        /// 将父元素的内容尽可能的合并到父元素中
        /// </summary>
        /// <param name="father"></param>
        /// <param name="caretPosition"></param>
        internal void MergeContents(IMath father, MathPosition caretPosition)
        {
            // The caret starts at the given position, so the later adjustments are relative to it.
            Caret.Position.CurrentIndex = caretPosition.CurrentIndex;
            Caret.Position.CurrentMathRow = caretPosition.CurrentMathRow;
            // 删除无CaretAnchor节点
            var caretAnchor = caretPosition.CurrentMathRow is ISplitMerge
                ? caretPosition.CurrentMathRow
                : caretPosition.CurrentMath;
            // Empty ISplitMerge children are removed first, each recorded with its old index so
            // undo can put it back. ToList is used so the collection is not changed while it is
            // being enumerated.
            foreach (var emptySplitMerge in father.Contents
                .Where(m => m is ISplitMerge && m.IsContentsEmpty())
                .ToList())
            {
                var index = father.Contents.IndexOf(emptySplitMerge);
                father.Contents.Remove(emptySplitMerge);
                InsertOperation(new MoveEmptyISplitMergeOperation(emptySplitMerge, index));
            }

            // With no anchor, the caret goes to the start (-1) of father and no merging is tried.
            if (caretAnchor == null)
            {
                Caret.Position.CurrentIndex = -1;
                Caret.Position.CurrentMathRow = father;
                return;
            }

            // 尝试合并
            var indexFromEnd = caretPosition.CurrentMathRow is ISplitMerge 
                ? caretPosition.CurrentMathRow.Contents.Count - 1 - caretPosition.CurrentIndex
                : 0;

            // indexFromEnd keeps the caret at a fixed distance from the end of its container while
            // merges change the contents. Example: a caret at index 1 of a 4-node container gives
            // indexFromEnd 2. If the merged container ends with 7 nodes, the caret index becomes
            // 7-1-2 = 4.
            var i = 0;
            var isFixedCaret = false;
            // i only advances when no merge happens. After a successful merge, the container at i
            // is tried again against whatever now follows it.
            while (i < father.Contents.Count - 1)
            {
                // 这里对Merge类型有假定，要求格式:Mrow  Mfrac Mfrac, msup Mfrac msup Mfrac 等，连续的非nest结构为多个连续的[split]..[merge]...结构
                if (!(father.Contents[i] is ISplitMerge container))
                {
                    i++;
                    continue;
                }
                if (!(father.Contents[i + 1] is ISplitMerge toMergeContainer))
                {
                    i++;
                    continue;
                }
                // 修正光标位置
                if (!isFixedCaret && container == caretAnchor)
                {
                    Caret.Position.CurrentMathRow = container;
                    Caret.Position.CurrentIndex = container.Contents.Count - 1 - indexFromEnd;
                    isFixedCaret = true;
                }

                // 合并
                var mergedElements = toMergeContainer.Contents.ToList();
                // When Merge returns false, both containers stay as they are and the scan moves
                // on.
                if (!container.Merge(toMergeContainer))
                {
                    // 不可合并的情况
                    i++;
                    continue;
                }
                // 加入撤销操作栈
                InsertOperation(new MergeOperation(container, toMergeContainer, mergedElements));
                // 修改光标位置
                if (isFixedCaret)
                {
                    // Once the caret has been placed in a merged container, later merges need no
                    // caret adjustment.
                    continue;
                }

                // 合并到光标所在元素中
                if (toMergeContainer == caretAnchor)
                {
                    // The caret's container was merged into its left neighbour, so the caret moves
                    // there at the same distance from the end.
                    isFixedCaret = true;
                    Caret.Position.CurrentMathRow = container;
                    Caret.Position.CurrentIndex = container.Contents.Count - 1 - indexFromEnd;
                    continue;
                }

                // 无影响
                if (Caret.Position.CurrentMathRow != container.Father ||
                    Caret.Position.CurrentMathRow.Contents.IndexOf(container) >= Caret.Position.CurrentIndex)
                {
                    continue;
                }

                Caret.Position.CurrentIndex -= 1;
            }

            // When the anchor is a plain node, the caret is re-placed at that node's index in
            // father. If the node is no longer there, IndexOf gives -1, which is the row start.
            if (!(caretAnchor is ISplitMerge))
            {
                Caret.Position.CurrentMathRow = father;
                Caret.Position.CurrentIndex = father.Contents.IndexOf(caretAnchor);
            }
        }

        /// <summary>
        /// 对一个promatom元素的内容合理分配到已有节点和新节点中，split插入torigine位置
        /// </summary>
        /// <param name="preIndex"></param>
        /// <param name="preCount"></param>
        /// <param name="postIndex"></param>
        /// <param name="postCount"></param>
        /// <param name="grandFather"></param>
        /// <param name="preMath"></param>
        /// <param name="postMath"></param>
        private void MergeMatom(int preIndex, int preCount, int postIndex, int postCount, IMath grandFather,
            IMath preMath, IMath postMath)
        {
            // Both holders are emptied first because redoSplit calls this method again with the
            // same preMath and postMath.
            preMath.Contents.Clear();
            // Both ranges are read before any removal. The post range, which lies after the pre
            // range, is handled first, so preIndex is still valid when the pre range is removed.
            // Each moved node's Father is set to its holder, and each holder takes the place of
            // its range.
            postMath.Contents.Clear();

            var postContents = grandFather.Contents.GetRange(postIndex, postCount);
            var preContents = grandFather.Contents.GetRange(preIndex, preCount);
            if (postContents.Any())
            {
                grandFather.Contents.RemoveRange(postIndex, postCount);
                foreach (var math in postContents)
                {
                    math.Father = postMath;
                    postMath.Contents.Add(math);
                }

                postMath.Father = grandFather;
                grandFather.Contents.Insert(postIndex, postMath);
            }

            if (preContents.Any())
            {
                grandFather.Contents.RemoveRange(preIndex, preCount);
                foreach (var math in preContents)
                {
                    math.Father = preMath;
                    preMath.Contents.Add(math);
                }

                preMath.Father = grandFather;
                grandFather.Contents.Insert(preIndex, preMath);
            }
        }

        /// <summary>
        /// 删除操作
        /// </summary>
        /// <param name="direction">删除方向</param>
        /// <param name="needRemoveNestMrow">是否需要移除嵌套Mrow</param>
        public void PerformDelete(LogicalDirection direction, bool needRemoveNestMrow = true)
        {
            // Both actions are replaced below, because LogicalDirection has only Backward and
            // Forward.
            Action undo = () => { };
            Action redo = () => { };
            #region Document.Remove
            // 设置撤销回退
            var firstPosition = Caret.Position.GetNewPosition();

            // Document.Remove returns the removed node. Undo inserts it again at the position
            // after the delete.
            var removeMath = Document.Remove(Caret.Position, direction);

            var secondPosition = Caret.Position.GetNewPosition();

            if (direction == LogicalDirection.Backward)
            {
                undo = () =>
                {
                    Caret.Position.SetNewPosition(secondPosition);
                    Document.Insert(Caret.Position, removeMath);
                };
                redo = () =>
                {
                    Caret.Position.SetNewPosition(firstPosition);
                    Document.Remove(Caret.Position, direction);
                };
            }

            // 向后删除，撤销后光标回到原位置
            if (direction == LogicalDirection.Forward)
            {
                // A forward delete leaves the caret in place. For that reason undo moves the caret
                // back to the original position after reinserting the node.
                undo = () =>
                {
                    Caret.Position.SetNewPosition(secondPosition);
                    Document.Insert(Caret.Position, removeMath);
                    Caret.Position.SetNewPosition(firstPosition);
                };
                redo = () =>
                {
                    Caret.Position.SetNewPosition(firstPosition);
                    Document.Remove(Caret.Position, direction);
                };
            }

            InsertOperation(new EditOperation(undo, redo));

            #endregion
            #region Base\Script修正

            // 根据删除，调整光标进入base\right区域
            var operations = Document.MoveoutBaseofScript(Caret.Position);
            InsertOperation(new CombinationOperation(operations));
            #endregion
            #region 删除后无CaretAnchor节点的移除

            // The caret's row, if it is an ICaretAnchor, goes to DeleteHandler, which handles it
            // when the delete emptied it.
            var caretAnchor = Caret.Position.GetNewPosition().CurrentMathRow as ICaretAnchor;
            DeleteHandler.HandleCaretAnchorContentEmpty(this, caretAnchor);
            #endregion
            #region 嵌套列修正

            // 修正光标
            Caret.FixPosition();
            var firstPosition2 = Caret.Position.GetNewPosition();

            IOperation operation = null;
            // With needRemoveNestMrow false, nest removal is skipped, but a CaretOperation between
            // the two equal snapshots is still recorded.
            if (needRemoveNestMrow)
            {
                operation = Document.RemoveNestMrow(Caret.Position);
            }
            var secondPosition2 = Caret.Position.GetNewPosition();

            if (operation != null)
            {
                InsertOperation(operation);
            }
            InsertOperation(new CaretOperation(this, firstPosition2, secondPosition2));

            // 根据删除，调整光标进入base\right区域
            var operationsIn = Document.MoveinBaseofScript(Caret.Position);
            InsertOperation(new CombinationOperation(operationsIn));
            #endregion
            #region 光标保持最终位置

            // 修正光标
            Caret.FixPosition();
            var thirdPosition = Caret.Position.GetNewPosition();
            InsertOperation(new CaretOperation(this, secondPosition2, thirdPosition));
            Document.UpdateCaret(thirdPosition);

            #endregion

            // Runs after all fix-ups, on the node that was removed, and may insert parts of it
            // back at the caret.
            EscapeRemovedMath(removeMath);
        }

        /// <summary>
        /// 删除一个Mtable的单元格，表格内函数
        /// </summary>
        /// <param name="mtd"></param>
        public void PerformDeleteMtable(Mtd mtd)
        {
            // The cell must sit in an Mtr inside an Mtable; otherwise ArgumentException names the
            // actual father type.
            if (mtd.Father is not Mtr mtr)
            {
                throw new ArgumentException($"Mtd的父元素必须是Mtr,Father:{mtd.Father?.GetType().Name}");
            }

            if (mtr.Father is not Mtable mtable)
            {
                throw new ArgumentException($"Mtr的父元素必须是Mtable,Father:{mtr.Father?.GetType().Name}");
            }

            // 如果只剩下一个，表格退化为单元格
            if (IsSingleCellTable(mtable))
            {
                // When the table has one cell left, the whole table is replaced by that cell's
                // contents and no cell is removed.
                ReplaceMtable(mtable);
                return;
            }

            // RemoveInner records both the caret move and the removal, so the cell comes back on
            // undo.
            RemoveInner(mtd);
            // 光标永远要定位到mtable中，删除行或单元格的时候，光标定位位置需要注意：
            // 1.删除的是列，光标应回到其中相同的列
            // 2.删除的是行，光标移到相邻行的相同列
            var curIndex = Caret.Position.GetNewPosition().CurrentIndex;
            // An emptied row is removed too, and the caret goes to the row above. Removing row 0
            // gives mtrIndex -1, which SetCaretInMtable turns into the start of the new first row.
            // Removing row 2 puts the caret at the end of row 1.
            if (MathExtension.IsContentsEmpty(mtr))
            {
                var mtrIndex = mtable.Contents.IndexOf(mtr) - 1;
                RemoveInner(mtr);
                // 在mtable中设置光标
                SetCaretInMtable(mtable, mtrIndex);
            }
            else
            {
                // mtr中设置光标
                SetCaretInMtable(mtr, curIndex);
            }

            // 又变成单元格模式
            if (IsSingleCellTable(mtable))
            {
                // The table is checked again, because removing a cell or row can leave exactly one
                // cell.
                ReplaceMtable(mtable);
            }

            Document.UpdateCaret(Caret.Position);
        }

        /// <summary>
        /// 删除内部元素
        /// </summary>
        /// <param name="tableElement"></param>
        private IMath RemoveInner(IMath tableElement)
        {
            // The caret is set by hand rather than through SetCaretInMtable, and the move is
            // recorded before Document.Remove runs at the caret. The father is returned, not the
            // removed node.
            var oldPosition = Caret.Position.GetNewPosition();

            // 先自定义位置，不可调用SetCaretInMtable，会把修改相关操作记录到栈里，插入的撤销操作会报异常
            var father = tableElement.Father;
            var index = father.Contents.IndexOf(tableElement);
            var mathPosition = new MathPosition()
            {
                CurrentMathRow = father,
                CurrentIndex = index
            };

            InsertOperation(new CaretOperation(this, oldPosition, mathPosition));
            Caret.SetPosition(mathPosition);

            // 删除当前元素。[Ms]
            var mathRemove = Document.Remove(Caret.Position);
            var newPosition = Caret.Position.GetNewPosition();

            InsertOperation(new RemoveMathOperation(Document, Caret, mathRemove, mathPosition, newPosition));
            return father;
        }

        /// <summary>
        /// Mtable是否只有一个有效单元格
        /// </summary>
        /// <param name="mtable"></param>
        private static bool IsSingleCellTable(Mtable mtable)
        {
            // Both levels must pass MathExtension.IsSingleContent: the table's contents and its
            // first row's contents.
            return MathExtension.IsSingleContent(mtable) && MathExtension.IsSingleContent(mtable.Contents[0]);
        }

        /// <summary>
        /// 替换Mtable
        /// </summary>
        /// <param name="mtable"></param>
        /// <exception cref="ArgumentException"></exception>
        private void ReplaceMtable(Mtable mtable)
        {
            // Raw counts are checked here; anything other than exactly one row with one cell
            // throws ArgumentException.
            if (mtable.Contents.Count != 1)
            {
                throw new ArgumentException("Mtr的个数不为1");
            }

            var mtr = mtable.Contents[0];
            if (mtr.Contents.Count != 1)
            {
                throw new ArgumentException("Mtd的个数不为1");
            }

            var mtd = mtr.Contents[0];
            var father = mtable.Father;
            var index = father.Contents.IndexOf(mtable);
            var oldPosition = Caret.Position.GetNewPosition();
            var newPosition = new MathPosition()
            {
                CurrentMathRow = father,
                CurrentIndex = index
            };

            InsertOperation(new CaretOperation(this, oldPosition, newPosition));
            // The caret is placed at the table's index and a backward PerformDelete removes the
            // table. That delete runs the full fix-up chain and is recorded for undo.
            Caret.SetPosition(newPosition);
            PerformDelete(LogicalDirection.Backward);
            // The cell's nodes are re-parented to the table's former father. They are then copied
            // and the cell is cleared, so the nodes are not held by both.
            mtd.Contents.ForEach(math =>
            {
                math.Father = mtable.Father;
            });
            var removeElements = mtd.Contents.ToList();
            mtd.Contents.Clear();

            // The detachment is recorded, then the copied nodes are inserted at the caret by
            // PerformInput, which runs the insert fix-ups and records its own steps.
            InsertOperation(new RemoveMtableOperation(mtable.Father, mtd, removeElements));

            // math填充到新单元格
            PerformInput(removeElements);
        }

        /// <summary>
        /// 光标设置到tableElement的第index个元素
        /// </summary>
        /// <param name="tableElement">mtable/mtr</param>
        /// <param name="index">第几个元素,当为-1时设置光标到第一个元素的开头</param>
        private MathPosition SetCaretInMtable(IMath tableElement, int index)
        {
            // An index of -1 means the start of the first child. Any other index means the end of
            // that child.
            var head = false;
            if (index == -1)
            {
                index = 0;
                head = true;
            }

            // head picks the first caret anchor of the child, otherwise its last one. A child with
            // no caret anchors throws ArgumentException.
            var child = tableElement.Contents[index];

            var caretAnchor = head
                ? child.GetCaretAnchors().FirstOrDefault()
                : child.GetCaretAnchors().LastOrDefault();

            if (caretAnchor == null)
            {
                throw new ArgumentException("目标元素没有内容");
            }

            // At the head the caret is at -1 in the anchor; otherwise it is on the anchor's last
            // node. The move is recorded before it is applied.
            var newPosition = new MathPosition()
            {
                CurrentMathRow = caretAnchor,
                CurrentIndex = head ? -1 : caretAnchor.Contents.Count - 1
            };
            var oldPosition = Caret.Position.GetNewPosition();
            InsertOperation(new CaretOperation(this, oldPosition, newPosition));
            Caret.SetPosition(newPosition);
            return newPosition;
        }

        /// <summary>
        /// 在光标元素所在的Mrow中插入一个单行的Mtr
        /// </summary>
        public void InsertMtrAndAppendLower(Document.ICaretAnchor math)
        {
            #region 1.删除光标前一个数据

            // The given anchor is taken out of its father at the caret. It then becomes the only
            // cell of a new one-row table inserted at the same spot, and a second row is appended
            // below.
            var fromIndexPosition = Caret.Position.GetNewPosition();

            var father = math.Father;
            var index = father.Contents.IndexOf(math);
            var mathPosition = new MathPosition()
            {
                CurrentMathRow = father,
                CurrentIndex = index
            };

            Caret.SetPosition(mathPosition);

            InsertOperation(new CaretOperation(this, fromIndexPosition, mathPosition));

            // 删除当前元素
            var mathRemove = Document.Remove(mathPosition);
            var afterPosition = Caret.Position.GetNewPosition();

            // 记录联机操作
            InsertOperation(new RemoveMathOperation(Document, Caret, mathRemove, mathPosition, afterPosition));

            #endregion

            #region 2.插入【单表示结构】【光标元素】（单行Mtable）
            // 构建单行单列表格
            var mtd = new Mtd((MathBase)mathRemove);
            // The cast to MathBase throws InvalidCastException when the removed node is of another
            // type.
            var mtr = new Mtr(mtd);
            var mtable = new Mtable(mtr);

            // 记录联机操作
            InsertOperation(new InsertMtableOperation(father, mtd, new List<IMath> {mathRemove}));

            // The table goes where the removed node was, and the insert is recorded with the
            // position before and a copy of it taken after.
            Document.Insert(afterPosition, mtable);

            var anotherPosition = afterPosition.GetNewPosition();

            // 记录联机操作
            InsertOperation(new InsertMathOperation(Document, Caret, mtable, afterPosition, anotherPosition));

            #endregion

            AppendMtrLower(mtr);
        }

        /// <summary>
        /// 在光标Mtr下方追加一个单行的Mtr
        /// </summary>
        public void AppendMtrLower(Mtr mtr)
        {
            #region 1.到光标元素前等待下一个插入
            var fromIndexPosition = Caret.Position.GetNewPosition();

            // 定位到所处位置
            var father = mtr.Father;
            // The caret is placed at the row's index in the table and the new row is inserted
            // there, with the insert recorded for undo.
            var index = father.Contents.IndexOf(mtr);
            var mtd = new Mtd();
            var afterMtr = new Mtr(mtd);
            var mathPosition = new MathPosition()
            {
                CurrentMathRow = father,
                CurrentIndex = index
            };
            Caret.SetPosition(mathPosition);

            InsertOperation(new CaretOperation(this, fromIndexPosition, mathPosition));

            // 插入Mtr
            Document.Insert(mathPosition, afterMtr);
            var afterPosition = Caret.Position.GetNewPosition();

            // 记录联机操作
            InsertOperation(new InsertMathOperation(Document, Caret, afterMtr, mathPosition, afterPosition));
            #endregion
            
            #region 设置光标在mtr下
            // mtd.Contents[0] is read, so this relies on a new Mtd holding a first child. The
            // caret goes to the start of it.
            var afterMathPosition = new MathPosition()
            {
                CurrentMathRow = mtd.Contents[0],
                CurrentIndex = -1
            };

            InsertOperation(new CaretOperation(this, afterPosition, afterMathPosition));
            Caret.SetPosition(afterMathPosition);
            Document.UpdateCaret(afterMathPosition);
            #endregion
        }

        /// <summary>
        /// 移出需要单独显示的元素
        /// </summary>
        /// <param name="removeMath"></param>
        private void EscapeRemovedMath(IMath removeMath)
        {
            // Only a removed Msup that passes this attribute check is handled. Every other node
            // returns here and nothing is reinserted.
            if (!removeMath.ContainMAttribute(MAttributeString.MaxSize, MAttributeString.NoMathSpace))
            {
                return;
            }

            if (removeMath is not Msup)
            {
                return;
            }

            // The first child of the Msup is taken as the content to keep. A non-Mrow child is
            // reinserted whole, while an Mrow gives up its children.
            var content = removeMath.Contents[0];
            var contents = content is not Mrow
                ? new List<IMath>
                {
                    content
                }
                : content.Contents.ToList();
            if (content is Mrow)
            {
                // The base gives its elements up; the undo gives them back with their Father.
                var operation = new RemoveMtableOperation(removeMath.Father, content, contents);
                // Redo is applied directly to perform the detachment, then the same operation is
                // recorded so undo can reverse it.
                operation.Redo();
                InsertOperation(operation);
            }

            PerformInput(contents);
        }
        #endregion

        #region 操作记录处理
        /// <summary>
        /// 重做撤销已记录操作
        /// </summary>
        /// <param name="operation"></param>
        public void InsertOperation(IOperation operation)
        {
            if (!IsUndoRedoEnable)
            {
                // While disabled, steps are dropped rather than queued, so changes made in that
                // time cannot be undone later.
                return;
            }

            UndoRedo.Insert(operation);
        }

        /// <summary>
        /// 重做撤销已记录操作
        /// </summary>
        /// <param name="transaction"></param>
        public void CommitOperationTransaction(IUndoRedoTransaction transaction)
        {
            if (!IsUndoRedoEnable)
            {
                return;
            }
            // While disabled the transaction is not committed; the caller's using statement still
            // disposes it.
            transaction.Commit();
        }
        #endregion

        #region override
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);
            // Taking focus on mouse down lets later key and text input reach this control.
            Focus();
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            // While something is selected the caret stays hidden on focus.
            if (SelectionBox.IsSelection)
            {
                return;
            }

            Caret.Show(Editing.MathCaretMove.None);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            Caret.Hide();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            // Key changes may change the mouse cursor, so the view re-evaluates it when the mouse
            // is over it.
            MathView.InvalidateCursorIfMouseWithin();
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            MathView.InvalidateCursorIfMouseWithin();
        }

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            // 已处理
            if (e.Handled)
            {
                // Text that another handler already consumed is not inserted again.
                return;
            }

            PerformInput(e.Text);
            e.Handled = true;
        }

        protected override HitTestResult HitTestCore(PointHitTestParameters hitTestParameters)
        {
            // Any point strictly inside the control's bounds counts as a hit, including
            // transparent areas; points on the border or outside return null.
            if (hitTestParameters.HitPoint.X > 0
                && hitTestParameters.HitPoint.X < ActualWidth
                && hitTestParameters.HitPoint.Y > 0
                && hitTestParameters.HitPoint.Y < ActualHeight)
            {

                return new PointHitTestResult(this, hitTestParameters.HitPoint);
            }

            return null;
        }
        #endregion

        public Point GetCaretBottomScreenPosition()
        {
            try
            {
                // PointToScreen throws when the control is not connected to a presentation source.
                // That exception is logged and default, the point (0,0), is returned.
                var x = Caret.LocationX;

                var rect = Caret.CaretRect;
                return PointToScreen(new Point(x, rect.Bottom));
            }
            catch (Exception exception)
            {
                Log.Error(exception);
            }

            return default;
        }


        public void InsertMrow(List<IMath> contents)
        {
            // The given list is copied, and the new Mrow takes the copied nodes through
            // InsertCaretAnchor. The step is recorded with flag false, as in the split path of
            // PerformInput.
            ICaretAnchor mrow = new Mrow();
            var contentsMaths = contents.ToList();
            mrow.InsertCaretAnchor(contentsMaths);
            InsertOperation(new EditCaretAnchorOperation(mrow, contentsMaths, false));
        }

        /// <summary>
        /// 删除选中的数据
        /// </summary>
        public void RemoveSelection()
        {
            // With nothing selected there is nothing to remove.
            if (!SelectionBox.TryGetSelectedItemsCache(out var selectedMathItemsInfo))
            {
                return;
            }

            RemoveMathHandler.RemoveSelection(this, selectedMathItemsInfo);
        }
        
        /// <summary>
        /// 设置公式选择范围内内容的前景色。
        /// </summary>
        /// <param name="foreground"></param>
        public void SetSelectionMathForeground(Brush foreground)
        {
            // A cached selection that has tree nodes is required; otherwise the call does nothing.
            if (!SelectionBox.TryGetSelectedItemsCache(out var selectedMathItemsInfo) ||
                selectedMathItemsInfo.SelectedTreeNodes == null)
            {
                return;
            }

            // The cast throws InvalidCastException for brushes other than SolidColorBrush. The
            // colour is stored as the string from Color.ToString, in #AARRGGBB form.
            var mAttribute = new Amstyle(MAttributeString.MathColor, ((SolidColorBrush) foreground).Color.ToString());
            var contents = selectedMathItemsInfo.SelectedTreeNodes;
            // 修改公式颜色
            using (var transaction = UndoRedo.BeginTransaction())
            {
                SetMathForeground(contents, mAttribute);
                // Committed directly rather than through CommitOperationTransaction. When undo is
                // disabled, the transaction simply holds no operations.
                transaction.Commit();
            }
            //更新公式显示
            MathView.InvalidateMeasure();
        }

        /// <summary>
        /// 清除MathColor属性，恢复公式默认前景色
        /// </summary>
        public void ClearCustomForeground()
        {
            // MathColor = "" ,设置这个属性为空，是为了恢复默认的MathColor颜色。
            var mAttribute = new Amstyle(MAttributeString.MathColor, string.Empty);
            // The whole document is walked from its root contents, not just a selection.
            var contents = Document.Math.Contents;
            using (var transaction = UndoRedo.BeginTransaction())
            {
                SetMathForeground(contents, mAttribute);
                transaction.Commit();
            }
            //更新公式显示
            MathView.InvalidateMeasure();
        }

        /// <summary>
        /// 设置公式颜色
        /// </summary>
        /// <param name="contents"></param>
        /// <param name="attribute"></param>
        private void SetMathForeground(IList<IMath> contents, IMathAttribute attribute)
        {
            if (contents == null)
            {
                return;
            }

            // With a non-empty value the attribute is added to every node in the subtree. With an
            // empty value it is removed only from nodes that carry MathColor. Example: colouring a
            // selected fraction also colours every node inside it.
            contents.ForEach(content =>
            {
                if (!string.IsNullOrEmpty(attribute.Value))
                {
                    // Recorded only while IsUndoRedoEnable is true; the callers' transaction makes
                    // them one step.
                    InsertOperation(new AddMathAttributeOperation(content, attribute));
                    content.AddMAttribute(attribute);
                }
                else if (content.ContainMAttribute(MAttributeString.MathColor))
                {
                    InsertOperation(new RemoveMathAttributeOperation(content, attribute));
                    content.RemoveMAttribute(attribute);
                }

                if (content.Contents.Any())
                {
                    SetMathForeground(content.Contents, attribute);
                }
            });
        }

    }
}
