/*
 * Supplies the children of a VathBase node, taken from its Contents, to the generic tree builder.
 */
using System.Collections.Generic;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Selection.TreeBuilder.Adapter
{
    internal class MathViewTreeNodeVisitor: TreeNodeVisitor<VathBase>
    {
        public override IList<VathBase> GetContents(VathBase content)
        {
            return content.Contents;
        }
    }
}
