/*
 * Undo record for removing one node at the caret, the mirror of the insert record. Redo goes to
 * the position before the removal and removes backward; Undo goes to the position after and
 * inserts the removed node.
 */
using Sytazo.Windows.MathEditor.Document;
using System.Collections.Generic;
using System.Windows.Documents;
using Sytazo.Documents;

namespace Sytazo.Windows.MathEditor.Editing
{
    public class RemoveMathOperation : IOperation
    {
        MathDocument document;
        IMath removedMath;
        Caret caret;
        MathPosition oldPosition;
        MathPosition newPosition;
        public RemoveMathOperation(MathDocument document, Caret caret, IMath removedMath, MathPosition oldPosition, MathPosition newPosition)
        {
            this.document = document;
            this.removedMath = removedMath;
            this.caret = caret;
            this.oldPosition = oldPosition;
            this.newPosition = newPosition;
        }



        public void Undo()
        {
            // The caret is set first because Insert works at the caret's position.
            caret.Position.SetNewPosition(newPosition);
            document.Insert(caret.Position, removedMath);
        }

        public void Redo()
        {
            caret.Position.SetNewPosition(oldPosition);
            document.Remove(caret.Position, LogicalDirection.Backward);
        }
    }
}
