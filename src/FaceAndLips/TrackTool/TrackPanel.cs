/*
 * Draws one horizontal track row of the sequence and owns its list of TrackItem keyframes. New
 * items are created through AddNewTrackItem overloads that place them against a baseline near the
 * bottom of the panel. The two overloads that set a Location also sort the list; the other two
 * leave sorting to the caller. Scroll position, width, interval and weight-line settings are
 * assigned from the owning SequencePanel. Contains returns the first item in list order that holds
 * a point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FaceAndLips
{
    /// <summary>
    /// トラックパネルクラス
    /// </summary>
    internal sealed partial class TrackPanel : Panel
    {
        /// <summary>
        /// Fixed at 50 px; it is also the 100% reference for the height percentages in
        /// AddNewTrackItem.
        /// </summary>
        public static int TrackItemHeight
        {
            get { return 50; }
        }
        public int TrackItemPositionY
        {
            // Top of a full-height item. With the default Height 60 and the 4 px pen: 60 - 50 - 2
            // = 8.
            get { return (int)(Height - TrackItemHeight - pen.Width / 2F); }
        }

        public int Index { get; set; }
        public int Position { get; set; }
        public int SequenceWidth { get; set; }

        public List<TrackItem> Items;
        public TrackItem tempItem;

        public int CurrentPosition { get; set; }
        public float CurrentFrame { get; set; }

        public float TimeLineInterval { get; set; }

        public WeightLineType WeightLine { get; set; }

        /// <summary>
        /// The width of pen feeds TrackItemPositionY, so changing it moves every item's baseline.
        /// </summary>
        private Pen pen, linepen;
        private List<TrackItem> currentItems;
        private Rectangle rangeRectangle;
        private SolidBrush rangeBrush;
        private SelectRange selectRange;
        private Brush trackitemBrush = new SolidBrush(Color.FromArgb(100, 180, 180, 180));

        /// <summary>
        /// Docked to the top, so tracks stack vertically inside their parent; the default height is
        /// 60 px.
        /// </summary>
        public TrackPanel()
        {
            TimeLineInterval = 0F;
            Margin = new Padding(0);
            Items = new List<TrackItem>();
            pen = new Pen(Color.FromArgb(255, 255, 153, 18), 4f);
            linepen = new Pen(Color.FromArgb(180, 180, 180), 1f);
            Dock = System.Windows.Forms.DockStyle.Top;
            BackColor = System.Drawing.Color.FromArgb(80, 80, 80, 80);
            Height = 60;
            WeightLine = WeightLineType.None;

            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // The same orange as pen, at alpha 100, so the range highlight is translucent.
            rangeBrush = new SolidBrush(Color.FromArgb(100, Color.FromArgb(255, 255, 153, 18).R, Color.FromArgb(255, 255, 153, 18).G, Color.FromArgb(255, 255, 153, 18).B));

            // AllowDrop enables the drag events that SequencePanel forwards.
            AllowDrop = true;
            SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw |
                System.Windows.Forms.ControlStyles.AllPaintingInWmPaint |
                System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer,
                true);
        }

        /// <summary>
        /// パネルを複写します。
        /// </summary>
        /// <returns></returns>
        public TrackPanel Clone()
        {
            // Copies only Index and a clone of each item; position, width, interval and pen
            // settings stay at the constructor defaults.
            TrackPanel panel = new TrackPanel();
            panel.Index = Index;
            panel.Items = new List<TrackItem>(Items.Count);
            for (int i = 0; i < Items.Count; i++)
            {
                panel.Items.Add(Items[i].Clone());
            }

            return panel;
        }

        /// <summary>
        /// レンジセレクト矩形を設定する
        /// </summary>
        /// <param name="_selectrange"></param>
        public void SetSelectedRange(SelectRange _selectrange)
        {
            // Repaints at once so the new range shows immediately.
            selectRange = _selectrange;
            Refresh();
        }

        /// <summary>
        /// 新しいキーフレームを追加する
        /// </summary>
        /// <param name="name">キーフレームの名前</param>
        /// <param name="engname">キーフレームの英語名</param>
        /// <param name="xPos">キーフレームのX座標</param>
        /// <param name="width">キーフレームの幅</param>
        /// <param name="height">キーフレームの高さ</param>
        /// <param name="leftcorner">キーフレームの最初のコーナーのX座標</param>
        /// <param name="rightcorner">キーフレームの最後のコーナーのX座標</param>
        public TrackItem AddNewTrackItem(string name, string engname, int xPos, int width, int height, int leftcorner, int rightcorner)
        {
            TrackItem item = new TrackItem(this, name, engname, width, height, leftcorner, rightcorner);
            // Height is a percentage of TrackItemHeight. Height 60 lowers the item by 50 * 40 /
            // 100 = 20 px from the full-height top, so shorter items sit lower on the same
            // baseline.
            item.Location = new Point(xPos, TrackItemPositionY + (int)(TrackItemHeight * (100 - height) / 100D));
            Items.Add(item);
            Sort();
            return item;
        }

        /// <summary>
        /// 新しいキーフレームを追加する
        /// </summary>
        /// <param name="name">キーフレームの名前</param>
        /// <param name="engname">キーフレームの英語名</param>
        /// <param name="xPos">キーフレームのX座標</param>
        /// <param name="width">キーフレームの幅</param>
        /// <param name="height">キーフレームの高さ</param>
        /// <param name="keyframes">キーフレームデータのリスト。X座標は1フレームを1ピクセルとし、Y座標は元の関数の0.0～1.0を0～100に正規化した値。</param>
        public TrackItem AddNewTrackItem(string name, string engname, int xPos, int width, int height, List<Point> keyframes)
        {
            TrackItem item = new TrackItem(this, name, engname, width, height, keyframes);
            item.Location = new Point(xPos, TrackItemPositionY + (int)(TrackItemHeight * (100 - height) / 100D));
            Items.Add(item);
            Sort();
            return item;
        }

        /// <summary>
        /// コピーしたアイテムを追加する
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public TrackItem AddNewTrackItem(CopiedTrackItem item)
        {
            // Sets no Location and does not sort; PasteItems sets the position and sorts
            // afterwards.
            TrackItem newitem = new TrackItem(this, item);
            Items.Add(newitem);
            return newitem;
        }

        public void AddNewTrackItem(TrackItem item)
        {
            // Adds the item as given, without sorting it or setting its location.
            Items.Add(item);
        }

        /// <summary>
        /// ドラッグ中のキーフレームをクリアする
        /// </summary>
        public void HideTempTrackItem()
        {
            if (tempItem != null)
            {
                // Disposes the drag placeholder and repaints, but only if one exists.
                tempItem.Dispose();
                tempItem = null;
                Refresh();
            }
        }

        /// <summary>
        /// アイテムをX座標でソートする
        /// </summary>
        public void Sort()
        {
            // Orders the list with CompareByPosition; later index-based loops rely on this order.
            Items.Sort(new Comparison<TrackItem>(CompareByPosition));
        }

        /// <summary>
        /// 全アイテムのMouseOverプロパティをクリアする
        /// </summary>
        public void ClearMouseOver()
        {
            foreach (TrackItem item in Items)
            {
                item.MouseOver = false;
            }
        }

        /// <summary>
        /// 選択フラグをクリア
        /// </summary>
        public void ClearSelect()
        {
            foreach (TrackItem item in Items)
            {
                item.Selected = false;
            }
            // Repaints so the cleared flags are visible.
            this.Refresh();
        }

        /// <summary>
        /// 指定した座標を含むキーフレームを返す。無ければnull。
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public TrackItem Contains(Point p)
        {
            // Checks items in list order and returns the first hit, or null if no item holds the
            // point.
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].Contains(p))
                {
                    return Items[i];
                }
            }
            return null;
        }
    }
}
