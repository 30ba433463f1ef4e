using System.Collections.Generic;
using System.Linq;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// A run of characters of one kind (number, identifier, text), one Matom a character; adjacent
    /// runs of the same kind merge, and a run that an insert landed inside is split.
    /// </summary>
    public abstract class MathToken : MathBase, ISplitMerge
    {
        protected MathToken(List<MathBase> contents)
        {
            this.AddContents(contents);
        }

        protected static List<MathBase> ToAtoms(string text)
        {
            return text.Select(c => (MathBase) new Matom(c.ToString())).ToList();
        }

        /// <summary>
        /// Anything but a plain Matom, an Mo among them, means something was inserted inside.
        /// </summary>
        public bool IsNeedSplit()
        {
            return Contents.Any(c => c.GetType() != typeof(Matom));
        }

        /// <summary>
        /// Only a run of the same kind merges: its atoms move to the end of this one and it leaves
        /// its father.
        /// </summary>
        public bool Merge(ISplitMerge next)
        {
            if (next.GetType() != GetType())
            {
                return false;
            }

            this.AddContents(next.Contents);
            next.Contents.Clear();
            next.Father.Contents.Remove(next);
            return true;
        }

        public abstract IMath NewInstance(List<IMath> maths);

        public List<IMath> RemoveCaretAnchor()
        {
            return this.GiveBackContents();
        }

        public void InsertCaretAnchor(List<IMath> sons)
        {
            this.TakePlaceOf(sons);
        }

        public bool IsNeedRemove()
        {
            return this.IsContentsEmpty();
        }
    }
}
