/*
 * Undo record for a caret move. It holds the caret position before and after the move and sets the
 * area's caret to a copy of one of them.
 */
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Documents;

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// 提供光标移动的撤销重做操作。
    /// </summary> 
    public class CaretOperation : IOperation
    {
        private readonly MathArea _mathArea;
        readonly MathPosition _prePosition;
        readonly MathPosition _aftPosition;
        public CaretOperation(MathArea mathArea, MathPosition prePosition, MathPosition aftPosition)
        {
            _mathArea = mathArea;
            // Copies: the caret keeps the position it is given, and later edits move it.
            _prePosition = prePosition.GetNewPosition();
            _aftPosition = aftPosition.GetNewPosition();
        }

        public void Undo()
        {
            // A new copy is made each time, so the stored position stays unchanged across repeated
            // undo and redo.
            _mathArea.Caret.SetPosition(_prePosition.GetNewPosition());
        }

        public void Redo()
        {
            _mathArea.Caret.SetPosition(_aftPosition.GetNewPosition());
        }
    }
}
