/*
 * Converts between the document tree of IMath nodes, the view tree of VathBase nodes and
 * MathML-style XML text. ToMathTree and ToVathTree climb from any node to the root and list the
 * whole tree in breadth-first order. GetMathBase and GetVathBase pair a document node with a view
 * node by taking the same position in both lists, so they rely on both trees having the same
 * shape. Serializer writes a node and its children as XML recursively. Deserializer rebuilds nodes
 * from XML by mapping each tag to a type in the Document namespace and calling its constructors by
 * reflection.
 */
using Sytazo.Linq;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Render;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Linq;
using Sytazo.Windows.MathEditor.Selection.Handler;

namespace Sytazo.Windows.MathEditor.Editing
{
    /// <summary>
    /// 提供Math相关操作的方法。
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// 查询拥有指定属性的公式。
        /// </summary>
        /// <param name="root"></param>
        /// <param name="name">属性名称</param>
        /// <param name="value">属性值（可选）</param>
        public static List<IMath> GetIMathsWithMAttribute(IMath root, string name, string value = null)
        {
            // Searches the whole tree that holds root, not just root's subtree. A null value
            // matches any value of the named attribute, because the attribute is then compared
            // with its own value. Name and value are compared case-sensitively. Only nodes whose
            // exact type is Matom are skipped; subclasses of Matom are still tested.
            return ToMathTree(root)
                .Where(m => m.GetType() != typeof(Matom) && m.GetMAttributes().Exists(a => a.Name == name && a.Value == (value ?? a.Value))) // 僅限容器查詢
                .ToList();
        }

        /// <summary>
        /// 从传入的数据树中，找到包含指定ICaretAnchor的容器
        /// </summary>
        /// <param name="math"></param>
        public static IMath GetWhichContainsICaretAnchor(IMath math)
        {
            // Searches the tree that contains math and returns the first node, in breadth-first
            // order, whose caret anchors include math. Returns null if there is none.
            return ToMathTree(math).FirstOrDefault(m => m.GetCaretAnchors().Contains(math));
        }

        /// <summary>
        /// 在传入的MathAreaView中，找到抽象VathBase对应的IMath（数据绑定）
        /// </summary>
        /// <param name="vath">抽象的VathBase</param>
        /// <param name="mathArea">传入的数据MathArea</param>
        public static IMath? GetMathBase(this VathBase vath, MathArea mathArea)
        {
            if (vath is null) // 支持 垃圾数据回收
            {
                return null;
            }
            // The two breadth-first lists line up only when both trees have the same shape, so
            // differing counts are treated as no match and return null.
            var vaths = ToVathTree(vath)!;
            var maths = ToMathTree(mathArea.Document!.Math);
            if (vaths.Count != maths.Count)
            {
                return null;
            }
            // vath is always in vaths because that list is built from vath's own root. The
            // document list comes from the area's document root, so the result is the node at the
            // same breadth-first position there.
            var position = vaths.IndexOf(vath);
            return maths[position];
        }

        /// <summary>
        /// Unlike GetVathBase, this takes any view node of the tree instead of a MathArea and
        /// leaves the matching to MathTreeProvider.
        /// </summary>
        public static VathBase? GetVathBase2(IMath math, VathBase anyVathBase)
        {
            return new MathTreeProvider(anyVathBase, math).FindVathBase(math);
        }

        /// <summary>
        /// 在传入的MathAreaView中，找到抽象IMath对应的VathBase（数据绑定）
        /// </summary>
        /// <param name="math">抽象的IMath</param>
        /// <param name="mathArea">传入的数据MathArea</param>
        public static VathBase? GetVathBase(IMath math, MathArea mathArea)
        {
            if (math is null) // 支持 垃圾数据回收
            {
                return null;
            }
            // Here the document list comes from math's own tree and the view list from the area's
            // view root.
            var maths = ToMathTree(math)!;
            var vaths = ToVathTree(mathArea.MathView.GetVath())!;
            if (maths.Count != vaths.Count)
            {
                return null;
            }

            // Example: if math is fifth in breadth-first order, it is at position 4 and maps to
            // vaths[4].
            var position = maths.IndexOf(math);
            if (position >= vaths.Count)
            {
                return null;
            }
            return vaths[position];
        }

