using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Mfenced为【围栏】节点，用于为一段序列加上“围栏”，例如为一个数字序列添加上大括号、小括号、中括号或者尖括号等
    /// </summary> 
    public class Mfenced : MathBase
    {
        /// <summary>
        /// 创建 Mfenced 空实例
        /// </summary>
        public Mfenced() : this(new List<MathBase>())
        {
        }

        /// <summary>
        /// A row given as the content is the fence's row: its children are taken, so no row is
        /// nested in the fence's own.
        /// </summary>
        public Mfenced(MathBase content) : this(content is Mrow ? content.Contents.Cast<MathBase>().ToList() : new List<MathBase>() { content })
        {

        }
         
        public Mfenced(List<MathBase> contents)
        {
            // The contents are wrapped in one Mrow, which serves as the fence's single caret
            // anchor.
            Contents.Add(new Mrow(contents) { Father = this });
        }

        public override List<IMath> GetCaretAnchors()
        {
            return Contents.Where(c => c is ICaretAnchor).ToList();
        }

        public override VathBase BuildVath()
        {
            return new Vfenced(this.Contents.Select(MathBase.BuildVathCore).ToList());
        }
    }
}
