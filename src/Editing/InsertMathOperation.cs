/*
 * Undo record for inserting one node at the caret. Redo moves the caret to the position before the
 * insert and inserts again; Undo moves it to the position after and removes backward from there.
 */
using Sytazo.Windows.MathEditor.Document;
using System.Collections.Generic;
using System.Windows.Documents;
using Sytazo.Documents;

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// 稍微包装一个，方便Redo
    /// </summary> 
    public class InsertMathOperation : IOperation
    {
        MathDocument document;
        IMath insertedMath;
        Caret caret;
        MathPosition oldPosition;
        MathPosition newPosition;
        public InsertMathOperation(MathDocument document, Caret caret, IMath insertedMath, MathPosition oldPosition, MathPosition newPosition)
        {
            this.document = document;
            this.insertedMath = insertedMath;
            this.caret = caret;
            this.oldPosition = oldPosition;
            this.newPosition = newPosition;
        }

        public void Undo()
        {
            // The caret is placed first because Remove works at the caret's position.
            caret.Position.SetNewPosition(newPosition);
            document.Remove(caret.Position, LogicalDirection.Backward);
        }

        public void Redo()
        {
            caret.Position.SetNewPosition(oldPosition);
            document.Insert(caret.Position, insertedMath);
        }
    }
}
