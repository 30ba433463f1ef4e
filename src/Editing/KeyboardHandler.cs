/*
 * Wires keyboard editing for a MathArea. The constructor adds a CommandBinding and KeyBinding pair
 * for each command: arrow keys and Tab move the caret, Backspace and Delete run structure-aware
 * deletes, Ctrl+Z and Ctrl+Y drive the undo stack, Ctrl+V feeds clipboard text to input, and Enter
 * adds table rows when tables are enabled. Edits run inside an undo/redo transaction committed
 * through CommitOperationTransaction. Any caret move needed before a delete is recorded in that
 * same transaction as a CaretOperation holding the old and new positions. At a row boundary,
 * deletion climbs to the enclosing structure and moves the caret before calling PerformDelete.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

using Sytazo.Documents;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Utils;

using Math = Sytazo.Windows.MathEditor.Document.Math;

namespace Sytazo.Windows.MathEditor.Editing
{
    public class KeyboardHandler
    {
        private readonly MathArea mathArea;

        public KeyboardHandler(MathArea mathArea)
        {
            // A null area throws before any binding is added.
            if (mathArea == null)
                throw new ArgumentNullException();

            this.mathArea = mathArea;

            // move left
            mathArea.CommandBindings.Add(new CommandBinding(EditingCommands.MoveLeftByCharacter, OnMove(Key.Left)));
            // The CommandBinding supplies the handler and the KeyBinding maps the key on this
            // element to that command.
            mathArea.InputBindings.Add(new KeyBinding(EditingCommands.MoveLeftByCharacter, Key.Left, ModifierKeys.None));

            // move right
            mathArea.CommandBindings.Add(new CommandBinding(EditingCommands.MoveRightByCharacter, OnMove(Key.Right)));
            mathArea.InputBindings.Add(new KeyBinding(EditingCommands.MoveRightByCharacter, Key.Right, ModifierKeys.None));

            // move up
            mathArea.CommandBindings.Add(new CommandBinding(EditingCommands.MoveUpByLine, OnMove(Key.Up)));
            mathArea.InputBindings.Add(new KeyBinding(EditingCommands.MoveUpByLine, Key.Up, ModifierKeys.None));

            // move down
            mathArea.CommandBindings.Add(new CommandBinding(EditingCommands.MoveDownByLine, OnMove(Key.Down)));
            mathArea.InputBindings.Add(new KeyBinding(EditingCommands.MoveDownByLine, Key.Down, ModifierKeys.None));

            // Tab
            mathArea.CommandBindings.Add(new CommandBinding(EditingCommands.TabForward, OnMove(Key.Right)));
            // Tab and Shift+Tab reuse the right and left caret moves instead of having their own
            // behavior.
            mathArea.InputBindings.Add(new KeyBinding(EditingCommands.TabForward, Key.Tab, ModifierKeys.None));

            // Shift + Tab
            mathArea.CommandBindings.Add(new CommandBinding(EditingCommands.TabBackward, OnMove(Key.Left)));
            mathArea.InputBindings.Add(new KeyBinding(EditingCommands.TabBackward, Key.Tab, ModifierKeys.Shift));

            // backspace
            mathArea.CommandBindings.Add(new CommandBinding(EditingCommands.Backspace, this.OnBackspace));
            mathArea.InputBindings.Add(new KeyBinding(EditingCommands.Backspace, Key.Back, ModifierKeys.None));

            // delete
            mathArea.CommandBindings.Add(new CommandBinding(EditingCommands.Delete, this.OnDelete));
            mathArea.InputBindings.Add(new KeyBinding(EditingCommands.Delete, Key.Delete, ModifierKeys.None));

            // operation
            mathArea.CommandBindings.Add(new CommandBinding(ApplicationCommands.Undo, this.OnUndo));
            mathArea.InputBindings.Add(new KeyBinding(ApplicationCommands.Undo, Key.Z, ModifierKeys.Control));

            mathArea.CommandBindings.Add(new CommandBinding(ApplicationCommands.Redo, this.OnRedo));
            mathArea.InputBindings.Add(new KeyBinding(ApplicationCommands.Redo, Key.Y, ModifierKeys.Control));

            mathArea.CommandBindings.Add(new CommandBinding(ApplicationCommands.Paste, this.OnPaste));
            mathArea.InputBindings.Add(new KeyBinding(ApplicationCommands.Paste, Key.V, ModifierKeys.Control));

            // Enter is bound only if tables are enabled when the handler is built; OnEnter checks
            // the flag again when it runs.
            if (this.mathArea.IsMtableEnable)
            {
                // 回车换行
                mathArea.CommandBindings.Add(new CommandBinding(EditingCommands.EnterLineBreak, this.OnEnter));
                mathArea.InputBindings.Add(new KeyBinding(EditingCommands.EnterLineBreak, Key.Enter, ModifierKeys.None));
            }
        }

        private void OnEnter(object sender, ExecutedRoutedEventArgs e)
        {
            EventReportHelper.ReportShortcutKey( "ENTER");

            if (!this.mathArea.IsMtableEnable)
            {
                return;
            }

            // 当前焦点为空的，为MathArea添加新行
            ICaretAnchor validMath = GetEnterTargetCaretAnchor();
            // When the target anchor does not sit directly in a table cell, it is wrapped in an
            // mrow and a table row is built around it; otherwise a row is appended below the
            // cell's row.
            Mtd currentMtd = validMath.Father as Mtd;
            if (currentMtd == null)
            {
                InsertAndAppendLine(validMath);
                return;
            }

            // 表格末行换行作用于表格整体
            Mtr currentMtr = (Mtr)currentMtd.Father;
            AppendLine(currentMtr);
        }
        /// <summary>
        /// Adds a row below currentMtr as a single committed transaction, then returns focus to the
        /// area.
        /// </summary>
        private void AppendLine(Mtr currentMtr)
        {
            using (IUndoRedoTransaction transaction = mathArea.UndoRedo.BeginTransaction())
            {
                this.mathArea.AppendMtrLower(currentMtr);
                this.mathArea.CommitOperationTransaction(transaction);
                mathArea.Focus();
            }
        }
        private void InsertAndAppendLine(ICaretAnchor validMath)
        {
            // Wrapping and row insertion share one transaction, so both changes are committed
            // together.
            using (IUndoRedoTransaction transaction = mathArea.UndoRedo.BeginTransaction())
            {
                // 包裹一层mRow
                mathArea.InsertMrow(new List<IMath>() { validMath });
                // 根据当前Math，驱动mRow自身指定位置动作
                mathArea.InsertMtrAndAppendLower(validMath);

                mathArea.CommitOperationTransaction(transaction);
                mathArea.Focus();
            }
        }
        // 生成回车目标锚点数据
        private ICaretAnchor GetEnterTargetCaretAnchor()
        {
            // The caret's row is cast directly to ICaretAnchor, so a row that is not one throws
            // InvalidCastException.
            IMath currentMath = this.mathArea.Caret.Position.CurrentMathRow;
            ICaretAnchor targetMath = (ICaretAnchor)currentMath;
            // A splittable row whose father is an Mrow hands the Enter target to that Mrow;
            // without an Mrow father the row itself stays the target.
            if (currentMath is ISplitMerge)
            {
                Mrow parentRow = currentMath.Father as Mrow;
                if (parentRow != null)
                {
                    targetMath = parentRow;
                }
            }

            return this.CheckByWhiteList(targetMath);
        }

        /// <summary>
        /// Recurses while the anchor's father implements ICustomOperationRule with IsEnterEnable
        /// false, each time moving to the ICaretAnchor found by FindAncestorMath from that father.
        /// It stops at the first anchor whose father allows Enter or has no such rule. Example:
        /// anchor A sits in a structure that forbids Enter, and the anchor found above it, B, sits
        /// in an ordinary Mrow; the result is B.
        /// </summary>
        private ICaretAnchor CheckByWhiteList(ICaretAnchor targetMath)
        {
            IMath parentMath = targetMath.Father;
            if (parentMath is ICustomOperationRule customOperationRule && customOperationRule.IsEnterEnable == false)
            {
                ICaretAnchor caretAnchor = parentMath.FindAncestorMath<ICaretAnchor>();
                return this.CheckByWhiteList(caretAnchor);
            }

            return targetMath;
        }


        /// <summary>
        /// Builds one handler per key, with the key captured in the closure; only Up, Down, Left
        /// and Right move the caret, and any other key does nothing.
        /// </summary>
        private ExecutedRoutedEventHandler OnMove(Key key)
        {
            return (s, e) =>
            {
                switch (key)
                {
                    case Key.Up:
                        this.mathArea.Caret.MoveUp();
                        break;
                    case Key.Down:
                        this.mathArea.Caret.MoveDown();
                        break;
                    case Key.Left:
                        this.mathArea.Caret.MoveLeft();
                        break;
                    case Key.Right:
                        this.mathArea.Caret.MoveRight();
                        break;
                }
            };
        }

        private void OnUndo(object sender, ExecutedRoutedEventArgs e)
        {
            EventReportHelper.ReportShortcutKey( "Ctrl+Z");

            // After the undo changes the document, the caret is resynced with the document, the
            // view is remeasured for the new layout, and the caret brush is refreshed.
            this.mathArea.UndoRedo.Undo();
            this.mathArea.Document.UpdateCaret(this.mathArea.Caret.Position);
            this.mathArea.MathView.InvalidateMeasure();
            this.mathArea.Caret.RefreshCaretBrush();
            this.mathArea.Focus();
        }

        private void OnRedo(object sender, ExecutedRoutedEventArgs e)
        {
            EventReportHelper.ReportShortcutKey("Ctrl+Y");

            // Runs the same refresh sequence as OnUndo but does not return focus to the area.
            this.mathArea.UndoRedo.Redo();
            this.mathArea.Document.UpdateCaret(this.mathArea.Caret.Position);
            this.mathArea.MathView.InvalidateMeasure();
            this.mathArea.Caret.RefreshCaretBrush();
        }

        private void OnPaste(object sender, ExecutedRoutedEventArgs e)
        {
            string str = string.Empty;
            // Clipboard access throws when another process holds the clipboard. Any exception
            // leaves str empty, so nothing is pasted.
            try
            {
                IDataObject iData = Clipboard.GetDataObject();
                if (iData != null && iData.GetDataPresent(DataFormats.UnicodeText))
                {
                    str = (string)iData.GetData(DataFormats.UnicodeText);
                }
            }
            catch { }

            // Only non-empty Unicode text reaches PerformInput; other clipboard formats are
            // ignored.
            if (!string.IsNullOrEmpty(str))
            {
                this.mathArea.PerformInput(str);
            }
            this.mathArea.Focus();
        }

        private void OnDelete(object sender, ExecutedRoutedEventArgs e)
        {
            EventReportHelper.ReportShortcutKey("DELETE");

            // With a selection active, Delete removes the selection and does nothing else.
            if (this.mathArea.EditMode == EditMode.Select)
            {
                this.RemoveSelectionItems();
                return;
            }

            MathPosition position = this.mathArea.Caret.Position;

            int index = position.CurrentIndex;
            IMath row = position.CurrentMathRow;

            // The caret is after the last item of its row, so forward delete has to reach past the
            // end of this row.
            if (index == row.Contents.Count - 1)
            {
                // 处理Numerator、Denominator、SuperScript、SubScript数据
                IMath currentMath = position.CurrentMathRow;
                IMath parentMath = currentMath.Father;
                // At the top-level formula row there is nothing beyond the end to delete.
                if (parentMath is Math)
                {
                    // 限制公式区域回退选中数据
                    return;
                }

                // Inside a table cell, delete at the end goes to PerformDeleteMtable as one
                // transaction.
                if (parentMath is Mtd mtd)
                {
                    using (IUndoRedoTransaction transaction = this.mathArea.UndoRedo.BeginTransaction())
                    {
                        this.mathArea.PerformDeleteMtable(mtd);
                        this.mathArea.CommitOperationTransaction(transaction);
                        this.mathArea.Focus();
                    }

                    return;
                }

                // The deletion target becomes the structure holding the caret's row, found as an
                // index in its enclosing row. That structure is the row itself when the parent is
                // an ICaretAnchor, else the parent in its father. Example: the parent is not an
                // anchor and sits at index 2 of row R; row becomes R, index becomes 2, and the
                // caret goes to 1, just before that item.
                if (parentMath is ICaretAnchor)
                {
                    row = parentMath;
                    index = row.Contents.IndexOf(currentMath);
                }
                else
                {
                    row = parentMath.Father;
                    index = row.Contents.IndexOf(parentMath);
                }

                using (IUndoRedoTransaction transaction = this.mathArea.UndoRedo.BeginTransaction())
                {
                    MathPosition mathBasePos = new MathPosition()
                    {
                        CurrentMathRow = row,
                        CurrentIndex = index - 1
                    };
                    // The caret is moved and the move is recorded before PerformDelete, so forward
                    // delete acts on the item just after the new caret position.
                    this.mathArea.Caret.SetPosition(mathBasePos);
                    transaction.Insert(new CaretOperation(this.mathArea, position, mathBasePos));
                    this.mathArea.PerformDelete(LogicalDirection.Forward, true);
                    this.mathArea.CommitOperationTransaction(transaction);
                }

                this.mathArea.Focus();
                return;
            }

            // Otherwise the item right after the caret is the delete target.
            IMath nextMath = position.CurrentMathRow.Contents[index + 1];
            // A splittable next item is entered instead of being deleted whole: the caret goes
            // before its first child (index -1), and forward delete then starts from inside it.
            if (nextMath is ISplitMerge)
            {
                row = nextMath;
                index = -1;
                using (IUndoRedoTransaction transaction = this.mathArea.UndoRedo.BeginTransaction())
                {
                    MathPosition mathBasePos = new MathPosition()
                    {
                        CurrentMathRow = row,
                        CurrentIndex = index
                    };
                    this.mathArea.Caret.SetPosition(mathBasePos);
                    transaction.Insert(new CaretOperation(this.mathArea, position, mathBasePos));
                    this.mathArea.PerformDelete(LogicalDirection.Forward, true);
                    this.mathArea.CommitOperationTransaction(transaction);
                }
            }
            else
            {
                using (IUndoRedoTransaction transaction = this.mathArea.UndoRedo.BeginTransaction())
                {
                    this.mathArea.PerformDelete(LogicalDirection.Forward, true);
                    this.mathArea.CommitOperationTransaction(transaction);
                }
            }

            this.mathArea.Focus();
        }

        private void OnBackspace(object sender, ExecutedRoutedEventArgs e)
        {
            // With a selection active, Backspace removes the selection and does nothing else.
            if (this.mathArea.EditMode == EditMode.Select)
            {
                this.RemoveSelectionItems();
                return;
            }

            MathPosition position = this.mathArea.Caret.Position;
            // A null result means no backward delete should run. In the table-cell case,
            // GetBackspacePosition has already deleted the table itself before returning null.
            MathPosition mathPosition = MathPositionHelper.GetBackspacePosition(this.mathArea, position);
            if (mathPosition == null)
            {
                return;
            }

            using (IUndoRedoTransaction transaction = this.mathArea.UndoRedo.BeginTransaction())
            {
                // The caret move and the backward delete share one transaction, with the move
                // recorded first.
                this.mathArea.Caret.SetPosition(mathPosition);
                transaction.Insert(new CaretOperation(this.mathArea, position, mathPosition));
                this.mathArea.PerformDelete(LogicalDirection.Backward, true);
                this.mathArea.CommitOperationTransaction(transaction);
            }
            this.mathArea.Focus();
        }

        private void RemoveSelectionItems()
        {
            // A transaction is opened only when undo/redo is enabled. Otherwise the selection is
            // removed without recording, and the null-conditional calls skip commit and dispose.
            IUndoRedoTransaction transaction = null;
            // 记录操作
            if (this.mathArea.IsUndoRedoEnable)
            {
                transaction = this.mathArea.UndoRedo.BeginTransaction();
            }

            // 执行删除操作
            this.mathArea.RemoveSelection();
            // 提交数据
            transaction?.Commit();
            transaction?.Dispose();
        }
    }
}
