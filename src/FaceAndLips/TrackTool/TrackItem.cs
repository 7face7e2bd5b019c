using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace FaceAndLips
{
    /// <summary>
    /// トラック上のキーフレームブロック。
    /// キーフレームのX座標は現在のズームでのピクセル (ズーム1で1フレーム1ピクセル)、Y座標は 0～100 の重み。
    /// </summary>
    internal sealed class TrackItem : IDisposable
    {
        /// <summary>
        /// Shared by every item and never disposed.
        /// </summary>
        private static readonly Brush NormalBrush = new SolidBrush(Color.FromArgb(160, 120, 160, 220));
        private static readonly Brush OverBrush = new SolidBrush(Color.FromArgb(200, 150, 190, 240));
        private static readonly Brush SelectedBrush = new SolidBrush(Color.FromArgb(220, 255, 153, 18));

        // 左端のX座標と、左端からのキーフレーム
        private float x;
        /// <summary>
        /// Stored relative to x; Width reads the last point's X and Location uses x as the left
        /// edge.
        /// </summary>
        private List<PointF> points;
        private string text;

        public TrackPanel Parent { get; set; }
        public string ItemName { get; set; }
        public string EnglishName { get; set; }
        public bool Selected { get; set; }
        public bool MouseOver { get; set; }
        public bool MouseRangeOver { get; set; }
        public int DisplayCornerIndex { get; set; }
        public bool DisplayPosition { get; set; }

        private TrackItem(TrackPanel parent, string name, string engname)
        {
            Parent = parent;
            ItemName = name;
            EnglishName = engname;
            DisplayCornerIndex = -1;
            // Set after the names, since an empty Text falls back to ItemName or EnglishName.
            Text = null;
        }

        public TrackItem(TrackPanel parent, string name, string engname, int width, int height, int leftcorner, int rightcorner)
            : this(parent, name, engname)
        {
            points = new List<PointF> { new PointF(0F, 0F), new PointF(leftcorner, height), new PointF(rightcorner, height), new PointF(width, 0F) };
        }

        /// <summary>
        /// キーフレームの形を幅 width、重み height に合わせて作る
        /// </summary>
        public TrackItem(TrackPanel parent, string name, string engname, int width, int height, List<Point> keyframes)
            : this(parent, name, engname)
        {
            // Stretches the keyframes so the last one lands on width; e.g. a last X of 10 and
            // width 20 give scale 2. A last X of 0 or less leaves X unscaled.
            float scale = (keyframes[keyframes.Count - 1].X > 0) ? (float)width / keyframes[keyframes.Count - 1].X : 1F;
            // Y is scaled from 0～100 into 0～height; a Y of 100 with height 50 becomes 50.
            points = keyframes.ConvertAll(p => new PointF(p.X * scale, p.Y * height / 100F));
        }

        public TrackItem(TrackPanel parent, CopiedTrackItem item)
            : this(parent, item.ItemName, item.EnglishName)
        {
            points = new List<PointF>(item.Points);
        }

        public TrackItem Clone()
        {
            TrackItem item = new TrackItem(Parent, ItemName, EnglishName);
            item.x = x;
            // PointF is a struct, so the new list holds independent copies and editing the clone
            // leaves this item's shape alone.
            item.points = new List<PointF>(points);
            item.text = text;
            return item;
        }

        /// <summary>
        /// 表示する名前。null か空なら言語に合わせた名前に戻す。
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                // A non-empty value is kept as is; otherwise a Japanese culture or a missing
                // English name selects ItemName.
                if (!string.IsNullOrEmpty(value))
                    text = value;
                else if (string.IsNullOrEmpty(EnglishName) || CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower() == "ja")
                    text = ItemName;
                else
                    text = EnglishName;
            }
        }

        /// <summary>
        /// 左上の座標。Yは重みから決まる。
        /// </summary>
        public Point Location
        {
            // Y is placed so the block's bottom rests on the track baseline and its top follows
            // the highest weight.
            get { return new Point((int)Math.Round(x), Parent.TrackItemPositionY + TrackPanel.TrackItemHeight - Height); }
            set { x = value.X; }
        }

        public int Width
        {
            get { return (int)Math.Round(points[points.Count - 1].X); }
        }

        public int Height
        {
            get
            {
                float max = 0F;
                foreach (PointF p in points)
                    max = Math.Max(max, p.Y);
                // The highest keyframe weight in pixels; e.g. a max weight of 50 on a 40 px track
                // gives 20.
                return (int)Math.Round(TrackPanel.TrackItemHeight * max / 100F);
            }
        }

        /// <summary>
        /// シーケンス上の座標でのキーフレーム (X は丸めたピクセル)
        /// </summary>
        public List<Point> Keyframes
        {
            get { return points.ConvertAll(p => new Point((int)Math.Round(x + p.X), (int)Math.Round(p.Y))); }
            set
            {
                // The first keyframe becomes the left edge and every point is stored relative to
                // it; an empty list throws.
                x = value[0].X;
                points = value.ConvertAll(p => new PointF(p.X - value[0].X, p.Y));
            }
        }

        /// <summary>
        /// ズーム1でのキーフレーム
        /// </summary>
        public List<PointF> GetPoints(float zoom)
        {
            // Dividing X by the zoom gives frame units; Y is unchanged.
            return points.ConvertAll(p => new PointF(p.X / zoom, p.Y));
        }

        /// <summary>
        /// シーケンス上の座標 p を含むか
        /// </summary>
        public bool Contains(Point p)
        {
            Point location = Location;
            // The bounding box is widened by PickRange on every side.
            return p.X >= location.X - SequencePanel.PickRange && p.X <= location.X + Width + SequencePanel.PickRange &&
                   p.Y >= location.Y - SequencePanel.PickRange && p.Y <= location.Y + Height + SequencePanel.PickRange;
        }

        /// <summary>
        /// シーケンス上の座標 p の近くのキーフレームの番号。無ければ -1。
        /// </summary>
        public int CornerAt(Point p)
        {
            for (int i = 0; i < points.Count; i++)
            {
                // Position 0 keeps the point in sequence coordinates, matching p.
                PointF c = GetScreenPoint(i, 0);
                // The first corner in index order within PickRange + 2 wins, so overlapping
                // corners pick the lower index.
                if (Math.Abs(c.X - p.X) <= SequencePanel.PickRange + 2 && Math.Abs(c.Y - p.Y) <= SequencePanel.PickRange + 2)
                    return i;
            }
            return -1;
        }

        public void ChangeZoomRate(float oldRate, float newRate)
        {
            // Only X is rescaled; e.g. x 30 at rate 1 becomes 60 at rate 2, and weights stay.
            x = x * newRate / oldRate;
            points = points.ConvertAll(p => new PointF(p.X * newRate / oldRate, p.Y));
        }

        /// <summary>
        /// 両端以外のキーフレームを削除する
        /// </summary>
        public void RemovePoint(int corner)
        {
            // The end points are never removed, so the width never changes.
            if (corner > 0 && corner < points.Count - 1)
                points.RemoveAt(corner);
        }

        /// <summary>
        /// キーフレーム corner で切り分け、右側を新しいアイテムとして返す。1フレームに満たない側ができるならnull。
        /// </summary>
        public TrackItem SliceItem(int corner, float zoom)
        {
            // Both sides must be at least one frame (zoom pixels) wide, and the end corners cannot
            // split.
            if (corner <= 0 || corner >= points.Count - 1 || points[corner].X < zoom || Width - points[corner].X < zoom)
                return null;

            TrackItem item = new TrackItem(Parent, ItemName, EnglishName);
            float left = points[corner].X;
            item.x = x + left;
            // The corner point is kept in both items: it ends the left one and starts the right
            // one at X 0.
            item.points = points.GetRange(corner, points.Count - corner).ConvertAll(p => new PointF(p.X - left, p.Y));
            points.RemoveRange(corner + 1, points.Count - corner - 1);
            return item;
        }

        private PointF GetScreenPoint(int index, int position)
        {
            float bottom = Parent.TrackItemPositionY + TrackPanel.TrackItemHeight;
            // Weight 100 reaches the top of the track and weight 0 the baseline.
            return new PointF(x + points[index].X - position, bottom - TrackPanel.TrackItemHeight * points[index].Y / 100F);
        }

        public void OnPaint(Graphics g, int position)
        {
            PointF[] shape = new PointF[points.Count];
            for (int i = 0; i < shape.Length; i++)
                shape[i] = GetScreenPoint(i, position);

            // 底辺で閉じて塗る
            float bottom = Parent.TrackItemPositionY + TrackPanel.TrackItemHeight;
            // Two extra points drop from the last and first keyframes to the baseline so the fill
            // closes along the bottom.
            PointF[] area = new PointF[shape.Length + 2];
            shape.CopyTo(area, 0);
            area[shape.Length] = new PointF(shape[shape.Length - 1].X, bottom);
            area[shape.Length + 1] = new PointF(shape[0].X, bottom);
            g.FillPolygon(Selected ? SelectedBrush : (MouseOver || MouseRangeOver) ? OverBrush : NormalBrush, area);
            g.DrawLines(Selected ? Pens.White : Pens.LightGray, shape);
            g.DrawString(DisplayPosition ? Text + " " + Location.X : Text, Parent.Font, Brushes.White, shape[0].X + 2, Parent.TrackItemPositionY);

            if (Selected || MouseOver)
            {
                for (int i = 0; i < shape.Length; i++)
                    g.FillRectangle(i == DisplayCornerIndex ? Brushes.Red : Brushes.White, shape[i].X - 2, shape[i].Y - 2, 5, 5);
            }
        }

        public void Dispose()
        {
            // Only the parent reference is dropped; the brushes are static and shared, so they are
            // left alone.
            Parent = null;
        }
    }
}