        /// <summary>
        /// 将一颗已经建好的Math转化为一个List
        /// </summary>
        /// <param name="item"></param>
        public static List<IMath> ToMathTree(IMath item)
        {
            // Climbs Father links to the root first, so the list always covers the whole tree
            // whatever node is passed in; item must not be null.
            var head = item;
            while (head.Father != null)
            {
                head = head.Father;
            }
            var result = new List<IMath>();
            var queue = new List<IMath> {head!};
            // Breadth-first order: the root, then its children left to right, then the
            // grandchildren, and so on.
            while (queue.Count > 0)
            {
                var front = queue[0];
                result.Add(front);
                queue.RemoveAt(0);
                queue.AddRange(front.Contents);
            }
            return result;
        }

        /// <summary>
        /// 将一颗已经建好的MathML树, 转化为一个List<ICaretAnchor>的List
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public static List<ICaretAnchor> ToICaretAnchorTree(IMath item)
        {
            // Unlike ToMathTree, this is depth-first pre-order, and it keeps only nodes that are
            // ICaretAnchor.
            var head = item;
            while (head.Father != null)
            {
                head = head.Father;
            }
            var result = new List<ICaretAnchor>();
            var stack = new List<IMath> { head! };
            while (stack.Count > 0)
            {
                var top = stack[0];
                if (top is ICaretAnchor anchor)
                {
                    result.Add(anchor);
                }
                stack.RemoveAt(0);
                // Each node's children go to the front of the pending list, so a node's whole
                // subtree is listed before its next sibling.
                stack.InsertRange(0,top.Contents);
            }
            return result;
        }

        /// <summary>
        /// Uses the same climb and breadth-first order as ToMathTree, so an index here matches the
        /// same index in the document list when the trees have the same shape.
        /// </summary>
        public static List<VathBase> ToVathTree(VathBase item)
        {
            var head = item;
            while (head.Father is not null)
            {
                head = head.Father;
            }
            var result = new List<VathBase>();
            var queue = new List<VathBase> {head!};
            while (queue.Count > 0)
            {
                var front = queue[0];
                result.Add(front);
                queue.RemoveAt(0);
                queue.AddRange(front.Contents);
            }
            return result;
        }


        /// <summary>
        /// 将Math对象转换为Xml字符串
        /// </summary>
        /// <param name="root">要转换的Math对象</param>
        public static string Serializer(IMath root)
        {
            // The tag is "m" plus the type name without its first letter; for example, Mrow gives
            // mrow. Deserializer maps back by upper-casing the first letter.
            var tag = "m" + root.GetType().Name[1..];
            var s = new StringBuilder();
            // xmlns is left out in any letter case; every other attribute is written with single
            // quotes.
            foreach (var att in root.GetMAttributes().Where(x => !x.Name.ToLower().Equals("xmlns")))
            {
                s.Append($" {att.Name}='{att.Value}' ");
            }

            // An Mrow with no contents becomes an empty element pair.
            if (root.Contents.Count == 0 && root is Mrow)
            {
                return $"<{tag}{s}></{tag}>";
            }

            // An Mo is written as its own text form; its contents are not visited.
            if (root is Mo)
            {
                return $"<{tag}{s}>{root}</{tag}>";
            }

            var sb = new StringBuilder();
            foreach (var content in root.Contents)
            {
                sb.Append(Serializer(content));
            }

            // A Matom gets its text form appended after any child elements.
            if (root is Matom)
            {
                sb.Append(root);
            }

            var result = $"<{tag}{s}>{sb}</{tag}>";
            // Only a math tag written without attributes matches, and it gets the XML declaration
            // and the MathML namespace.
            result = result.Replace("<math>", "<?xml version=\"1.0\" encoding=\"utf-8\"?><math xmlns=\"http://www.w3.org/1998/Math/MathML\">");
            if (!result.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>") && result.StartsWith("<math xmlns=\"http://www.w3.org/1998/Math/MathML\">"))
            {
                result = "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + result;
            }

