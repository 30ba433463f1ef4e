/*
 * Undo record that restores a whole document state. Each side is a status snapshot holding a root
 * formula and enough data to rebuild a caret position; Undo or Redo hands that root and position
 * to the document. A snapshot whose root is not a Math node is not applied, and under an attached
 * debugger execution breaks there instead.
 */
using System.Diagnostics;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Documents; 

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// 禁止连续的文本输入（仅输入光标动作之前的一次）、光标移动、插入基本元素操作记录
    /// </summary>
    internal class MathDocumentStatusOperation : IOperation
    {
        private readonly MathArea _mathArea;
        private readonly MathPositionStatus _preMathPositionStatus;
        private readonly MathPositionStatus _afterMathPositionStatus;
        

        public MathArea MathArea
        {
            get { return this._mathArea; }
        }

        public MathPositionStatus PreMathPositionStatus
        {
            get { return this._preMathPositionStatus; }
        }

        public MathPositionStatus AfterMathPositionStatus
        {
            get { return this._afterMathPositionStatus; }
        }

        public MathDocumentStatusOperation(MathArea mathArea, MathPositionStatus preMathPositionStatus, MathPositionStatus afterMathPositionStatus)
        {
            this._mathArea = mathArea;
            this._preMathPositionStatus = preMathPositionStatus;
            this._afterMathPositionStatus = afterMathPositionStatus;
        }

        public void Undo()
        {
            SetStatus(this.PreMathPositionStatus);
        }

        public void Redo()
        {
            SetStatus(this.AfterMathPositionStatus);
        }

        /// <summary>
        /// Undo and Redo share this path and differ only in which snapshot they pass.
        /// </summary>
        private void SetStatus(MathPositionStatus status)
        {
            var position = MathPositionStatus.BuildPosition(status);
            var mathRoot = status.Root as Math;
            if (mathRoot != null)
            {
                this.MathArea.Document.SetMath(mathRoot, position);
            }
            else
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
            }
        }

    }
}
