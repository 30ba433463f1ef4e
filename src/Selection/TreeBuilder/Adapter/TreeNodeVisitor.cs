using System.Collections.Generic;

namespace Sytazo.Windows.MathEditor.Selection.TreeBuilder.Adapter
{
    /// <summary>
    /// 公式树节点构造器的节点隔离器，表示一个节点的内容属性
    /// </summary>
    public abstract class TreeNodeVisitor<T>
    {
        /// <summary>
        /// 获取节点的孩子列表
        /// </summary>
        /// <param name="content">节点</param>
        /// <returns>当节点的内容为空时返回空列表，不允许返回 null</returns>
        public abstract IList<T> GetContents(T content);
    }
}