            return result;
        }

        /// <summary>
        /// 将Xml字符串转换为Math对象
        /// </summary>
        /// <param name="xml">要转换的Xml字符串</param>
        public static MathBase Deserializer(string xml)
        {
            // Whitespace is preserved, so the text of leaf elements keeps its spaces.
            return Deserializer(XElement.Parse(xml, LoadOptions.PreserveWhitespace));
        }

        /// <summary>
        /// attributes holds the parent element's attributes; they are added to the built node after
        /// its own.
        /// </summary>
        public static MathBase Deserializer(XElement root, IList<XAttribute> attributes = null)
        {
            MathBase buildMathBase;
            // The local name with its first letter upper-cased (invariant culture) is looked up as
            // a type in the Document namespace; for example, mfrac looks for Mfrac.
            var tag = char.ToUpper(root.Name.LocalName[0], System.Globalization.CultureInfo.InvariantCulture) + root.Name.LocalName[1..];
            var type = Type.GetType("Sytazo.Windows.MathEditor.Document." + tag);
            // Tags with no matching type are built as Mrow.
            if (type == null)
            {
                type = typeof(Mrow);
            }

            var count = root.Elements().Count();

            switch (count)
            {
                case 0:
                    // A leaf element passes its text to a constructor that takes one argument.
                    buildMathBase = Activator.CreateInstance(type, root.Value) as MathBase;
                    break;
                case 1:
                    {
                        // The single child is built without this element's attributes.
                        var item = Deserializer(root.Elements().First());
                        // An Mrow that wraps one ICaretAnchor returns the child itself, so no
                        // extra row level is made. This also applies to unknown tags, since they
                        // become Mrow.
                        if (type == typeof(Mrow) && item is ICaretAnchor)
                        {
                            buildMathBase = item;
                        }
                        else
                        {
                            buildMathBase = Activator.CreateInstance(type, item) as MathBase;
                        }

                        break;
                    }
                case 2:
                    {
                        // With two or more children, every child also receives this element's
                        // attributes.
                        var list = root.Elements().Select(ele => Deserializer(ele, root.Attributes().ToList())).ToList();
                        // A constructor taking two nodes is tried first. Any exception, such as a
                        // missing constructor, falls back to a constructor that takes the whole
                        // list.
                        try
                        {
                            buildMathBase = Activator.CreateInstance(type, list[0], list[1]) as MathBase;
                        }
                        catch
                        {
                            buildMathBase = Activator.CreateInstance(type, list) as MathBase; // 多行排列脚本
                        }

                        break;
                    }
                case 3:
                    {
                        var list = root.Elements().Select(ele => Deserializer(ele, root.Attributes().ToList())).ToList();
                        try
                        {
                            // Same fallback as for two children, with a three-node constructor
                            // tried first.
                            buildMathBase = Activator.CreateInstance(type, list[0], list[1], list[2]) as MathBase;
                        }
                        catch
                        {
                            buildMathBase = Activator.CreateInstance(type, list) as MathBase; // 多行排列脚本
                        }

                        break;
                    }
                default:
                    {
                        var list = root.Elements().Select(ele => Deserializer(ele, root.Attributes().ToList())).ToList();
                        // Four or more children always go to the list constructor.
                        buildMathBase = Activator.CreateInstance(type, list) as MathBase;
                        break;
                    }
            }

            // Attribute names and values are lower-cased before being stored.
            if (root.HasAttributes || (attributes != null && attributes.Any()))
            {
                foreach (var attribute in root.Attributes())
                {
                    buildMathBase?.AddMAttribute(new Amstyle(attribute.Name.ToString().ToLower(), attribute.Value.ToLower()));
                }

                attributes?.ForEach(xAttribute =>
                {
                    buildMathBase?.AddMAttribute(new Amstyle(xAttribute.Name.ToString().ToLower(), xAttribute.Value.ToLower()));
                });
            }

            return buildMathBase;
        }

        /// <summary>
        /// 判断两个字符是否组成了utf-16字符
        /// </summary>
        /// <param name="hchar">前字符</param>
        /// <param name="lchar">后字符</param>
        public static bool IsUtf16(char hchar, char lchar)
        {
            // True only for a high surrogate (D800–DBFF) followed by a low surrogate (DC00–DFFF),
            // a pair that together encodes one code point above the Basic Multilingual Plane.
            if (hchar >= 0xD800 && hchar <= 0xDBFF && lchar >= 0xDC00 && lchar <= 0xDFFF)
            {
                return true;
            }
            return false;
        }
    }
}
