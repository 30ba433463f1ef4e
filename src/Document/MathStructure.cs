using System.Collections.Generic;
using System.Linq;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// A script, fraction, radical, under/over or log: a fixed number of slots, each a row (a run
    /// may stand in one) or a symbol such as the operator of an integral or an accent.
    /// </summary>
    public abstract class MathStructure : MathBase
    {
        protected MathStructure(params MathBase[] slots)
        {
            this.AddContents(slots);
        }

        /// <summary>
        /// The slots that are rows or runs; a symbol in a slot takes no caret.
        /// </summary>
        public override List<IMath> GetCaretAnchors()
        {
            return Contents.Where(c => c is ICaretAnchor).ToList();
        }

        /// <summary>
        /// A line break makes no sense inside a structure.
        /// </summary>
        public override bool IsEnterEnable => false;

        /// <summary>
        /// The second slot stands above the first (a script over its base), the reverse of the
        /// anchor order: up goes to the second, down to the first.
        /// </summary>
        protected virtual bool IsSecondAbove => false;

        protected override IMath GetCaretAnchorByDirectionUp(int currentCaretAnchorIndex)
        {
            return IsSecondAbove ? GetStackedAnchor(currentCaretAnchorIndex, 1) : base.GetCaretAnchorByDirectionUp(currentCaretAnchorIndex);
        }

        protected override IMath GetCaretAnchorByDirectionDown(int currentCaretAnchorIndex)
        {
            return IsSecondAbove ? GetStackedAnchor(currentCaretAnchorIndex, 0) : base.GetCaretAnchorByDirectionDown(currentCaretAnchorIndex);
        }

        private IMath GetStackedAnchor(int currentCaretAnchorIndex, int slot)
        {
            var target = Contents[slot];
            return GetCaretAnchors()[currentCaretAnchorIndex] == target ? null : target as ICaretAnchor;
        }
    }
}
