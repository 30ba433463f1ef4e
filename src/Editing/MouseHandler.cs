/*
 * Turns mouse input on a MathArea into caret placement and selection. A left press hit-tests the
 * view, sets the caret and captures the mouse. Moving with the button held selects the items
 * between the press point and the pointer, a double click selects around the caret, and release
 * frees the capture. _selectionEnabled links press, move and release, and the whole area shows an
 * I-beam cursor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using Sytazo.Windows.MathEditor.Render;

namespace Sytazo.Windows.MathEditor.Editing
{
    public class MouseHandler
    {
        /// <summary>
        /// True only between a single-click press and its release; a double click's second press
        /// sets it to false.
        /// </summary>
        private bool _selectionEnabled;
        /// <summary>
        /// Press point in mathArea coordinates, the fixed end of every drag selection.
        /// </summary>
        private Point _startPoint;
        private readonly MathArea mathArea;

        public MouseHandler(MathArea mathArea)
        {
            if (mathArea == null)
                throw new ArgumentNullException();

            this.mathArea = mathArea;
            this.mathArea.QueryCursor += MathArea_QueryCursor;
            this.mathArea.MouseLeftButtonDown += this.MathArea_MouseLeftButtonDown;
            this.mathArea.MouseMove += this.MathArea_MouseMove;
            this.mathArea.MouseLeftButtonUp += this.MathArea_MouseLeftButtonUp;
            this.mathArea.MouseDoubleClick += this.MathArea_MouseDoubleClick;
        }

        private void MathArea_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.Handled)
            {
                return;
            }
            e.Handled = true;

            Point point = e.GetPosition(this.mathArea);
            VathBase hitVath = this.mathArea.MathView.GetMathBaseAt(point);
            // Cell and table-row hits are mapped to elements a caret can be placed around.
            hitVath = ValidHitVath(hitVath);

            // A hit with no father, or no hit at all, places no caret and starts no drag, though
            // the event is already marked handled.
            if (hitVath?.Father == null)
            {
                return;
            }

            double left = hitVath.Location.X;
            double right = hitVath.Location.X + hitVath.Width;
            // The caret goes before the hit item when the point is left of its horizontal
            // midpoint. Example: an item spanning x 10 to 30 clicked at x 15 has midpoint 20,
            // which is greater than 15, so onLeft is true.
            bool onLeft = (left + right) / 2 > point.X;
            // For these hit types, the caret goes to the start (index -1) of the hit element's own
            // row.
            if (hitVath is Vrow || hitVath is Vtext || hitVath is Vn || hitVath is Vi)
            {
                // 空公式框默认处理
                this.mathArea.Caret.Position.CurrentIndex = -1;
                this.mathArea.Caret.Position.CurrentMathRow = hitVath.GetMathBase(this.mathArea);
            }
            else
            {
                VathBase row = hitVath.Father;
                // A Vo hit whose father is neither a Vrow nor a Vath is replaced by that father,
                // so the caret is placed around the father inside its own parent.
                if (hitVath is Vo && !(row is Vrow) && !(row is Vath))
                {
                    hitVath = row;
                    row = hitVath.Father;
                }

                // 默认将index设置到当前math之前
                this.mathArea.Caret.Position.CurrentIndex = row.Contents.IndexOf(hitVath) - (onLeft ? 1 : 0);
                this.mathArea.Caret.Position.CurrentMathRow = row.GetMathBase(this.mathArea);
            }
            this.mathArea.Caret.FixPosition();
            this.mathArea.Caret.Show();

            // 选择操作状态初始化
            // The second press of a double click starts no drag, so the double click's selection stands.
            this._selectionEnabled = e.ClickCount == 1;
            this._startPoint = point;
            // Capture keeps MouseMove and MouseLeftButtonUp coming to the area when the pointer
            // leaves it, so the drag and the release are still seen.
            this.mathArea.CaptureMouse();
        }

        /// <summary>
        /// A Vtd maps to its first child, which is null for an empty cell and ends the press early.
        /// A Vtr maps to its father, and any other hit passes through unchanged.
        /// </summary>
        private static VathBase ValidHitVath(VathBase hitVath)
        {
            if (hitVath is Vtd)
            {
                return hitVath.Contents.FirstOrDefault();
            }

            if (hitVath is Vtr)
            {
                return hitVath.Father;
            }
            return hitVath;
        }


        private static void MathArea_QueryCursor(object sender, QueryCursorEventArgs e)
        {
            if (e.Handled)
            {
                return;
            }
            e.Handled = true;
            e.Cursor = Cursors.IBeam;
        }

        private void MathArea_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Handled)
            {
                return;
            }
            e.Handled = true;

            if (this._selectionEnabled)
            {
                Point point = e.GetPosition(this.mathArea);
                // Each move recomputes the selection from the fixed press point to the current
                // pointer position.
                if (this.mathArea.SelectionBox.TryGetSelectedMathItems(this._startPoint, point, out IList<VathBase> mathItems))
                {
                    this.mathArea.SelectionBox.SelectMathItems(mathItems);
                }
                else
                {
                    // Nothing between the press and here: the selection ends, and the caret shows at the press.
                    this.mathArea.Caret.Show();
                }
            }
        }

        private void MathArea_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Selects around the caret position that the press handler has just set.
            if (this.mathArea.SelectionBox.TryGetSelectedMathItems(this.mathArea.Caret.Position, out IList<VathBase> mathItems))
            {
                if (mathItems.Count > 0)
                {
                    // The flag is raised only for a non-empty result and is lowered about 100 ms
                    // later on a thread-pool thread.
                    this.mathArea.SelectionBox.IsDoubleClickSelection = true;
                }
                this.mathArea.SelectionBox.SelectMathItems(mathItems);

                Task.Run(async () =>
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(100)).ConfigureAwait(false);
                    this.mathArea.SelectionBox.IsDoubleClickSelection = false;
                });
            }
            else
            {
                this.mathArea.SelectionBox.UnselectMathItems();
            }
        }

        private void MathArea_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // 选择操作状态结束
            this.mathArea.ReleaseMouseCapture();
            // Capture release and the drag reset run before the Handled check, so the drag ends
            // even when another handler has already handled the event.
            this._selectionEnabled = false;

            if (e.Handled)
            {
                return;
            }
            e.Handled = true;
        }
    }
}
