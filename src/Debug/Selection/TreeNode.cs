/*
 * A display copy of a formula tree node for the debug window. It carries display text, a level
 * string, a preview image, serialized text, and the selection and caret flags. The node kind,
 * parent and content are fixed by the constructor; every other member can be set and is filled in
 * by TreeConverter. IsVisible always shows data nodes but shows caret nodes only when they are
 * caret-marked. CopyWithoutChildren clones a single node with a new empty child list, keeping the
 * same parent and content references.
 */
#nullable enable

using System.Collections.Generic;
using System.Windows.Media;

namespace Sytazo.Windows.MathEditor.Debug.Selection
{
    public class TreeNode
    {
        #region 成员字段

        /// <summary>
        /// 节点类型  用来区分觉得是文档树还是选择树
        /// </summary>
        private readonly TreeNodeType _nodeType;

        /// <summary>
        /// 文档树的类型
        /// </summary>
        private string _nodeTypeS = "";

        /// <summary>
        /// 节点名称  显示在DebugWindow的名称
        /// </summary>
        private string _nodeName = "";

        /// <summary>
        /// 节点的层级
        /// </summary>
        private string _nodeLevel = "";

        /// <summary>
        /// 颜色块
        /// </summary>
        private ImageSource _imageSource;

        /// <summary>
        /// 字符串展示
        /// </summary>
        private string _stringContent = "";

        /// <summary>
        /// 父节点
        /// </summary>
        private readonly TreeNode _parent;

        /// <summary>
        /// 子节点
        /// </summary>
        private IList<TreeNode> _childNodes;

        /// <summary>
        /// 是否是caret位置  用来控制数学树中显示or隐藏的条件
        /// </summary>
        private bool _isCaretMarked;

        /// <summary>
        /// 是否被选中   用来控制视图树中显示or隐藏的条件
        /// </summary>
        private bool _isSelection;

        /// <summary>
        /// 节点对应对象 类型区分FormulaTreeNodeType   用来记录文本树中对应的节点 在视图树中是不可见的
        /// </summary>
        private readonly object _content;
        #endregion

        #region 公共属性


        /// <summary>
        /// 用来展示有几个结构元素组成
        /// </summary>
        public string NodeType
        {
            get => this._nodeTypeS;
            set => this._nodeTypeS = value;
        }

        /// <inheritdoc cref="_nodeName"/>
        public string NodeName
        {
            get
            {
                // Reading the name can change it. If the stored name ends with NodeType (ignoring
                // case), the stored name is replaced by NodeType itself. For example, a name of
                // "Sytazo.X.Mrow" with NodeType "Mrow" returns "Mrow", both now and on every later
                // read.
                if (this._nodeName.EndsWith(NodeType, System.StringComparison.OrdinalIgnoreCase))
                {
                    this._nodeName = NodeType;
                    return NodeType;
                }
                return this._nodeName;
            }
            set => this._nodeName = value;
        }

        /// <summary>
        /// 几层嵌套Level=2.1
        /// </summary>
        public string NodeLevel
        {
            get => this._nodeLevel;
            set => this._nodeLevel = value;
        }


        /// <summary>
        /// 颜色块 文档树实为透明， 视图树中有颜色
        /// 颜色从对应的文本树中获取
        /// </summary>
        public ImageSource ImageContent
        {
            get => this._imageSource;
            set => this._imageSource = value;
        }

        /// <inheritdoc cref="_stringContent"/>
        public string StringContent
        {
            get => this._stringContent;
            set => this._stringContent = value;
        }

        /// <summary>
        /// Set only by the constructor; there is no setter.
        /// </summary>
        public TreeNode? Parent
        {
            get => this._parent;
        }

        public IList<TreeNode> ChildNodes
        {
            get => this._childNodes;
            set => this._childNodes = value;
        }

        public TreeNodeType TreeNodeType
        {
            get => this._nodeType;
        }

        /// <summary>
        /// 控制文档树on off 与下面的是否是选中的配合使用 就能控制结构显示or隐藏
        /// 当然配合快捷键 使用
        /// </summary>
        public bool IsCaretMarked
        {
            get => this._isCaretMarked;
            set => this._isCaretMarked = value;
        }

        /// <summary>
        /// 控制视图on off 与上面的是否是光标位置的选择使用 能变像素块是否显示
        /// </summary>
        public bool IsSelection
        {
            get => this._isSelection;
            set => this._isSelection = value;
        }

        /// <summary>
        /// 节点对应对象 类型区分FormulaTreeNodeType  
        /// 文本树中 节点为文字...
        /// 视图树中 节点为像素块渲染块
        /// </summary>
        public object? Content
        {
            get => this._content;
        }
        #endregion

        /// <summary>
        /// Data nodes are always visible; caret nodes are visible only while IsCaretMarked is true.
        /// </summary>
        public bool IsVisible => this.TreeNodeType == TreeNodeType.Data || this.IsCaretMarked;

        #region 构造和副本方法
        public TreeNode(TreeNodeType type, TreeNode? parent, object? content)
        {
            // Starts as an empty list so a leaf's children enumerate as empty instead of null.
            ChildNodes = new List<TreeNode>();
            this._nodeType = type;
            this._parent = parent;
            this._content = content;
        }
        /// <summary>
        /// The parent and content references are shared with the source node, and the child list is
        /// new and empty. NodeName is read through its getter, so the copy gets the name in its
        /// already shortened form.
        /// </summary>
        public TreeNode CopyWithoutChildren()
        {
            return new TreeNode(this.TreeNodeType, Parent, Content)
            {
                IsSelection = IsSelection,
                IsCaretMarked = IsCaretMarked,
                StringContent = StringContent,
                ImageContent = ImageContent,
                NodeLevel = NodeLevel,
                NodeName = NodeName,
                NodeType = NodeType
            };
        }

        #endregion
    }
}
