using System.Collections.Generic;
using System.Linq;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// 数学元素的扩展方法
    /// </summary>
    public static class MathExtension
    {
        public static bool IsContentsEmpty(this IMath math)
        {
            return !math.Contents.Any();
        }

        /// <summary>
        /// Exactly one child.
        /// </summary>
        public static bool IsSingleContent(this IMath math)
        {
            return math.Contents.Count == 1;
        }

        /// <summary>
        /// The nearest ancestor of that type, not the element itself; null when there is none.
        /// </summary>
        public static T FindAncestorMath<T>(this IMath math) where T : class
        {
            for (var father = math.Father; father != null; father = father.Father)
            {
                if (father is T ancestor)
                {
                    return ancestor;
                }
            }

            return null;
        }

        /// <summary>
        /// Appends the children and makes the element their father.
        /// </summary>
        internal static void AddContents(this IMath father, IEnumerable<IMath> contents)
        {
            foreach (var content in contents)
            {
                content.Father = father;
                father.Contents.Add(content);
            }
        }

        /// <summary>
        /// The anchor takes the place of the sons, which stand side by side in their father, and
        /// adopts them.
        /// </summary>
        internal static void TakePlaceOf(this ICaretAnchor anchor, List<IMath> sons)
        {
            var father = sons[0].Father;
            var index = father.Contents.IndexOf(sons[0]);
            father.Contents.RemoveRange(index, sons.Count);
            father.Contents.Insert(index, anchor);
            anchor.Father = father;
            anchor.AddContents(sons);
        }

        /// <summary>
        /// The reverse of TakePlaceOf: the children go back to the anchor's place in its father,
        /// which they are returned in.
        /// </summary>
        internal static List<IMath> GiveBackContents(this ICaretAnchor anchor)
        {
            var father = anchor.Father;
            var index = father.Contents.IndexOf(anchor);
            var sons = anchor.Contents.ToList();
            anchor.Contents.Clear();
            father.Contents.RemoveAt(index);
            father.Contents.InsertRange(index, sons);
            sons.ForEach(son => son.Father = father);
            return sons;
        }
    }
}
