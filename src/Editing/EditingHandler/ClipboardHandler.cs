/*
 * Moves formula content between the editor and the system clipboard. Cut and copy write the cached
 * selection as a formula, and cut then deletes it inside one undo transaction. Paste prefers plain
 * Unicode text, fed in as typed input, over a stored formula.
 */
using System.Windows;
using Sytazo.Documents;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Selection.EditHandler;
using Sytazo.Windows.MathEditor.Selection.Helper;

namespace Sytazo.Windows.MathEditor.Editing.EditingHandler
{
    internal class ClipboardHandler
    {
        internal static void SendDataToClipboard(MathArea mathArea, bool needDeleteSourceData)
        {
            if (!mathArea.SelectionBox.IsSelection)
                return;
            // Nothing is written when the selection cache can't be read, even while a selection is
            // shown.
            if (!mathArea.SelectionBox.TryGetSelectedItemsCache(out var selectedMathItemsInfo))
                return;
            MultiMathSelectionCopyDataHelper.SetFormulaToClipboard(selectedMathItemsInfo.SelectedTreeNodes);

            // 删除源数据
            if (needDeleteSourceData)
            {
                IUndoRedoTransaction transaction = null;
                if (mathArea.IsUndoRedoEnable)
                {
                    transaction = mathArea.UndoRedo.BeginTransaction();
                }
                RemoveMathHandler.RemoveSelection(mathArea, selectedMathItemsInfo);
                // Commit comes before Dispose. With undo off the transaction is null and the
                // removal is not recorded.
                transaction?.Commit();
                transaction?.Dispose();
            }
        }

        internal static void GetDataFromClipboard(MathArea mathArea)
        {
            var clipboardData = Clipboard.GetData(DataFormats.UnicodeText) as string;
            if (!string.IsNullOrWhiteSpace(clipboardData))
            { 
                mathArea.PerformInput(clipboardData);
                return;
            }

            if (MultiMathSelectionCopyDataHelper.TryReadFormulaFromClipboard(out var formula))
            {
                InsertMathHandler.InsertSelectDocument(mathArea, formula);
            }
        }
    }
}
