/*
 * Undo record for filling a table cell or row with nodes. Redo appends the stored nodes to it and
 * points their father at it. Undo empties it and points each former child's father at the table
 * node.
 */
using System.Collections.Generic; 
using Sytazo.Windows.MathEditor.Document; 
using System.Linq;
using Sytazo.Documents;
using Math = Sytazo.Windows.MathEditor.Document.Math;

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// 用于插入Mtable操作的撤销/重做操作
    /// </summary> 
    public class InsertMtableOperation : IOperation
    { 
        /// <summary>
        /// mtable
        /// </summary>
        private readonly IMath _mtableFather;

        /// <summary>
        /// 任意添加元素
        /// </summary>
        private readonly IMath _mtd;

        /// <summary>
        /// 添加元素的列表
        /// </summary>
        private readonly List<IMath> _content;

        /// <param name="mtableFather">Mtable</param>
        /// <param name="mtd">mtd或者mtr任意一个</param>
        /// <param name="content">mtd中添加的对象</param>
        public InsertMtableOperation(IMath mtableFather, IMath mtd, List<IMath> content)
        {
            this._mtableFather = mtableFather;
            this._mtd = mtd;
            // A copy of the list is kept, so later changes to the caller's list don't alter what
            // Redo puts back.
            this._content = content.ToList();
        }

        public void Redo()
        {
            this._content.ForEach(math =>
            {
                //set the caret anchor father
                math.Father = _mtd;
                _mtd.Contents.Add(math); 
            });
        }

        public void Undo()
        {
            _mtd.Contents.ForEach(math => math.Father = _mtableFather);
            // Fathers are reset before clearing, while the children are still in the list to walk.
            _mtd.Contents.Clear();
        }
    }
}
