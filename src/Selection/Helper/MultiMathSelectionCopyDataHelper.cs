/*
 * Moves lists of formulas between the editor and the Windows clipboard. Each formula is serialized
 * with MathHelper, and the strings are wrapped in a JSON object whose formulaMathList array is
 * stored under the DataFormatTag format. A selection made only of atoms is written as plain text
 * instead. Reading looks only under DataFormatTag and rebuilds each formula, and it reports
 * failure instead of throwing on bad content.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Editing;
using Sytazo.Windows.MathEditor.Selection.EditHandler;
using Newtonsoft.Json;

namespace Sytazo.Windows.MathEditor.Selection.Helper
{
    /// <summary>
    /// 负责将多个公式写到剪切板中
    /// </summary>
    [DataContract]
    internal class MultiMathSelectionCopyDataHelper
    {
        private const string DataFormatTag = "EasiNote_Formula" ;
        /// <summary>
        /// Because the class has [DataContract], Json.NET writes only [DataMember] members, under
        /// their given names, so only this list appears in the JSON.
        /// </summary>
        [DataMember(Name = "formulaMathList")]
        public IList<string> MathList { get; set; } = new List<string>();

        /// <summary>
        /// 将公式列表按照当前格式进行序列化
        /// </summary>
        public static string Serializer(IList<IMath> maths)
        {
            // Null input gives an empty string, not JSON for an empty list.
            if (maths == null) return "";
            var data = new MultiMathSelectionCopyDataHelper
            {
                MathList = maths.Select(MathHelper.Serializer).ToList()
            };
            return JsonConvert.SerializeObject(data);
        }

        public static bool TryDeserializer(string content,out IList<IMath> maths)
        {
            // maths is an empty list on every failure path, never null, because it is only
            // reassigned once the whole conversion succeeds.
            maths = new List<IMath>();
            if (string.IsNullOrWhiteSpace(content))
            {
                return false;
            }
            try
            {
                // The JSON text null yields a null data, and the exception that follows on
                // MathList is caught like any other.
                var data = JsonConvert.DeserializeObject<MultiMathSelectionCopyDataHelper>(content);
                // A single item that fails to deserialize fails the whole list.
                maths = data.MathList.Select(MathHelper.Deserializer).Cast<IMath>().ToList();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        
        public static void SetFormulaToClipboard(IList<IMath> maths)
        {
            if (maths == null)
            {
                return;
            }

            // A selection made only of atoms goes to the clipboard as plain text under the text
            // format only, so TryReadFormulaFromClipboard will not find it under DataFormatTag.
            if (InsertMathHandler.TryBuildTextFromAtomElement(maths, out var text))
            {
                var dataObject = new System.Windows.Forms.DataObject();
                dataObject.SetText(text);
                ClipboardHelper.SetDataObject(dataObject, 3);
            }
            else
            {
                string content = Serializer(maths);
                var obj = new System.Windows.Forms.DataObject(DataFormatTag, content);
                ClipboardHelper.SetDataObject(obj, 3);
            }
        }
        /// <summary>
        /// 尝试从剪贴板读取公式多选数据
        /// </summary>
        public static bool TryReadFormulaFromClipboard(out IList<IMath> maths)
        {
            // The as cast gives null when the format is absent or its data is not a string, and
            // that case is reported as failure.
            var content = ClipboardHelper.GetDataObject(3).GetData(DataFormatTag) as string;

            if (content != null)
            {
                return TryDeserializer(content,out maths);
            }
            else
            {
                maths = new List<IMath>();
                return false;
            }
        }
        
    }
}
