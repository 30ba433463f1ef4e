/*
 * Undo record that runs two delegates given at construction, one for undo and one for redo.
 */
using System;
using Sytazo.Documents;

namespace Sytazo.Windows.MathEditor.Editing
{
    [Obsolete("禁止使用这个方法，因为使用了委托内存泄露")]
    public class EditOperation : IOperation
    {
        private readonly Action _undoAction;
        private readonly Action _redoAction;

        public EditOperation(Action undoAction, Action redoAction)
        {
            // Both delegates are required, so Undo and Redo never call a null one; a null argument
            // throws ArgumentNullException.
            if (undoAction == null)
                throw new ArgumentNullException("undoAction");
            if (redoAction == null)
                throw new ArgumentNullException("redoAction");


            this._undoAction = undoAction;
            this._redoAction = redoAction;
        }

        public void Undo()
        {
            this._undoAction();
        }

        public void Redo()
        {
            this._redoAction();
        }
    }
}
