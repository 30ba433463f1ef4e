/*
 * Undo record for removing an attribute by name. The attribute stored under that name is
 * remembered at construction; Redo removes by name, and Undo adds the remembered one back.
 */
using System.Linq;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Documents;

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// 移除属性的撤销/重做操作
    /// </summary>
    internal class RemoveMathAttributeOperation : IOperation
    {
        private readonly IMath _math;
        private readonly IMathAttribute _oldAttribute;
        private readonly IMathAttribute _attribute;

        public RemoveMathAttributeOperation(IMath math, IMathAttribute attribute)
        {
            this._math = math;
            this._attribute = attribute;
            this._oldAttribute = math.GetMAttributes().FirstOrDefault(attr => attr.Name == attribute.Name);
        }

        public void Redo()
        {
            this._math.RemoveMAttribute(this._attribute);
        }

        public void Undo()
        {
            // Nothing is restored when no attribute of that name existed or its value was null or
            // empty.
            if (!string.IsNullOrEmpty(this._oldAttribute?.Value))
            {
                this._math.AddMAttribute(this._oldAttribute);
            }
        }
    }
}
