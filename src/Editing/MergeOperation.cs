/*
 * Undo record for joining two splittable pieces. Redo merges the right piece into the left. Undo
 * moves the recorded nodes back from the left piece to the right one and puts the right piece back
 * into the tree just after the left.
 */
using Sytazo.Windows.MathEditor.Document;
using System; 
using System.Collections.Generic; 
using Sytazo.Documents; 

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// 提供合并操作
    /// </summary>
    public class MergeOperation : IOperation
    {
        /// <summary>
        /// 碎片左
        /// </summary>
        readonly ISplitMerge _left;
        /// <summary>
        /// 碎片右
        /// </summary>
        readonly ISplitMerge _right;
        /// <summary>
        /// 合并的数据
        /// </summary>
        readonly List<IMath> _mMath;

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <param name="matoms"></param>
        public MergeOperation(ISplitMerge first, ISplitMerge second, List<IMath> matoms)
        {
            this._left = first;
            this._right = second;
            this._mMath = matoms;
        }

        /// <summary>
        /// 撤销：后部分插入到前部分右侧，数据从前部分移动到后部分。
        /// </summary>
        public void Undo()
        {    
            foreach (var math in this._mMath)
            {
                math.Father = _right;
                this._right.Contents.Add(math);
                // Each node is appended to the right piece in list order, so the list must hold
                // them in their original order.
                this._left.Contents.Remove(math);
            }
            this._right.Father = this._left.Father;
            int index = this._left.Father.Contents.IndexOf(this._left);
            // Inserting at index + 1 puts the right piece directly after the left: with the left
            // piece at 2, the right one goes to 3.
            this._left.Father.Contents.Insert(index + 1, this._right);
        }

        /// <summary>
        /// 重做：前部分与后部分的合并操作
        /// </summary>
        public void Redo()
        {  
            this._left.Merge(this._right);
        }
    }
}
