using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// Mrow为【行】节点，光标所在的行，结构中的每个空位都是一个Mrow
    /// </summary>
    public class Mrow : MathBase, ICaretAnchor
    {
        public Mrow() : this(new List<MathBase>())
        {
        }

        /// <summary>
        /// The string argument is ignored, so this builds an empty row, as Math(string) does.
        /// </summary>
        public Mrow(string content) : this(new List<MathBase>())
        {
        }

        public Mrow(MathBase content) : this(new List<MathBase>() { content })
        {
        }

        public Mrow(List<MathBase> contents)
        {
            this.AddContents(contents);
        }

        public List<IMath> RemoveCaretAnchor()
        {
            return this.GiveBackContents();
        }

        public void InsertCaretAnchor(List<IMath> sons)
        {
            this.TakePlaceOf(sons);
        }

        /// <summary>
        /// A row held directly by a row is redundant; its children belong in the outer row.
        /// </summary>
        public bool IsNeedRemove()
        {
            return Father is Mrow;
        }

        public override VathBase BuildVath()
        {
            return new Vrow(Contents.Select(BuildVathCore).ToList());
        }
    }
}
