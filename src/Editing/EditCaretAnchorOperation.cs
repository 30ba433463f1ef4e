/*
 * Undo record for putting a list of nodes into a caret anchor or taking them out again. The flag
 * says which of the two the original edit was; Undo does the opposite action and Redo repeats it.
 */
using System.Collections.Generic; 
using Sytazo.Windows.MathEditor.Document; 
using Sytazo.Documents;
using Math = Sytazo.Windows.MathEditor.Document.Math;

namespace Sytazo.Windows.MathEditor.Editing
{
    public class EditCaretAnchorOperation : IOperation
    {
        private readonly ICaretAnchor _father;
        private readonly List<IMath> _sons;
        private readonly bool _isRemove;


        public EditCaretAnchorOperation(ICaretAnchor father, List<IMath> sons, bool isRemove = true)
        {
            _father = father;
            _sons = sons;
            _isRemove = isRemove;
        }

        public void Undo()
        {
            // When isRemove is false the edit was an insert, so undo removes.
            if (!_isRemove)
                _father.RemoveCaretAnchor();
            else
            { 
                _father.InsertCaretAnchor(_sons);
            }
        }

        public void Redo()
        {
            if (!_isRemove)
            {
                _father.InsertCaretAnchor(_sons);
            }
            else
                _father.RemoveCaretAnchor();
        }
    }
}
