/*
 * Supplies the children of an IMath node, taken from its Contents, to the generic tree builder.
 */
using System.Collections.Generic;
using Sytazo.Windows.MathEditor.Document;

namespace Sytazo.Windows.MathEditor.Selection.TreeBuilder.Adapter
{
    internal class MathDocumentTreeNodeVisitor : TreeNodeVisitor<IMath>
    {
        public override IList<IMath> GetContents(IMath content)
        {
            return content.Contents;
        }
    }
}
