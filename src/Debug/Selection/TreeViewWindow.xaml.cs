/*
 * A WPF debug window with two dependency properties. Each holds a list of converted TreeNode
 * roots: one for the document tree and one for the view tree. TreeViewProvider sets both before it
 * shows the window. Both default to null, so the getters return null until they are set.
 */
#nullable enable

using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Render;
using Sytazo.Windows.MathEditor.Utils;


namespace Sytazo.Windows.MathEditor.Debug.Selection;

/// <see cref="FormulaTreeNode"/>
public partial class TreeViewWindow : Window
{
    #region 属性

    /// <summary>
    /// Registered with a null default and no change callback, so assigning a new list simply
    /// replaces the value the bindings see.
    /// </summary>
    public static readonly DependencyProperty MathViewTreeNodesProperty = DependencyProperty.Register(nameof(MathViewTreeNodes), typeof(IList<TreeNode>), typeof(TreeViewWindow), new PropertyMetadata(null));

    public static readonly DependencyProperty MathDocumentTreeNodesProperty = DependencyProperty.Register(nameof(MathDocumentTreeNodes), typeof(IList<TreeNode>), typeof(TreeViewWindow), new PropertyMetadata(null));

    public IList<TreeNode> MathViewTreeNodes
    {
        get => (IList<TreeNode>) GetValue(MathViewTreeNodesProperty);
        set => SetValue(MathViewTreeNodesProperty, value);
    }

    public IList<TreeNode> MathDocumentTreeNodes
    {
        get => (IList<TreeNode>) GetValue(MathDocumentTreeNodesProperty);
        set => SetValue(MathDocumentTreeNodesProperty, value);
    }

    #endregion

    public TreeViewWindow()
    {
        InitializeComponent();
    }
}
