/*
 * Builds the cut, copy and paste commands for a math area's context menu. Each is a delegate
 * command that calls ClipboardHandler and has its own enable test.
 */
using System.Windows;
using System.Windows.Input;
using Sytazo.Windows.MathEditor.Document;

namespace Sytazo.Windows.MathEditor.Editing.EditingHandler
{
    internal class ContextMenuProvider
    {
        public ICommand CutCommand => this._cutCommand;

        public ICommand CopyCommand => this._copyCommand;

        public ICommand PasteCommand => this._pasteCommand;
        
        /// <summary>
        /// The commands call through this property, so they act on the area given to the
        /// constructor.
        /// </summary>
        private MathArea MathArea => this._mathArea;
        
        /// <summary>
        /// 剪切命令
        /// </summary>
        private readonly ICommand _cutCommand;

        /// <summary>
        /// 复制命令
        /// </summary>
        private readonly ICommand _copyCommand;

        /// <summary>
        /// 粘贴命令
        /// </summary>
        private readonly ICommand _pasteCommand;
        private readonly MathArea _mathArea;

        public ContextMenuProvider(MathArea mathArea)
        {
            this._mathArea = mathArea;
            // Cut and copy are enabled only while there is a selection, cut and paste only while
            // the formula is editable.
            this._cutCommand = new DelegateCommand(() => { ClipboardHandler.SendDataToClipboard(this.MathArea, true); },
             () => this.MathArea.SelectionBox.IsSelection && this.MathArea.MathView.Context.IsEditable);
            this._copyCommand = new DelegateCommand(() => { ClipboardHandler.SendDataToClipboard(this.MathArea, false); },
              () => this.MathArea.SelectionBox.IsSelection);
            // The enable tests read the area's state each time they are queried, so they follow
            // the selection and the editable flag as these change.
            this._pasteCommand = new DelegateCommand(() => { ClipboardHandler.GetDataFromClipboard(this.MathArea); },
             () => this.MathArea.MathView.Context.IsEditable);
        }
    }
}
