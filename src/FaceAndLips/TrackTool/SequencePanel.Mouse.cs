/*
 * Mouse handling for a stack of TrackPanel rows. A press picks an OperationType (corner transform,
 * item move, range select or panning), and each later move dispatches on it. The fields
 * mouseDownPos, mouseDownTrack, currentTrack, selectedItems and transformingKeyframes carry state
 * from the press to the moves. Panel-local X plus Position gives the sequence X that items use,
 * and subtracting Position converts back. Every editing path calls Changing before it alters
 * items, and the move and range-select paths end with OnSelectedRange, which pushes the selected
 * span to every panel.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FaceAndLips
{
    internal sealed partial class SequencePanel
    {
        public SequencePanel()
        {
            Panels = new List<TrackPanel>();
            selectedItems = new List<TrackItem>();
            // Items re-added on every range-select step so that a Shift or Control drag keeps the
            // earlier selection.
            selectedOldItems = new List<TrackItem>();
            copiedItems = new List<CopiedTrackItem>();
            // Each selected item mapped to its keyframe list as it was at the press. The transform
            // methods assign new lists rather than editing these, so each move is computed from
            // the originals using the total drag offset.
            transformingKeyframes = new Dictionary<TrackItem, List<Point>>();
            zoom = 1F;
            AutoScroll = true;

            renameComboBox = new ComboBox();
            renameComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            renameComboBox.LostFocus += renameComboBox_LostFocus;
            // Committing a choice runs the same handler as leaving the box, so both end the rename
            // the same way.
            renameComboBox.SelectionChangeCommitted += renameComboBox_LostFocus;

            keyframeContextMenu = new ContextMenuStrip();
            keyframeContextMenu.Items.Add("Delete corner", null, transformingItem_TransformDeleteCorner);
            keyframeContextMenu.Items.Add("Slice here", null, transformingItem_TransformSliceCorner);
        }

        /// <summary>
        /// 一番下にトラックを追加する
        /// </summary>
        public TrackPanel AddTrack()
        {
            TrackPanel panel = new TrackPanel();
            // Index equals the panel's slot in Panels; MoveSelectedItems looks up the target track
            // with Panels[Index + dtrack], which depends on this.
            panel.Index = Panels.Count;
            panel.Position = Position;
            panel.SequenceWidth = SequenceWidth;
            panel.MouseDown += trackp_MouseDown;
            panel.MouseMove += trackp_MouseMove;
            panel.MouseUp += trackp_MouseUp;
            panel.MouseDoubleClick += trackp_MouseDoubleClick;
            panel.MouseLeave += Panel_MouseLeave;
            panel.Paint += panel_Paint;
            panel.DragEnter += trackp_DragEnter;
            panel.DragOver += trackp_DragOver;
            panel.DragLeave += trackp_DragLeave;
            panel.DragDrop += panel_DragDrop;
            Panels.Add(panel);
            Controls.Add(panel);
            panel.BringToFront();
            return panel;
        }

        /// <summary>
        /// 選択中のキーフレームの範囲を通知する
        /// </summary>
        public void OnSelectedRange()
        {
            // Starts at the extremes so the first item sets both ends. Example: items at X 10
            // width 20 and X 50 width 5 give left 10, right 55, and a range with X 10, Width 45.
            int left = int.MaxValue, right = int.MinValue;
            foreach (TrackItem item in selectedItems)
            {
                left = Math.Min(left, item.Location.X);
                right = Math.Max(right, item.Location.X + item.Width);
            }
            // With nothing selected, left and right would stay at MaxValue and MinValue and right
            // - left would overflow, so an all-zero range is used instead.
            selectedRange = (selectedItems.Count > 0) ? new SelectRange(left, right - left, 0, 0) : new SelectRange();
            foreach (TrackPanel panel in Panels)
            {
                panel.SetSelectedRange(selectedRange);
            }
            OnChangeSelectedRange(selectedRange);
        }

        private void trackp_MouseDown(object sender, MouseEventArgs e)
        {
            TrackPanel panel = (TrackPanel)sender;
            // Converts the panel-local X to sequence X so that it can be compared with item
            // locations.
            Point p = new Point(e.X + Position, e.Y);
            EndRename();
            // Both start on the pressed track; later moves measure the track offset between them.
            mouseDownTrack = currentTrack = panel.Index;

            // コーナーをつかんだら変形、右ボタンならコーナーのメニュー
            foreach (TrackItem item in panel.Items)
            {
                // The first item whose corner is under the pointer wins; a negative result means
                // no corner was hit.
                int corner = item.CornerAt(p);
                if (corner < 0)
                {
                    continue;
                }
                transformingItem = item;
                transformingCorner = corner;
                if (e.Button == MouseButtons.Right)
                {
                    // transformingItem and transformingCorner are already set, so the menu's
                    // delete and slice handlers act on this corner.
                    keyframeContextMenu.Show(panel, e.Location);
                    return;
                }
                if (!item.Selected)
                {
                    MouseDownItem(item);
                }
                // The type follows the grabbed item's corner: with 4 keyframes, corner 0 is
                // LeftEnd, 3 is RightEnd, and 1 or 2 is Corner.
                transType = (corner == 0) ? TransformType.LeftEnd : (corner == item.Keyframes.Count - 1) ? TransformType.RightEnd : TransformType.Corner;
                transformingKeyframes.Clear();
                foreach (TrackItem selected in selectedItems)
                {
                    // Snapshots every selected item, not only the grabbed one, so all of them are
                    // transformed together.
                    transformingKeyframes[selected] = selected.Keyframes;
                }
                operationType = OperationType.Transforming;
                // Stored in panel-local coordinates, matching the e.X and e.Y deltas passed to
                // MoveCorner.
                mouseDownPos = e.Location;
                return;
            }

            if (e.Button == MouseButtons.Right)
            {
                StartPanelMove(e.Location);
            }
            else if (e.Button == MouseButtons.Left)
            {
                TrackItem item = panel.Contains(p);
                if (item != null)
                {
                    MouseDownItem(item);
                    // Stored in screen coordinates; the MouseDowned move case also converts to
                    // screen, so the X delta uses one frame for both.
                    mouseDownPos = panel.PointToScreen(e.Location);
                    operationType = OperationType.MouseDowned;
                    foreach (TrackItem selected in selectedItems)
                    {
                        selected.DisplayPosition = true;
                    }
                }
                else
                {
                    // With Shift or Control held, the existing selection is kept and the range
                    // adds to it.
                    if ((ModifierKeys & (Keys.Shift | Keys.Control)) == 0)
                    {
                        ClearSelect(true);
                    }
                    StartSelectRange(p);
                }
            }
        }

        private void trackp_MouseMove(object sender, MouseEventArgs e)
        {
            TrackPanel panel = (TrackPanel)sender;
            Point p = new Point(e.X + Position, e.Y);
            // Finds the row under the pointer from the Y offset relative to the sending panel.
            // Floor matters for negatives: on panel 2 with height 30, Y -5 gives -1, which is
            // track 1, whereas truncation would stay on 2. The result is clamped to the existing
            // tracks.
            currentTrack = Math.Max(0, Math.Min(Panels.Count - 1, panel.Index + (int)Math.Floor((double)e.Y / panel.Height)));

            switch (operationType)
            {
                case OperationType.None:
                    TrackItem over = panel.Contains(p);
                    if (over != null)
                    {
                        trackp_MouseOverItem(over);
                    }
                    else
                    {
                        ClearMouseOver();
                    }
                    foreach (TrackItem item in panel.Items)
                    {
                        // Records the hovered corner on every item of the panel, -1 where there is
                        // none, and Refresh repaints at once.
                        item.DisplayCornerIndex = item.CornerAt(p);
                    }
                    panel.Refresh();
                    break;
                case OperationType.MouseDowned:
                    // The X delta is measured from mouseDownPos and the track delta from
                    // mouseDownTrack; MoveSelectedItems advances both by what it applied, so each
                    // call moves only the increment.
                    MoveSelectedItems(panel.PointToScreen(e.Location).X - mouseDownPos.X, currentTrack - mouseDownTrack);
                    break;
                case OperationType.Transforming:
                    MoveCorner(e.X - mouseDownPos.X, e.Y - mouseDownPos.Y);
                    break;
                case OperationType.RangeSelecting:
                    SelectRangeItems(p);
                    break;
                case OperationType.PanelMoving:
                    // Scrolls opposite to the drag, then resets the anchor so the next event uses
                    // only the new increment. Position 100 dragged 10 px right scrolls to 90.
                    OnMoveScrollBar(Position - (e.X - mouseDownPos.X));
                    mouseDownPos = e.Location;
                    break;
            }
        }

        private void trackp_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            TrackPanel panel = (TrackPanel)sender;
            TrackItem item = panel.Contains(new Point(e.X + Position, e.Y));
            // Nothing to rename, or no names to offer.
            if (item == null || renameComboBox.Items.Count == 0)
            {
                return;
            }

            renameTrackItem = item;
            // Falls back to the first entry. If several entries share the item's name, the last
            // one stays selected.
            renameComboBox.SelectedIndex = 0;
            foreach (ComboBoxItem name in renameComboBox.Items)
            {
                if (name.ItemName == item.ItemName)
                {
                    renameComboBox.SelectedItem = name;
                }
            }
            // Item position converted back to panel coordinates, because the box becomes a child
            // of the panel.
            renameComboBox.Location = new Point(item.Location.X - Position, item.Location.Y);
            panel.Controls.Add(renameComboBox);
            renameComboBox.Visible = true;
            renameComboBox.Focus();
        }

        /// <summary>
        /// 選択中のキーフレームを dx ピクセル、dtrack トラック移動する
        /// </summary>
        private void MoveSelectedItems(int dx, int dtrack)
        {
            foreach (TrackItem item in selectedItems)
            {
                // Clamps dx so that no item goes left of 0. Items at X 30 and 12 with dx -20 move
                // by -12 only.
                dx = Math.Max(dx, -item.Location.X);
                if (item.Parent.Index + dtrack < 0 || item.Parent.Index + dtrack >= Panels.Count)
                {
                    // If any item would leave the track range, no item changes track, so the group
                    // keeps its relative rows.
                    dtrack = 0;
                }
            }
            // Neither Changing nor OnSelectedRange runs when nothing moves.
            if (dx == 0 && dtrack == 0)
            {
                return;
            }

            Changing();
            foreach (TrackItem item in selectedItems)
            {
                // Items sit at Y 0 within their panel.
                item.Location = new Point(item.Location.X + dx, 0);
                if (dtrack != 0)
                {
                    // Moves the item between the Items lists of the two panels so that each panel
                    // holds only its own items.
                    item.Parent.Items.Remove(item);
                    item.Parent = Panels[item.Parent.Index + dtrack];
                    item.Parent.Items.Add(item);
                }
            }
            // Advances by the applied amount, not the mouse amount. After a clamp from -20 to -12,
            // the mouse must come back past the point 12 px left of the press before items move
            // right again.
            mouseDownPos.X += dx;
            mouseDownTrack += dtrack;
            OnSelectedRange();
        }

        /// <summary>
        /// 範囲選択。押した位置から p までのトラックと範囲にかかるキーフレームを選択する。
        /// </summary>
        private void SelectRangeItems(Point p)
        {
            // The track span and X span are ordered so that dragging up or left works as well.
            int first = Math.Min(mouseDownTrack, currentTrack), last = Math.Max(mouseDownTrack, currentTrack);
            int left = Math.Min(mouseDownPos.X, p.X), right = Math.Max(mouseDownPos.X, p.X);

            // Rebuilds the selection on every move: items that leave the rectangle drop out, while
            // those in selectedOldItems stay.
            ClearSelect(false);
            foreach (TrackItem item in selectedOldItems)
            {
                AddSelectedItem(item);
            }
            foreach (TrackPanel panel in Panels)
            {
                bool inRange = first <= panel.Index && panel.Index <= last;
                // Panels outside the track span get empty points. Those inside get the rectangle
                // in panel coordinates.
                panel.SetRangeRectangle(inRange ? new Point(left - Position, 0) : Point.Empty, inRange ? new Point(right - Position, panel.Height) : Point.Empty);
                foreach (TrackItem item in panel.Items)
                {
                    // The overlap test is inclusive at both ends, so an item at X 40 with width 10
                    // is picked when left is 50. Selected items are skipped so they are not added
                    // twice.
                    if (inRange && !item.Selected && item.Location.X <= right && item.Location.X + item.Width >= left)
                    {
                        AddSelectedItem(item);
                    }
                }
            }
            OnSelectedRange();
        }

        /// <summary>
        /// 変形の始まりを一度だけ通知する
        /// </summary>
        private void Changing()
        {
            // OnChangeStart fires only while changed is false, so a whole drag reports a single
            // start.
            if (!changed)
            {
                OnChangeStart(true);
                changed = true;
            }
        }

        /// <summary>
        /// 選択中のキーフレームの、つかんだ番号のコーナーを移動する (前後のコーナーの間、重み 0～100)
        /// </summary>
        private void TransformCornerSelectedItems(int dx, int dy)
        {
            Changing();
            // Converts vertical pixels to weight, with upward drag raising it. With a height of
            // 20, dy -5 adds 25; the integer division truncates toward zero.
            int dweight = -dy * 100 / TrackPanel.TrackItemHeight;
            foreach (KeyValuePair<TrackItem, List<Point>> pair in transformingKeyframes)
            {
                // Copies the snapshot so it stays intact for the next move.
                List<Point> points = new List<Point>(pair.Value);
                // Applies only to an inner corner with the grabbed index. Ends, and items with too
                // few keyframes, are skipped.
                if (transformingCorner <= 0 || transformingCorner >= points.Count - 1)
                {
                    continue;
                }
                // X stays between the neighbouring corners, inclusive, so corners may meet but
                // never cross.
                int x = Math.Max(points[transformingCorner - 1].X, Math.Min(points[transformingCorner + 1].X, points[transformingCorner].X + dx));
                int weight = Math.Max(0, Math.Min(100, points[transformingCorner].Y + dweight));
                points[transformingCorner] = new Point(x, weight);
                pair.Key.Keyframes = points;
                pair.Key.Text = weight + "%";
            }
        }

        /// <summary>
        /// 選択中のキーフレームを右端を固定して左端で拡大縮小する
        /// </summary>
        private void TransformLeftEndSelectedItems(int dx)
        {
            Changing();
            foreach (KeyValuePair<TrackItem, List<Point>> pair in transformingKeyframes)
            {
                int left = pair.Value[0].X, right = pair.Value[pair.Value.Count - 1].X;
                // The new left end is clamped to 0 through right - 1, so at least 1 px of width
                // remains. With left 10, right 50 and dx -20, the new left is 0 and the scale is
                // 50 / 40 = 1.25.
                double scale = (double)(right - Math.Max(0, Math.Min(right - 1, left + dx))) / (right - left);
                // Each point keeps its distance to the right end, scaled: 30 becomes 50 - round(20
                // × 1.25) = 25, and 10 becomes 0.
                pair.Key.Keyframes = pair.Value.ConvertAll(p => new Point(right - (int)Math.Round((right - p.X) * scale), p.Y));
            }
        }

        /// <summary>
        /// 選択中のキーフレームを左端を固定して右端で拡大縮小する
        /// </summary>
        private void TransformRightEndSelectedItems(int dx)
        {
            Changing();
            foreach (KeyValuePair<TrackItem, List<Point>> pair in transformingKeyframes)
            {
                int left = pair.Value[0].X, right = pair.Value[pair.Value.Count - 1].X;
                // The right end stays at least left + 1 and has no upper bound. With left 10,
                // right 50 and dx 20, the scale is 60 / 40 = 1.5, and a point at 30 maps to 40.
                double scale = (double)(Math.Max(left + 1, right + dx) - left) / (right - left);
                pair.Key.Keyframes = pair.Value.ConvertAll(p => new Point(left + (int)Math.Round((p.X - left) * scale), p.Y));
            }
        }
    }
}
