/*
 * Undo record for taking a node out of its father's children. Redo removes it, and Undo puts it
 * back at the recorded index.
 */
using Sytazo.Windows.MathEditor.Document;
using System.Collections.Generic; 
using Sytazo.Documents; 

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// 移动幻影节点的状态
    /// </summary>
    class MoveEmptyISplitMergeOperation : IOperation
    {
        private readonly IMath _math;
        private readonly int _index;

        public MoveEmptyISplitMergeOperation(IMath math, int index)
        { 
            this._math = math;
            this._index = index;
        }

        public void Undo()
        {
            // Redo does not clear the node's Father link, so it still points to where the node
            // must go back.
            this._math.Father.Contents.Insert(this._index, this._math);
        }

        public void Redo()
        { 
            this._math.Father.Contents.Remove(this._math);
        }
    }
}
