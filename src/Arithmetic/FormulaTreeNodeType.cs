/*
 * Tells nodes that carry data apart from nodes that mark a caret position.
 */
namespace Sytazo.Windows.MathEditor.Arithmetic
{
    /// <see cref="FormulaTreeNode"/>
    public enum FormulaTreeNodeType
    {
        Data, // 节点类型（数据节点or光标节点）的数据类型
        Caret
    }
}
