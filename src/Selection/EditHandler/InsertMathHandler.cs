/*
 * Inserts a list of formula nodes into a MathArea by one of two routes. When every node is a
 * Matom, the nodes are joined into one string and typed in through PerformInput, and the caller
 * gets null back. Otherwise each node is rebuilt by a serialize and deserialize round trip through
 * MathHelper, and the rebuilt list is both handed to the area and returned. The tree-node overload
 * only unwraps each node's Content and delegates to the list overload.
 */
using System.Text;
using Sytazo.Linq;
using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Arithmetic;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Utils;

namespace Sytazo.Windows.MathEditor.Selection.EditHandler
{
    internal static class InsertMathHandler
    {
        /// <summary>
        /// 使用数据源的方式插入公式列表
        /// </summary>
        public static IList<IMath> InsertSelectDocument(MathArea mathArea, IList<IMath> maths)
        {
            if (TryBuildTextFromAtomElement(maths, out var text))
            {
                mathArea.PerformInput(text);
                // Null, not an empty list, marks the text route, so callers must check for it
                // before using the result.
                return null;
            }
            else
            {
                var buildList = BuildBySerializer(maths);
                mathArea.PerformInput(buildList.ToList(),true);
                // The caller gets the same rebuilt items that went to PerformInput, though in a
                // different list object, since ToList made a copy.
                return buildList;
            }
        }

        /// <summary>
        /// 使用选中的树节点进行插入公式数据
        /// </summary>
        /// <param name="selectedDocumentTreeNodes">选中的树节点</param>
        /// <param name="mathArea">公式编辑区</param>
        public static void InsertSelectDocument(MathArea mathArea, IList<FormulaTreeNode> selectedDocumentTreeNodes)
        {
            // Cast throws InvalidCastException if any node's Content is not an IMath.
            var maths = selectedDocumentTreeNodes.Select(n=>n.Content).Cast<IMath>().ToList();
            InsertSelectDocument(mathArea,maths);
        }

        /// <summary>
        /// 尝试使用文本渲染的方式插入数学公式数据源
        /// </summary>
        /// <param name="mathBases">数学数据列表</param>
        /// <param name="text">成功后返回的结果</param>
        /// <returns>是否能够使用字符渲染的方式插入</returns>
        public static bool TryBuildTextFromAtomElement(IList<IMath> mathBases, out string text)
        {
            // All is true for an empty list, so no items take the text route and insert an empty
            // string.
            if (mathBases.All(m=>m is Matom))
            {
                var sb = new StringBuilder();
                // Each atom is added as the character it stands for, not in its escaped form.
                mathBases.ForEach(atom => sb.Append(Escaper.StrFilter(atom.ToString())));
                text = sb.ToString();
                return true;
            }
            text = "";
            return false;
        }

        /// <summary>
        /// 使用数据序列化的方式进行公式插入
        /// </summary>
        private static IList<IMath> BuildBySerializer(IList<IMath> mathBases)
        {
            // All items are serialized before any is deserialized, and the output keeps the input
            // order.
            var serializerDataList = mathBases.Select(MathHelper.Serializer).ToList();
            var deserializerList = serializerDataList.Select(MathHelper.Deserializer).ToList();
            return deserializerList.Cast<IMath>().ToList();
        }
    }
}
