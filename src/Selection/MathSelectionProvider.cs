/*
 * Computes a formula selection between two caret positions by building two parallel trees: one
 * from the document's math and one from the rendered view. Select builds the document tree, which
 * also gets its caret and selection marks, and then the view tree. It passes both to
 * TreeStatusTransfer and then splits each tree with SubtreeSeparateHandler into lists of selected
 * subtrees. All results stay in the provider until the next Select call replaces them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Render;
using Sytazo.Windows.MathEditor.Selection.Handler;
using Sytazo.Windows.MathEditor.Selection.TreeBuilder;

namespace Sytazo.Windows.MathEditor.Selection
{
    public class MathSelectionProvider
    {
        #region Properties

        /// <summary>
        /// These backing fields stay null until Select runs. The public getters turn a null tree
        /// into an exception and a null subtree list into an empty list.
        /// </summary>
        private FormulaTreeNode documentTree;
        private FormulaTreeNode viewTree;
        private IList<FormulaTreeNode> selectDocumentTrees;
        private IList<FormulaTreeNode> selectViewTrees;
        /// <summary>
        /// 公式编辑区域
        /// </summary>
        public MathArea MathArea { get; }
        /// <summary>
        /// MathArea属性
        /// </summary>
        private MathView MathView => MathArea.MathView;
        /// <summary>
        /// MathArea属性
        /// </summary>
        private MathDocument MathDocument => MathArea.Document;
        /// <summary>
        /// 算法结束的时候会赋值的
        /// </summary>
        public FormulaTreeNode DocumentTree
        {
            get
            {
                if (documentTree == null)
                    throw new InvalidOperationException("没有执行选择计算，无法获取文档树");
                return documentTree;
            }
            private set => documentTree = value;
        }

        /// <summary>
        /// 算法结束的时候会赋值的
        /// </summary>
        public FormulaTreeNode ViewTree
        {
            get
            {
                if (viewTree == null)
                    throw new InvalidOperationException("没有执行选择计算，无法获取视觉树");
                return viewTree;
            }
            private set => viewTree = value;
        }

        /// <summary>
        /// 算法结束的时候会赋值的
        /// </summary>
        public IList<FormulaTreeNode> SelectDocumentTrees
        {
            // Before any Select call, every read returns a new empty list, so items added to it
            // are not kept.
            get
            {
                if (selectDocumentTrees == null)
                {
                    return new List<FormulaTreeNode>();
                }
                return selectDocumentTrees;
            }
            private set => selectDocumentTrees = value;
        }
        /// <summary>
        /// 算法结束的时候会赋值的
        /// </summary>
        public IList<FormulaTreeNode> SelectViewTrees
        {
            get
            {
                if (selectViewTrees == null)
                {
                    return new List<FormulaTreeNode>();
                }
                return selectViewTrees;
            }
            private set => selectViewTrees = value;
        }

        /// <summary>
        /// 算法结束的时候会赋值的
        /// </summary>
        public IList<IMath> SelectDocumentMathTrees => SelectDocumentTrees.Select(n => n.Content).Cast<IMath>().ToList();
        /// <summary>
        /// 算法结束的时候会赋值的
        /// </summary>
        public IList<VathBase> SelectViewVathTrees => SelectViewTrees.Select(n => n.Content).Cast<VathBase>().ToList();

        #endregion

        #region Constructor

        public MathSelectionProvider(MathArea mathArea)
        {
            MathArea = mathArea;
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Both positions are required, but they may come in either order, because the document
        /// tree builder works out which one is on the left.
        /// </summary>
        public void Select(MathPosition startMathPosition, MathPosition endMathPosition)
        {
            if (startMathPosition == null || endMathPosition == null)
                throw new InvalidOperationException("节点不能为空");

            var viewRoot = MathView.GetVath();
            var docRoot = MathDocument.Math;

            // Each result is assigned as soon as it is computed. If a later step throws,
            // DocumentTree already holds the new tree while the other properties keep the previous
            // call's values.
            DocumentTree = FormulaTreeBuilderProvider.BuildDocumentWithCaretPosition(docRoot, startMathPosition, endMathPosition);
            ViewTree = FormulaTreeBuilderProvider.BuildViewTree(viewRoot);

            // Runs after both builds, when the document tree already carries its caret and
            // selection marks, and before either tree is separated.
            new TreeStatusTransfer().Transfer(DocumentTree, ViewTree);

            var sp = new SubtreeSeparateHandler();
            SelectDocumentTrees = sp.Separate(DocumentTree);
            SelectViewTrees = sp.Separate(ViewTree);
        }

        #endregion
    }
}
