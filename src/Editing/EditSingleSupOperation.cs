/*
 * Undo record for moving nodes into or out of the first child of an smsup node. Insert takes the
 * nodes out of the smsup node's father and appends them to that first child. Remove empties the
 * first child and puts the nodes back into the father just before the smsup node. The flag marks
 * which of the two the original edit was.
 */
using Sytazo.Windows.MathEditor.Document;
using System; 
using System.Collections.Generic; 

namespace Sytazo.Windows.MathEditor.Editing
{
    public class EditSingleSupOperation : Documents.IOperation
    {
        private readonly List<IMath> _mathSons;
        private readonly IMath _smsup;
        private readonly bool _isRemove;

        public EditSingleSupOperation (List<IMath> sons, IMath smsup, bool isRemove)
        {
            this._mathSons = sons;
            this._smsup = smsup; 
            this._isRemove = isRemove;
        }

        #region IOperation 成员

        public void Undo()
        {
            if (_isRemove)
            {
                this.Insert();
            }
            else
            {
                this.Remove();
            }
        }

        public void Redo()
        {
            if (_isRemove)
            {
                this.Remove();
            }
            else
            {
                this.Insert();
            }
        }

        #endregion

        private void Remove()
        {
            IMath father = this._smsup.Father;
            int index = father.Contents.IndexOf(this._smsup);

            IMath baseRow = _smsup.Contents[0];


            foreach (var math in this._mathSons)
            {
                math.Father = father;

            }
            // The whole base row is cleared, not just the listed nodes.
            baseRow.Contents.Clear();


            // Inserting at the smsup node's own index places the nodes before it. For example,
            // with smsup at index 3, two nodes land at 3 and 4 and smsup shifts to 5.
            father.Contents.InsertRange(index, this._mathSons);
        }

        private void Insert()
        {
            IMath father = this._smsup.Father;
            IMath baseRow = _smsup.Contents[0];

            foreach (var math in this._mathSons)
            {
                math.Father = baseRow;
                father.Contents.Remove(math);
            }

            baseRow.Contents.AddRange(this._mathSons);
        }
    }
}
