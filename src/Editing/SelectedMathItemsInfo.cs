/*
 * Holds one selection's two end positions together with the view items and document nodes found
 * between them. IsValidInfo accepts the info only when both positions are set and both lists are
 * non-null and non-empty.
 */
using System.Collections.Generic;
using Sytazo.Windows.MathEditor.Document;
using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Editing
{
    public class SelectedMathItemsInfo
    {
        private MathPosition _leftPosition;

        private MathPosition _rightPosition;

        private IList<VathBase> _selectedItems;

        private IList<IMath> _selectedTreeNodes;

        public MathPosition LeftPosition
        {
            get => _leftPosition;
            set => _leftPosition = value;
        }

        public MathPosition RightPosition
        {
            get => _rightPosition;
            set => _rightPosition = value;
        }

        public IList<VathBase> SelectedItems
        {
            get => _selectedItems;
            set => _selectedItems = value;
        }

        public IList<IMath> SelectedTreeNodes
        {
            get => _selectedTreeNodes;
            set => _selectedTreeNodes = value;
        }

        /// <summary>
        /// 检查Info信息的有效性
        /// </summary>
        public bool IsValidInfo
        {
            get
            {
                if (LeftPosition == null || RightPosition == null)
                {
                    return false;
                }

                // A null list gives a null comparison, which counts as not above zero, so it fails
                // the check just like an empty list.
                if (!(SelectedItems?.Count > 0))
                {
                    return false;
                }

                if (!(SelectedTreeNodes?.Count > 0))
                {
                    return false;
                }

                return true;
            }
        }
    }
}
