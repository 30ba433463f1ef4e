using System;
using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Document;

namespace Sytazo.Windows.MathEditor.Selection.Handler
{
    /// <summary>
    /// 树结构助手
    /// </summary>
    internal class TreeStructureHelper
    {

        /// <summary>
        /// 获取树的根节点，要求列表中必须是一个标准的树结构，仅允许有一个根节点，否则失败
        /// </summary>
        /// <exception cref="InvalidOperationException"></exception>
        public static FormulaTreeNode GetRoot(IList<FormulaTreeNode> treeNodes)
        {
            var queryList = treeNodes.Where(t => t.Parent == null).ToList();
            // The list must hold exactly one node with no parent. None, or two or more, throws an
            // exception.
            if (queryList.Count == 0 || queryList.Count > 1)
            {
                throw new InvalidOperationException("参数列表不是一个标准的树结构，无法唯一确定根节点");
            }
            return queryList.First();
        }

        /// <summary>
        /// 将树中的所有节点转成一个列表
        /// </summary>
        public static IList<FormulaTreeNode> FlattenTree(FormulaTreeNode root)
        {
            // Nodes are listed in pre-order, so the root comes first and each parent comes before
            // its children. MathTreeProvider relies on this matching order for both trees.
            var list = new List<FormulaTreeNode>();
            list.Add(root);
            foreach (var child in root.Children)
            {
                list.AddRange(FlattenTree(child));
            }
            return list;
        }

        /// <summary>
        /// 在树中进行节点查找
        /// </summary>
        /// <param name="root">树的根</param>
        /// <param name="condition">树的条件</param>
        /// <returns>寻找成功则返回找到的节点，否则返回null</returns>
        public static FormulaTreeNode FindNode(FormulaTreeNode root, System.Predicate<FormulaTreeNode> condition)
        {
            if (condition(root))
            {
                return root;
            }
            foreach (FormulaTreeNode child in root.Children)
            {
                var newNode = FindNode(child, condition);
                if (newNode != null)
                {
                    return newNode;
                }
            }
            return null;
        }

        /// <summary>
        /// 在树中进行遍历
        /// </summary>
        /// <param name="root">树的根</param>
        /// <param name="action">树的节点活动的委托</param>
        public static void TraversalNode(FormulaTreeNode root, System.Action<FormulaTreeNode> action)
        {
            action(root);
            foreach (var child in root.Children)
            {
                TraversalNode(child,action);
            }
        }

        /// <summary>
        /// 寻找列表中的共同父节点，若没有共同父级节点，返回null
        /// </summary>
        public static IMath FindCommonParent(IList<IMath> maths)
        {
            // An empty list is not handled here and throws when maths[0] is read. A single item
            // returns its father, which is null for a root.
            if (maths.Count == 1)
            {
                return maths.First().Father;
            }

            if (maths.Count== 2)
            {
                return FindCommonParent(maths[0], maths[1]);
            }
            else
            {
                // The result is folded pairwise across the list. If any step returns null, the
                // following steps keep returning null.
                var currentMath = FindCommonParent(maths[0], maths[1]);
                for (int i = 2; i < maths.Count; ++i)
                {
                    currentMath = FindCommonParent(currentMath, maths[i]);
                }
                return currentMath;
            }
        }

        /// <summary>
        /// 寻找两个公式数据的共同父级节点，没有找到则返回null
        /// </summary>
        private static IMath FindCommonParent(IMath m1,IMath m2)
        {
            if (m1 == null || m2 == null)
            {
                return null;
            }

            // When one node is the other, or when one is an ancestor of the other, the node itself
            // is returned rather than a strict parent.
            if (ReferenceEquals(m1, m2))
            {
                return m1;
            }
            if (ReferenceEquals(m1.Father, m2.Father))
            {
                return m1.Father;
            }

            var m1Link = GetParentLink(m1);
            var m2Link = GetParentLink(m2);
            // The first ancestor of m1, counting upward from m1 itself, that also appears in m2's
            // chain is the nearest common ancestor. If the two nodes are in different trees, the
            // result is null.
            return m1Link.FirstOrDefault(m2Link.Contains);
        }

        /// <summary>
        /// 寻找每个数学节点的父级链条列表，从自身开始到根结点结束
        /// </summary>
        private static List<IMath> GetParentLink(IMath math)
        {
            var list = new List<IMath>();
            list.Add(math);

            IMath father = math.Father;
            while (father!=null)
            {
                list.Add(father);
                father = father.Father;
            }

            return list;
        }
    }
}
