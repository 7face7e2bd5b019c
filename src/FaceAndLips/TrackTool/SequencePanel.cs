/*
 * Hosts a stack of TrackPanel rows and coordinates keyframe editing across them. It keeps one
 * selection list spanning every track, a list of copied items for copy, cut and paste, and the
 * current operation state that mouse-up reads to finish a transform, move, range selection or
 * panel move. Scroll position, sequence width, timeline interval and weight-line settings are
 * pushed down to each track when set. Changing Zoom rescales every item before the new rate is
 * stored. Selection changes are reported through OnSelectedRange, edits are bracketed by
 * ChangeStart and ChangeEnd, and drag-and-drop events on tracks are passed on to subscribers
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace FaceAndLips
{
    /// <summary>
    /// シーケンスパネルクラス
    /// </summary>
    internal sealed partial class SequencePanel : Panel
    {
        /// <summary>
        /// ポイントをこのピクセル分、選択しやすくする
        /// </summary>
        public static int PickRange = 2;

        /// <summary>
        /// トラックパネルのリスト
        /// </summary>
        public List<TrackPanel> Panels;

        /// <summary>
        /// Backing field for Position; the setter also copies the value to every track.
        /// </summary>
        private int position;
        /// <summary>
        /// Backing field for SequenceWidth; the setter also copies the value to every track.
        /// </summary>
        private int sequenceWidth;
        /// <summary>
        /// When true, OnPaint skips base painting for this panel.
        /// </summary>
        public bool DoNotPaint { get; set; }

        /// <summary>
        /// Selection spanning all tracks, in the order items were added; the last entry is the
        /// anchor that MouseDownItem uses for Shift range selection.
        /// </summary>
        public List<TrackItem> selectedItems;
        /// <summary>
        /// Snapshot of selectedItems taken by StartSelectRange and emptied by EndSelectRange.
        /// </summary>
        public List<TrackItem> selectedOldItems;
        /// <summary>
        /// Filled by CopySelectedItems, with each position made relative to the position passed in;
        /// emptied by ClearAll.
        /// </summary>
        public List<CopiedTrackItem> copiedItems;

        //
        // 選択操作用プロパティ
        //
        protected OperationType operationType;
        /// <summary>
        /// Chooses which edge or corner MoveCorner reshapes; EndTransforming resets it to None.
        /// </summary>
        protected TransformType transType;

        // 変形中キーフレーム
        public TrackItem transformingItem;

        // 変形中のコーナー
        protected int transformingCorner;

        // 変形中キーフレームのコーナー
        protected Dictionary<TrackItem, List<Point>> transformingKeyframes;

        // マウスが押された時のポインタの位置。
        public Point mouseDownPos;

        /// <summary>
        /// キーフレームがドラッグされた時にマウスが押されていたトラック
        /// </summary>
        public int mouseDownTrack;

        /// <summary>
        /// 現在マウスカーソルがあるトラック
        /// </summary>
        public int currentTrack;

        /// <summary>
        /// マウスカーソルが画面外へ行った時に画面を移動するためのカウンタとして使用する
        /// </summary>
        public int moveScrollX;

        /// <summary>
        /// ポイントの追加対象になっているキーフレーム上の座標
        /// </summary>
        public Point addPointLocation;

        /// <summary>
        /// 先頭位置の変更チェック用
        /// </summary>
        public Point oldposition;

        /// <summary>
        /// 適用対象が変更されたらtrueがセットされる。falseはキーフレームの変形は無い。
        /// </summary>
        private bool changed;

        /// <summary>
        /// 範囲選択を示す矩形
        /// </summary>
        private SelectRange selectedRange;

        /// <summary>
        /// 変更によって再描画が必要な範囲を示す矩形
        /// </summary>
        private Rectangle updateRange;

        /// <summary>
        /// Backing field for Zoom. The Zoom setter still reads it as the old rate while rescaling,
        /// so writing this field directly changes the rate without rescaling any item.
        /// </summary>
        public float zoom;

        /// <summary>
        /// Shown while a keyframe is being renamed; the LostFocus handler commits its choice and
        /// EndRename hides it and detaches it from its parent.
        /// </summary>
        public ComboBox renameComboBox;
        /// <summary>
        /// Non-null only while a rename is in progress; EndRename and the LostFocus handler both
        /// use it as their guard.
        /// </summary>
        public TrackItem renameTrackItem;

        #region イベント宣言

        /// <summary>
        /// 選択範囲が変更された時に呼び出される
        /// </summary>
        public event SelectRangeEventHandler SelectedRange;

        /// <summary>
        /// キーフレームの変形が始まるときに呼び出される
        /// </summary>
        public event BoolEventHandler ChangeStart;

        /// <summary>
        /// キーフレームの変形が終わると呼び出される
        /// </summary>
        public event BoolEventHandler ChangeEnd;

        /// <summary>
        /// キーフレームの名前を変える動作が発生した
        /// </summary>
        public event TrackItemEventHandler Rename;

        #region D&D用

        /// <summary>
        /// トラックにドラッグ中の項目が入った
        /// </summary>
        public event DragEventHandler TrackDragEnter;

        /// <summary>
        /// トラックにドラッグ中の項目がある
        /// </summary>
        public event DragEventHandler TrackDragOver;

        /// <summary>
        /// トラックにドラッグ中の項目が抜けた
        /// </summary>
        public event EventHandler TrackDragLeave;

        /// <summary>
        /// トラックにドラッグしていた項目をドロップした
        /// </summary>
        public event DragEventHandler TrackDragDrop;

        #endregion

        /// <summary>
        /// パネルの移動が発生した
        /// </summary>
        public event IntEventHandler MoveScrollBar;

        #endregion

        /// <summary>
        /// 格納されている全トラックからキーフレームを消去する
        /// </summary>
        public void ClearAll()
        {
            // Empties every track, then clears the selection with notification, then also discards
            // the copy buffer.
            foreach (TrackPanel panel in Panels)
            {
                panel.Items.Clear();
            }
            ClearSelect(true);
            copiedItems.Clear();
        }

        #region 各種マウスイベント

        /// <summary>
        /// Applies click selection rules. A plain click on an unselected item replaces the
        /// selection. Shift extends from the last selected item within the same track. Control
        /// toggles the clicked item. Example: a track holds A B C D, B was selected last, and the
        /// user Shift-clicks D. The scan reaches B first, adds C, and stops at D; D is then added
        /// below because it is not yet selected.
        /// </summary>
        protected void MouseDownItem(TrackItem item)
        {
            // Cleared without notifying, because a single notification is raised at the end of the
            // method.
            if (!selectedItems.Contains(item) && (ModifierKeys & Keys.Shift) == 0 && (ModifierKeys & Keys.Control) == 0)
            {
                ClearSelect(false);
            }

            // The range only applies when the anchor item lies in the same track as the clicked
            // item.
            if ((ModifierKeys & Keys.Shift) != 0 && selectedItems.Count > 0 && selectedItems[selectedItems.Count - 1].Parent == item.Parent)
            {
                TrackPanel panel = item.Parent;
                TrackItem last = selectedItems[selectedItems.Count - 1];
                // Stops at whichever endpoint comes first in the track's list, so the range works
                // in either direction.
                for (int i = 0; i < panel.Items.Count; i++)
                {
                    if (panel.Items[i] == last || panel.Items[i] == item)
                    {
                        // Adds only the items strictly between the two endpoints; the endpoints
                        // themselves are handled below.
                        for (int j = i + 1; j < panel.Items.Count && panel.Items[j] != last && panel.Items[j] != item; j++)
                        {
                            AddSelectedItem(panel.Items[j]);
                        }
                        break;
                    }
                }
            }

            if ((ModifierKeys & Keys.Control) != 0)
            {
                if (selectedItems.Contains(item))
                {
                    RemoveSelectedItem(item);
                }
                else
                {
                    AddSelectedItem(item);
                }
            }
            else
            {
                // Clicking an item that is already selected keeps the whole selection intact.
                if (!selectedItems.Contains(item))
                {
                    AddSelectedItem(item);
                }
            }

            OnSelectedRange();

            // Control.MousePosition is in screen coordinates, so later drag offsets must be
            // compared against screen positions too.
            mouseDownPos = MousePosition;
        }

        /// <summary>
        /// 選択アイテムリストに追加
        /// </summary>
        /// <param name="item"></param>
        public void AddSelectedItem(TrackItem item)
        {
            // A null item is ignored. There is no duplicate check, so adding an item twice lists
            // it twice.
            if (item != null)
            {
                selectedItems.Add(item);
                item.Selected = true;
            }
        }

        /// <summary>
        /// 選択アイテムリストから除外
        /// </summary>
        /// <param name="item"></param>
        protected void RemoveSelectedItem(TrackItem item)
        {
            // Clears the Selected flag even if the item was not in the list.
            selectedItems.Remove(item);
            item.Selected = false;
        }

        #endregion

        #region 各種マウス操作メソッド

        /// <summary>
        /// 名前を変更するコンボボックスを隠す
        /// </summary>
        private void EndRename()
        {
            // Does nothing unless a rename is active. Otherwise it hides and detaches the combo
            // box, ends the rename state and then reports the selection.
            if (renameTrackItem != null)
            {
                renameComboBox.Visible = false;
                renameComboBox.Parent.Controls.Remove(renameComboBox);
                renameTrackItem = null;
                OnSelectedRange();
            }
        }

        /// <summary>
        /// Clears hover on every track first, so only one item shows as hovered at a time.
        /// </summary>
        private void trackp_MouseOverItem(TrackItem item)
        {
            ClearMouseOver();
            item.MouseOver = true;
        }

        private void trackp_MouseUp(object sender, MouseEventArgs e)
        {
            // The right button only finishes a panel move and leaves any other operation running.
            if (e.Button == MouseButtons.Right)
            {
                switch (operationType)
                {
                    case OperationType.PanelMoving:
                        EndPanelMove();
                        operationType = OperationType.None;
                        break;
                    case OperationType.AddPoint:
                        break;
                }
            }
            else
            {
                switch (operationType)
                {
                    case OperationType.Transforming:
                        EndTransforming();
                        break;
                    case OperationType.MouseDowned:
                        EndMoving();
                        break;
                    case OperationType.RangeSelecting:
                        EndSelectRange();
                        break;
                    case OperationType.PanelMoving:
                        EndPanelMove();
                        break;
                    case OperationType.AddPoint:
                        // Returns before the reset and sort below, so AddPoint mode survives a
                        // left-button release.
                        return;
                }
                operationType = OperationType.None;
                // Items may have moved during the drag. Re-sorting restores list order for
                // index-based code such as Shift range selection and TrackPanel.Contains.
                foreach (TrackPanel panel in Panels)
                {
                    panel.Sort();
                }
            }
        }

        /// <summary>
        /// Only acts while operationType is still Transforming, so it must run before the caller
        /// resets operationType to None, as trackp_MouseUp does.
        /// </summary>
        protected void EndTransforming()
        {
            if (operationType == OperationType.Transforming)
            {
                transType = TransformType.None;
                transformingItem = null;
                Cursor = Cursors.Arrow;
                moveScrollX = 0;
                foreach (TrackItem item in selectedItems)
                {
                    // Clears the Text of each selected item at the end of a transform.
                    item.Text = null;
                }
                if (transformingKeyframes != null)
                {
                    transformingKeyframes.Clear();
                }
                // OnChangeEnd also resets changed to false.
                OnChangeEnd(changed);
            }
        }

        /// <summary>
        /// Unlike EndTransforming, this has no operationType guard; it hides the position display
        /// on each selected item and reports whether anything changed.
        /// </summary>
        protected void EndMoving()
        {
            moveScrollX = 0;
            foreach (TrackItem item in selectedItems)
            {
                item.DisplayPosition = false;
            }
            OnChangeEnd(changed);
        }

        /// <summary>
        /// Switches to range selection and records the starting point, copying the current
        /// selection into selectedOldItems.
        /// </summary>
        protected void StartSelectRange(Point mousepos)
        {
            operationType = OperationType.RangeSelecting;

            // 選択していたアイテムを保存しておく
            selectedOldItems = new List<TrackItem>(selectedItems.Count);
            foreach (TrackItem item in selectedItems)
            {
                selectedOldItems.Add(item);
            }
            mouseDownPos = mousepos;
        }

        /// <summary>
        /// Relies on StartSelectRange having created selectedOldItems; it then collapses each
        /// track's range rectangle to the empty (0,0)-(0,0) rectangle.
        /// </summary>
        protected void EndSelectRange()
        {
            selectedOldItems.Clear();

            for (int i = 0; i < Panels.Count; i++)
            {
                Panels[i].SetRangeRectangle(new Point(0, 0), new Point(0, 0));
            }
        }

        protected void StartPanelMove(Point mousepos)
        {
            operationType = OperationType.PanelMoving;
            // The vertical-resize cursor marks a panel move; EndPanelMove restores the arrow, and
            // the caller resets operationType.
            Cursor = Cursors.SizeNS;
            mouseDownPos = mousepos;
        }

        protected void EndPanelMove()
        {
            Cursor = Cursors.Arrow;
        }

        public void ClearMouseOver()
        {
            foreach (TrackPanel panel in Panels)
            {
                panel.ClearMouseOver();
            }
        }

        #endregion

        // --------------- ここから下は各イベント発火側 ---------------

        #region イベント発火

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Cursor = Cursors.Arrow;
            // Takes keyboard focus whenever the pointer enters the panel.
            Focus();
        }

        /// <summary>
        /// 選択範囲変更通知
        /// </summary>
        /// <param name="range"></param>
        protected void OnChangeSelectedRange(SelectRange range)
        {
            if (SelectedRange != null)
            {
                SelectedRange(range);
            }
        }

        public void OnChangeStart(bool flag)
        {
            if (ChangeStart != null)
            {
                ChangeStart(flag);
            }
        }

        /// <summary>
        /// Resets changed after notifying, so the next edit starts from false.
        /// </summary>
        public void OnChangeEnd(bool flag)
        {
            if (ChangeEnd != null)
            {
                ChangeEnd(flag);
            }
            changed = false;
        }

        protected void OnMoveScrollBar(int value)
        {
            if (MoveScrollBar != null)
            {
                MoveScrollBar(value);
            }
        }

        #endregion

        /// <summary>
        /// 新しいキーフレームを追加する
        /// </summary>
        /// <param name="text">キーフレームの名前。カメラ・ライトの場合は無関係</param>
        /// <param name="engname">キーフレームの英語名。カメラ・ライトの場合はキーフレームタイプ</param>
        /// <param name="x">キーフレームの左辺位置</param>
        /// <param name="width">キーフレームの幅</param>
        /// <param name="start_corner">キーフレームの最初のコーナー位置。左辺位置からの距離で指定。</param>
        /// <param name="end_corner">キーフレームの最後のコーナー位置。左辺位置からの距離で指定。</param>
        /// <param name="height">キーフレームの高さ</param>
        /// <param name="trackIndex">キーフレームを追加するトラックのインデックス番号</param>
        public void AddNewTrackItem(string text, string engname, int x, int width, int start_corner, int end_corner, int height, int trackIndex)
        {
            // ズームレートを考慮した位置を計算
            x = (int)Math.Round(x * Zoom, MidpointRounding.ToEven);
            // Banker's rounding: at Zoom 1.5, width 5 gives 7.5 and rounds to 8, while width 3
            // gives 4.5 and rounds to 4. The same rule applies to x and to both corners.
            width = (int)Math.Round(width * Zoom, MidpointRounding.ToEven);
            start_corner = (int)Math.Round(start_corner * Zoom, MidpointRounding.ToEven);
            end_corner = (int)Math.Round(end_corner * Zoom, MidpointRounding.ToEven);

            // トラックにキーフレームを追加する
            TrackItem item = Panels[trackIndex].AddNewTrackItem(text,engname, x, width, height, start_corner, end_corner);
            // The new item becomes the only selection. The clear is silent so that one
            // notification follows at the next call.
            ClearSelect(false);
            AddSelectedItem(item);

            OnSelectedRange();

            // Only the track that received the item is repainted.
            Panels[trackIndex].Refresh();
        }

        /// <summary>
        /// 選択アイテムを内部クリップボードにコピー
        /// </summary>
        public void CopySelectedItems(int position)
        {
            // With nothing selected, the earlier copy buffer is kept unchanged.
            if (selectedItems.Count > 0)
            {
                copiedItems.Clear();
                CopiedTrackItem temp;
                foreach (TrackItem item in selectedItems)
                {
                    temp = new CopiedTrackItem(item, Zoom);
                    copiedItems.Add(temp);
                    // Stores the position relative to the given position, divided by Zoom.
                    // Example: at Zoom 2 with position 300, the value 150 is subtracted from each
                    // copied Position.
                    temp.Position -= (int)Math.Round((position / Zoom), MidpointRounding.ToEven);
                }
                Refresh();
            }
        }

        /// <summary>
        /// 選択アイテムを切り取り
        /// </summary>
        public void CutSelectedItems(int position)
        {
            // Drops the transform reference when the item under transform is about to be removed.
            if (selectedItems.Contains(transformingItem))
            {
                transformingItem = null;
            }

            if (selectedItems.Count > 0)
            {
                // Copies first, because DeleteSelectedItem empties selectedItems.
                CopySelectedItems(position);
                DeleteSelectedItem();
                Refresh();
            }
        }

        /// <summary>
        /// クリップボードからアイテムリストを貼付け
        /// </summary>
        /// <param name="itemlist"></param>
        public void PasteItems(List<CopiedTrackItem> itemlist)
        {
            // The prior selection is cleared silently, and pasted items are not added to the
            // selection here.
            ClearSelect(false);

            TrackItem item;
            foreach (CopiedTrackItem copied in itemlist)
            {
                // トラック自体がなくなってる場合はコピーしない
                if (copied.ParentTrackIndex < Panels.Count)
                {
                    // Copies whose track index is at or beyond Panels.Count are skipped.
                    item = Panels[copied.ParentTrackIndex].AddNewTrackItem(copied);
                    // X comes from the copied Position. Y places the item's bottom edge on the
                    // track baseline, at TrackItemPositionY plus TrackItemHeight minus the item's
                    // height.
                    item.Location = new Point(copied.Position,
                        Panels[copied.ParentTrackIndex].TrackItemPositionY +
                        TrackPanel.TrackItemHeight - item.Height);
                    // Converts the item from rate 1.0 to the current zoom.
                    item.ChangeZoomRate(1.0F, Zoom);
                }
            }
            // The CopiedTrackItem overload of AddNewTrackItem does not sort, so every track is
            // sorted here.
            foreach (TrackPanel panel in Panels)
            {
                panel.Sort();
            }
            this.Refresh();
        }

        /// <summary>
        /// すべてのアイテムを選択状態にする
        /// </summary>
        public void SelectAllItems()
        {
            // Selects every item on every track and repaints, but raises no selection
            // notification.
            ClearSelect(false);

            foreach (TrackPanel panel in Panels)
            {
                foreach (TrackItem item in panel.Items)
                {
                    AddSelectedItem(item);
                }
            }

            Refresh();
        }

        /// <summary>
        /// 選択中のアイテムを削除する
        /// </summary>
        public void DeleteSelectedItem()
        {
            // panel_Paint draws transformingItem, so the reference is dropped before that item is
            // removed.
            if (selectedItems.Contains(transformingItem))
            {
                transformingItem = null;
            }

            if (selectedItems.Count > 0)
            {
                foreach (TrackPanel panel in Panels)
                {
                    // Both loops run backwards, so RemoveAt never shifts an index that is still to
                    // be visited. Each matching item is removed from its track and from the
                    // selection, and then the inner loop stops. Selected items not found on any
                    // track stay in selectedItems.
                    for (int i = panel.Items.Count - 1; i >= 0; i--)
                    {
                        for (int j = selectedItems.Count - 1; j >= 0; j--)
                        {
                            if (panel.Items[i] == selectedItems[j])
                            {
                                panel.Items.RemoveAt(i);
                                selectedItems.RemoveAt(j);
                                break;
                            }
                        }
                    }
                }
                OnSelectedRange();
            }
        }

        /// <summary>
        /// 全てのアイテムを削除する
        /// </summary>
        public void DeleteAllItems()
        {
            // Unlike ClearAll, this keeps the copy buffer and always raises a selection
            // notification.
            foreach (TrackPanel panel in Panels)
            {
                panel.Items.Clear();
            }

            transformingItem = null;
            selectedItems.Clear();

            OnSelectedRange();
        }

        /// <summary>
        /// 選択フラグをクリアして選択中のアイテムリストもクリアしておく
        /// </summary>
        public void ClearSelect(bool inform)
        {
            // 使用しているトラックアイテムは選択から外しておく
            if (selectedItems.Contains(transformingItem))
            {
                // The transform reference is dropped when its item leaves the selection.
                transformingItem = null;
            }

            foreach (TrackPanel panel in Panels)
            {
                // Each track clears its flags and repaints itself.
                panel.ClearSelect();
            }
            selectedItems.Clear();
            // Passing false lets a caller rebuild the selection and then notify only once.
            if (inform)
            {
                OnSelectedRange();
            }
        }

        private void trackp_DragDrop(object sender, DragEventArgs e)
        {
        }

        /// <summary>
        /// Reshapes the selected items according to transType and reports the new range; any other
        /// transType value does nothing.
        /// </summary>
        private void MoveCorner(int dx, int dy)
        {
            switch (transType)
            {
                case TransformType.Corner:
                    TransformCornerSelectedItems(dx, dy);
                    OnSelectedRange();
                    break;
                case TransformType.LeftEnd:
                    TransformLeftEndSelectedItems(dx);
                    OnSelectedRange();
                    break;
                case TransformType.RightEnd:
                    TransformRightEndSelectedItems(dx);
                    OnSelectedRange();
                    break;
            }

        }
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!DoNotPaint)
            {
                base.OnPaint(e);
            }
        }

        /// <summary>
        /// Write-only; the value lives only in the tracks.
        /// </summary>
        public float TimeLineInterval
        {
            set
            {
                foreach (TrackPanel item in Panels)
                {
                    item.TimeLineInterval = value;
                }
            }
        }

        public WeightLineType WeightLine
        {
            set
            {
                foreach (TrackPanel item in Panels)
                {
                    item.WeightLine = value;
                }
            }
        }

        /// <summary>
        /// The setter updates the tracks but does not repaint them.
        /// </summary>
        public int Position
        {
            get { return position; }
            set
            {
                position = value;
                foreach (TrackPanel item in Panels)
                {
                    item.Position = value;
                }
            }
        }

        public int SequenceWidth
        {
            get { return sequenceWidth; }
            set
            {
                sequenceWidth = value;
                foreach (TrackPanel item in Panels)
                {
                    item.SequenceWidth = value;
                }
            }
        }

        /// <summary>
        /// Order matters. Items are rescaled from the old rate (the getter still returns zoom) to
        /// the new one, Position is scaled by new/old, and only then is zoom stored. Example:
        /// Position 200 with zoom going from 1 to 2 gives 400; the cast truncates any fraction.
        /// </summary>
        public float Zoom
        {
            get { return zoom; }
            set
            {
                foreach (TrackPanel panel in Panels)
                {
                    foreach (TrackItem item in panel.Items)
                    {
                        item.ChangeZoomRate(Zoom, value);
                    }
                }
                Position = (int)(Position * value / zoom);
                zoom = value;
                OnSelectedRange();
                Refresh();
            }
        }

        private ContextMenuStrip keyframeContextMenu;

        /// <summary>
        /// Commits the combo box's selected entry as the item's name, raises Rename, blanks the
        /// item's Text, and then ends the rename.
        /// </summary>
        private void renameComboBox_LostFocus(object o, EventArgs args)
        {
            if (renameTrackItem != null)
            {
                renameTrackItem.ItemName = (renameComboBox.SelectedItem as ComboBoxItem).ItemName;
                if (Rename != null)
                {
                    Rename(renameTrackItem);
                }
                renameTrackItem.Text = "";
                EndRename();
            }
        }

        /// <summary>
        /// Removes the corner at transformingCorner, with the edit bracketed by ChangeStart and
        /// ChangeEnd flagged true.
        /// </summary>
        private void transformingItem_TransformDeleteCorner(object o, EventArgs e)
        {
            OnChangeStart(true);
            transformingItem.RemovePoint(transformingCorner);
            OnChangeEnd(true);
        }

        private void transformingItem_TransformSliceCorner(object o, EventArgs e)
        {
            OnChangeStart(true);
            // SliceItem may return null, in which case nothing is added. The TrackItem overload of
            // AddNewTrackItem used below does not sort.
            TrackItem newitem = transformingItem.SliceItem(transformingCorner, zoom);
            if (newitem != null)
            {
                transformingItem.Parent.AddNewTrackItem(newitem);
            }
            OnChangeEnd(true);
        }

        private void Panel_MouseLeave(object o, EventArgs args)
        {
            // In AddPoint mode the hover state is kept. Otherwise, leaving a track clears hover,
            // range hover and the displayed corner index (-1) on all its items.
            if (operationType != OperationType.AddPoint)
            {
                TrackPanel panel = o as TrackPanel;
                foreach (TrackItem item in panel.Items)
                {
                    item.MouseOver = false;
                    item.MouseRangeOver = false;
                    item.DisplayCornerIndex = -1;
                }
            }
        }

        private void panel_Paint(object o, PaintEventArgs e)
        {
            // Draws the transforming item only onto the track that owns it, offset by the current
            // Position.
            if (transformingItem != null && transformingItem.Parent == o)
            {
                transformingItem.OnPaint(e.Graphics, Position);
            }
        }

        private void trackp_DragEnter(object o, DragEventArgs e)
        {
            if (TrackDragEnter != null)
            {
                // The track is passed as the sender, so subscribers can tell which track the drag
                // is over.
                TrackDragEnter(o, e);
            }
        }

        private void trackp_DragOver(object o, DragEventArgs e)
        {
            if (TrackDragOver != null)
            {
                TrackDragOver(o, e);
            }
        }

        private void trackp_DragLeave(object o, EventArgs e)
        {
            if (TrackDragLeave != null)
            {
                TrackDragLeave(o, e);
            }
        }

        private void panel_DragDrop(object o, DragEventArgs e)
        {
            if (TrackDragDrop != null)
            {
                // Forwarded like the other drag events; the sender is the track.
                TrackDragDrop(o, e);
            }
        }
    }
}
