/*
 * The kind of a debug tree node; it mirrors the data and caret cases of FormulaTreeNodeType.
 */
namespace Sytazo.Windows.MathEditor.Debug.Selection
{
    public enum TreeNodeType
    {
        Data,
        Caret
    }
}
