/*
 * Two parent/child tree contracts. The first is typed by the interface itself. The second is
 * generic, and its T is the node type that implements it.
 */
#nullable enable
using System.Collections.Generic;

namespace Sytazo.Windows.MathEditor.Arithmetic
{
    public interface ITreeNode
    {
        ITreeNode? Parent { get; }

        IList<ITreeNode> Children { get; }
    }

    /// <summary>
    /// 泛型为 自己的类型
    /// </summary>
    public interface ITreeNode<T> where T : class, ITreeNode<T>
    {
        T? Parent { get; }

        IList<T> Children { get; }
    }
}
