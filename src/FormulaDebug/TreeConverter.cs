/*
 * Copies a FormulaTreeNode tree into TreeNode objects for the debug window. Each node is created
 * with its parent link, filled with debug properties and then given its converted children.
 * Content drives the display: a VathBase yields an image and a Document.IMath yields serialized
 * text. Caret nodes then replace the type and name with a caret marker and their level.
 */
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Debug.Selection;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Render;
using Sytazo.Windows.Media.Imaging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Sytazo.Windows.MathEditor.FormulaDebug
{
    class TreeConverter
    {
        /// <summary>
        /// A root gets a null parent.
        /// </summary>
        public static TreeNode Convert(FormulaTreeNode formulaRootTreeNode)
        {
            return Convert(null, formulaRootTreeNode);
        }

        public static TreeNode Convert(TreeNode parent, FormulaTreeNode formulaTreeNode)
        {
            TreeNode convertTreeNode = new TreeNode(ConvertType(formulaTreeNode.NodeType), parent, formulaTreeNode.Content);

            FillDebugProperty(convertTreeNode, formulaTreeNode);

            // Children are converted depth-first, in order. Each receives the already created
            // convertTreeNode as its parent, and ChildNodes is set only after every child subtree
            // is built.
            List<TreeNode> childrenNodes = (from c in formulaTreeNode.Children
                     select Convert(convertTreeNode, c)).ToList();
            convertTreeNode.ChildNodes = childrenNodes;

            return convertTreeNode;
        }

        private static void FillDebugProperty(TreeNode treeNode, FormulaTreeNode formulaTreeNode)
        {
            treeNode.IsSelection = formulaTreeNode.IsSelection;
            treeNode.IsCaretMarked = formulaTreeNode.IsCaretMarked;
            treeNode.NodeLevel = formulaTreeNode.NodeLevel;
            // Content must not be null, because GetType and ToString are called on it directly.
            treeNode.NodeType = formulaTreeNode.Content.GetType().Name;
            treeNode.NodeName = formulaTreeNode.Content.ToString();
            treeNode.ImageContent = GetImage(formulaTreeNode.Content);
            treeNode.StringContent = GetStringContent(formulaTreeNode.Content);

            // This runs after the generic fill, so for caret nodes it overwrites NodeType and
            // NodeName.
            if (formulaTreeNode.NodeType == FormulaTreeNodeType.Caret)
            {
                treeNode.NodeType = "caret";
                treeNode.NodeName = formulaTreeNode.NodeLevel;
            }
        }

        private static TreeNodeType ConvertType(FormulaTreeNodeType nodeType)
        {
            switch (nodeType)
            {
                case FormulaTreeNodeType.Data:
                    return TreeNodeType.Data;
                case FormulaTreeNodeType.Caret:
                    return TreeNodeType.Caret;
                default:
                    // Any node type other than Data or Caret stops the conversion with an
                    // exception.
                    throw new InvalidOperationException("没有找到匹配的类型");
            }
        }

        /// <summary>
        /// Content that is not a VathBase gets an empty BitmapImage rather than null.
        /// </summary>
        private static System.Windows.Media.ImageSource GetImage(object content)
        {
            var vath = content as VathBase;
            if (vath != null) return vath.ToImageSource();
            return new System.Windows.Media.Imaging.BitmapImage();
        }

        /// <summary>
        /// Content that is not a Document.IMath gets an empty string.
        /// </summary>
        private static string GetStringContent(object content)
        {
            var math = content as Document.IMath;
            if (math != null)
            {
                return MathHelper.Serializer(math);
            }
            else
            {
                return "";
            }
        }
    }
}
