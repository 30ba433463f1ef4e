/*
 * Undo record for emptying a table cell or row, the reverse of InsertMtableOperation. Redo clears
 * it and points the former children's father at the table node. Undo appends the stored nodes
 * again, with their father set back to the cell or row.
 */
using System.Collections.Generic; 
using Sytazo.Windows.MathEditor.Document; 
using System.Linq;
using Sytazo.Documents;
using Math = Sytazo.Windows.MathEditor.Document.Math;

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// 用于表格删除操作的撤销/重做操作
    /// </summary>
    public class RemoveMtableOperation : IOperation
    {
        /// <summary>
        /// table
        /// </summary>
        private readonly IMath _mtableFather;

        /// <summary>
        /// 任意添加元素
        /// </summary>
        private readonly IMath _mtd;

        /// <summary>
        /// 添加内容
        /// </summary>
        private readonly List<IMath> _content;

        /// <param name="mtableFather">Mtable</param>
        /// <param name="mtd">mtd或者mtr任意一个</param>
        /// <param name="content">mtd中添加的对象</param>
        public RemoveMtableOperation(IMath mtableFather, IMath mtd, List<IMath> content)
        {
            this._mtableFather = mtableFather;
            this._mtd = mtd;
            // A copy of the list is kept, so Undo still has the nodes after Redo has cleared the
            // cell.
            this._content = content.ToList();
        }

        public void Redo()
        {
            _mtd.Contents.ForEach(math => math.Father = _mtableFather);
            _mtd.Contents.Clear();
        }

        public void Undo()
        {
            this._content.ForEach(math =>
            { 
                math.Father = _mtd;
                _mtd.Contents.Add(math); 
            });
        }
    }
}
