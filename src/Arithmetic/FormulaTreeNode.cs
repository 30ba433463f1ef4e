/*
 * A node in an editable tree. Each node holds a content object, a link to its parent, a list of
 * children, a level string, and flags for selection and caret. The parent, node kind and content
 * are fixed when the node is built. The children, level and both flags can be changed later.
 * TreeConverter reads every one of these members to build the TreeNode copies shown in the debug
 * window.
 */
#nullable enable
using System.Collections.Generic;

namespace Sytazo.Windows.MathEditor.Arithmetic
{
    /// <summary>
    /// 核心数据结构TreeNode树
    /// </summary>
    public class FormulaTreeNode : ITreeNode<FormulaTreeNode>
    {
        /// <summary>
        /// Readonly, so a node is tied to one parent for its whole life; to move it, build a new
        /// node.
        /// </summary>
        private readonly FormulaTreeNode? parent; // 父节点

        private IList<FormulaTreeNode> children; //子节点

        /// <summary>
        /// Starts empty and stays that way until someone sets NodeLevel, so code that reads levels
        /// must allow for an empty string.
        /// </summary>
        private string nodeLevel = ""; // 标志节点结构位置

        private bool isSelection; //是否有选中的元素
        private bool isCaret; // 是否有光标的元素

        private readonly FormulaTreeNodeType nodeType; // 节点类型（数据节点or光标节点）

        private readonly object content; // 节点对应的内容

        #region 构造器

        /// <summary>
        /// 生成节点
        /// </summary>
        /// <param name="nodeType">节点类型</param>
        /// <param name="parent">父节点</param>
        /// <param name="content">节点内容</param>
        public FormulaTreeNode(FormulaTreeNodeType nodeType, FormulaTreeNode? parent, object content)
        {
            this.parent = parent;
            this.content = content;
            this.nodeType = nodeType;
            // A new node gets an empty list rather than null. This lets recursive walks such as
            // TreeConverter.Convert enumerate a leaf's children without a null check.
            this.Children = new List<FormulaTreeNode>();
        }

        #endregion

        #region 属性

        /// <summary>
        /// 父节点
        /// </summary>
        public FormulaTreeNode? Parent => this.parent;

        /// <summary>
        /// 子节点
        /// </summary>
        public IList<FormulaTreeNode> Children
        {
            get => children;
            set => children = value;
        }

        /// <summary>
        /// 几级节点
        /// </summary>
        public string NodeLevel
        {
            get => nodeLevel;
            set => nodeLevel = value;
        }

        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelection
        {
            get => isSelection;
            set => isSelection = value;
        }

        /// <summary>
        /// 是否有光标
        /// </summary>
        public bool IsCaretMarked
        {
            get => isCaret;
            set => isCaret = value;
        }

        /// <summary>
        /// 节点类型（数据节点or光标节点）的数据类型
        /// </summary>
        public FormulaTreeNodeType NodeType => nodeType;

        /// <summary>
        /// 节点对应的内容
        /// </summary>
        public object? Content => content;

        #endregion
    }
}
