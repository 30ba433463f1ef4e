/*
 * Base of every formula node. Each node holds a father link, an ordered child list and a
 * name-keyed table of MathML attributes, and turns itself into a render node through BuildVath.
 * Caret movement rests on GetCaretAnchors, which is empty here and overridden by container nodes;
 * vertical movement steps one place back or forward in that list. BuildVathCore is how containers
 * render a child, copying the child's attributes onto the new render node. Callers keep the father
 * link and the child list in step; the list does not do it itself.
 */
using System.Collections.Generic;
using System.Linq;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Document
{
    /// <summary>
    /// 基础类，任何 Math 繁衍类都应该继承自该类型。此类定义了一系列基础属性。
    /// </summary>
    public abstract class MathBase : IMath, ICustomOperationRule
    {
        /// <summary>
        /// MML标签属性容器
        /// </summary>
        protected Dictionary<string, IMathAttribute> MAttributeDictionary;

        /// <summary>
        /// 父类
        /// </summary> 
        private IMath _father;

        /// <summary>
        /// 内容
        /// </summary>
        private readonly List<IMath> _contents; 

        public abstract VathBase BuildVath();

        /// <summary>
        /// 父类
        /// </summary>
        public IMath Father { get => _father; set => _father = value; }

        /// <summary>
        /// 内容
        /// </summary>
        public List<IMath> Contents => _contents;

        public List<IMathAttribute> GetMAttributes()
        {
            return this.MAttributeDictionary.Select(s => s.Value).ToList();
        }

        public void AddMAttribute(IMathAttribute mathAttribute)
        {
            // Indexer assignment replaces any attribute with the same name, so a node holds at
            // most one attribute per name.
            this.MAttributeDictionary[mathAttribute.Name] = mathAttribute;
        }

        public void RemoveMAttribute(IMathAttribute mathAttribute)
        {
            // Only the name is compared, so this drops whatever value is stored under that name.
            if (this.MAttributeDictionary.ContainsKey(mathAttribute.Name))
            {
                this.MAttributeDictionary.Remove(mathAttribute.Name);
            }
        }

        public bool ContainMAttribute(string name, string value = null)
        {
            if (this.MAttributeDictionary.ContainsKey(name))
            {
                // A null value means any stored value matches. Otherwise the strings must be
                // equal: for example, "bold" stored and "normal" asked falls through to false.
                if (value == null)
                    return true;
                else if (this.MAttributeDictionary[name].Value == value) 
                    return true;
            }

            return false;
        }

        public virtual List<IMath> GetCaretAnchors()
        {
            return new List<IMath>();
        }

        [System.Obsolete("use Contents.Add(math);math.Father = this; instead")]
        public void Add(MathBase math)
        {
            this.Contents.Add(math);
                       
            math.Father = this;
        } 

        protected MathBase()
        {
            this.MAttributeDictionary = new Dictionary<string, IMathAttribute>();
            this._contents = new List<IMath>();
        }

        public virtual bool IsEnterEnable => true;

        public IMath GetCaretAnchorForVerticalMovement(VerticalDirection verticalDirection,
            IMath currentCaretAnchor)
        {
            List<IMath> list = this.GetCaretAnchors();
            // Movement needs at least two anchors, and the current one must be among them; in
            // every other case null is returned.
            if (!list.Any() || list.Count == 1 || !list.Contains(currentCaretAnchor))
                return null;

            int index = list.IndexOf(currentCaretAnchor);
            switch (verticalDirection)
            {
                case VerticalDirection.Up:
                    return this.GetCaretAnchorByDirectionUp(index);
                case VerticalDirection.Down:
                    return this.GetCaretAnchorByDirectionDown(index);
                default:
                    return null;
            }
        }

        public virtual List<IMath> GetCaretAnchorsForHorizontalMovement()
        {
            return this.GetCaretAnchors();
        }

        protected virtual IMath GetCaretAnchorByDirectionDown(int currentCaretAnchorIndex)
        {
            List<IMath> list = this.GetCaretAnchors();
            // At the last anchor there is no next one. With three anchors, index 2 gives null,
            // while index 0 gives list[1].
            if (currentCaretAnchorIndex == list.Count - 1)
                return null;
            return list[currentCaretAnchorIndex + 1];
        }

        protected virtual IMath GetCaretAnchorByDirectionUp(int currentCaretAnchorIndex)
        {
            List<IMath> list = this.GetCaretAnchors();
            if (currentCaretAnchorIndex == 0) 
                return null; 
            return list[currentCaretAnchorIndex - 1];
        }


        protected static VathBase BuildVathCore(IMath math)
        { 
            VathBase vath = math.BuildVath();
            vath.MAttributes = math.GetMAttributes();
            return vath;
        }

        public bool Contains(IMath math)
        {
            // Checks the direct children, then recurses on the given node's father, so this
            // answers whether math lies anywhere below this node. The recursion ends at a null
            // father.
            return math != null && (this.Contents.Contains(math) || this.Contains(math.Father));
        }
    }
}
