using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// mml数学表达式
    /// </summary>
    public class Math : MathBase
    {
        /// <summary>
        /// 默认构造 
        /// </summary>
        public Math() : this(new List<MathBase>())
        {
        }

        /// <summary>
        /// The string argument is ignored, so this builds an empty formula.
        /// </summary>
        public Math(string content) : this(new List<MathBase>())
        {

        }

        /// <summary>
        /// The content becomes the only child, in a row unless it is one, and this formula is the
        /// root with no father.
        /// </summary>
        public Math(MathBase content)
        {
            Father = null;
            content = content as Mrow ?? new Mrow(content);
            content.Father = this;
            Contents.Add(content);
        }

        /// <summary>
        /// 创建并初始化
        /// </summary>
        public Math(List<MathBase> contents)
        {
            Father = null;
            // The contents are always wrapped in a single Mrow, which is the caret anchor.
            Contents.Add(new Mrow(contents) { Father = this });
        }

        public override List<IMath> GetCaretAnchors()
        {
            return Contents.Where(c => c is ICaretAnchor).ToList();
        }
         
        public override VathBase BuildVath()
        { 
            return new Vath(this.Contents.Select(MathBase.BuildVathCore).ToList());
        }
    }
}
