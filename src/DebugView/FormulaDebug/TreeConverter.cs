/*
 * Deep-copies a FormulaTreeNode tree into TreeNode objects for the debug tree window. Convert
 * builds each node and fills its display properties from the source node and its content. It then
 * recurses into the children with the new node as their parent, so the output has the same shape
 * as the source. The image is rendered only for VathBase content, and serialized text is produced
 * only for IMath content.
 */
#nullable enable
using System;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Debug.Selection;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Render;
using Sytazo.Windows.MathEditor.Utils;
using Sytazo.Windows.Media.Imaging;
// ReSharper disable EmptyStatement
// ReSharper disable ArrangeStaticMemberQualifier
// ReSharper disable MemberCanBeMadeStatic.Local

namespace Sytazo.Windows.MathEditor.DebugView.FormulaDebug
{
    //DebugView文件夹是调试相关功能
    //视图树相关的这个小代码在调试 选择、输入中文、拖拽等功能时  需要定位核心数据结构的节点。

    /// <summary>
    /// 讲数学视图树FormulaTreeNode 转化为 调式专用数学树TreeNode (同 一个数据 两个对象)
    /// 为什么要进行转换？
    ///  1.renderTree和documentTree都是FormulaTreeNode类型，转成TreeNode类型后，文档树显示公式对应的结构树，渲染树显示此结构树的视图树（即debugger导出的两棵树）
    ///  2.方便对TreeNode中的一些值进行修改
    /// </summary>
    internal class TreeConverter
    {
        /// <summary>
        /// 把数学核心树 FormulaTreeNode转化为XAML调式树 TreeNode格式
        /// </summary>
        /// <param name="formulaRootTreeNode"></param>
        /// <returns></returns>
        public static TreeNode Convert(FormulaTreeNode formulaRootTreeNode)
        {
            // The root gets a null parent.
            return Convert(null, formulaRootTreeNode);
        }

        /// <summary>
        /// 原本为私有  改为public 是为了其他位置测试专用
        /// </summary>
        public static TreeNode Convert(TreeNode? parent, FormulaTreeNode formulaTreeNode)
        {
            // The parent passed in is the node already built in the new tree, so parent links
            // point into the copy, not the source.
            var convertTreeNode = new TreeNode(ConvertType(formulaTreeNode.NodeType), parent, formulaTreeNode.Content);

            // Properties are filled before the children are converted. Select keeps the children
            // in their source order.
            FillDebugProperty(convertTreeNode, formulaTreeNode);

            var childNodes = formulaTreeNode.Children
                                            .Select(c => Convert(convertTreeNode, c))
                                            .ToList();

            convertTreeNode.ChildNodes = childNodes;

            return convertTreeNode;
        }

        /// <summary>
        /// 结构树转化为显示树 填充  对应的参数
        /// </summary>
        /// <param name="treeNode"></param>
        /// <param name="formulaTreeNode"></param>
        private static void FillDebugProperty(TreeNode treeNode, FormulaTreeNode formulaTreeNode)
        {
            treeNode.IsSelection = formulaTreeNode.IsSelection;
            treeNode.IsCaretMarked = formulaTreeNode.IsCaretMarked;
            treeNode.NodeLevel = formulaTreeNode.NodeLevel;
            // Content must not be null here, because GetType and ToString are called on it
            // directly.
            treeNode.NodeType = formulaTreeNode.Content.GetType().Name;
            treeNode.NodeName = formulaTreeNode.Content.ToString()!;
            treeNode.ImageContent = GetImage(formulaTreeNode.Content);
            treeNode.StringContent = GetStringContent(formulaTreeNode.Content);

            // Caret nodes overwrite the two values just set. The type becomes "caret" and the
            // display name becomes the node's level string.
            if (formulaTreeNode.NodeType == FormulaTreeNodeType.Caret)
            {
                treeNode.NodeType = "caret";
                treeNode.NodeName = formulaTreeNode.NodeLevel;
            }
        }

        /// <summary>
        /// 结构节点类型转化为 XAML节点类型
        /// </summary>
        /// <param name="nodeType"></param>
        /// <returns></returns>
        private static TreeNodeType ConvertType(FormulaTreeNodeType nodeType)
        {
            if (nodeType == FormulaTreeNodeType.Data)
            {
                return TreeNodeType.Data;
            }

            if (nodeType == FormulaTreeNodeType.Caret)
            {
                return TreeNodeType.Caret;
            }

            // Reached only by an enum value outside the two declared members, for example an
            // integer cast to the enum.
            throw new InvalidOperationException("没有找到匹配的类型");
        }

        /// <summary>
        /// 把 结构树TreeNode 视图部分 转化为 图片
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private static ImageSource GetImage(object? content)
        {
            // Content that is not a VathBase, including null, gets an empty BitmapImage as a
            // placeholder instead of null.
            return content is not VathBase vath
                ? new BitmapImage()
                : vath.ToImageSource();
        }


        /// <summary>
        ///  非 结构树TreeNode 文本部分 转化为 字符串
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        private static string GetStringContent(object? content)
        {
            // Content that is not an IMath, including null, gives an empty string.
            return content is not IMath math ? "" : MathHelper.Serializer(math);
        }
    }
}
