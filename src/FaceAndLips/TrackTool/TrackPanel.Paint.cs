using System;
using System.Drawing;
using System.Windows.Forms;

namespace FaceAndLips
{
    internal sealed partial class TrackPanel
    {
        /// <summary>
        /// 範囲選択中の矩形を設定する (パネル上の座標)
        /// </summary>
        public void SetRangeRectangle(Point start, Point end)
        {
            // Normalised so a drag in any direction gives a non-negative width and height.
            rangeRectangle = Rectangle.FromLTRB(Math.Min(start.X, end.X), Math.Min(start.Y, end.Y), Math.Max(start.X, end.X), Math.Max(start.Y, end.Y));
            // Refresh paints at once rather than waiting for the next paint message.
            Refresh();
        }

        private static int CompareByPosition(TrackItem a, TrackItem b)
        {
            return a.Location.X.CompareTo(b.Location.X);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            int bottom = TrackItemPositionY + TrackItemHeight;

            // シーケンスの範囲外
            g.FillRectangle(Brushes.DimGray, SequenceWidth - Position, 0, Math.Max(0, Width - SequenceWidth + Position), Height);

            // タイムライン (TimeLineInterval ピクセルごと)
            if (TimeLineInterval > 1F)
            {
                // Starts at the first multiple of the interval at or past Position; e.g. Position
                // 95 with interval 30 gives the first line at 120, drawn at x 25. Intervals of 1
                // or less draw nothing.
                for (float x = (float)Math.Ceiling(Position / TimeLineInterval) * TimeLineInterval - Position; x < Width; x += TimeLineInterval)
                    g.DrawLine(linepen, x, 0, x, Height);
            }

            // 重みの目安線
            if (WeightLine == WeightLineType.Half)
                g.DrawLine(linepen, 0, bottom - TrackItemHeight / 2, Width, bottom - TrackItemHeight / 2);
            else if (WeightLine == WeightLineType.Five)
                for (int i = 1; i < 5; i++)
                    g.DrawLine(linepen, 0, bottom - TrackItemHeight * i / 5, Width, bottom - TrackItemHeight * i / 5);
            g.DrawLine(linepen, 0, bottom, Width, bottom);

            // 選択中のキーフレームの範囲
            if (selectRange.Width > 0)
                g.FillRectangle(trackitemBrush, selectRange.X - Position, 0, selectRange.Width, Height);

            // Items are drawn over the grid and selection band, and the range rectangle and
            // current-position line go over the items.
            foreach (TrackItem item in Items)
                item.OnPaint(g, Position);
            if (tempItem != null)
                tempItem.OnPaint(g, Position);

            if (rangeRectangle.Width > 0 || rangeRectangle.Height > 0)
                g.FillRectangle(rangeBrush, rangeRectangle);

            // 現在位置
            g.DrawLine(pen, CurrentPosition - Position, 0, CurrentPosition - Position, Height);

            base.OnPaint(e);
        }
    }
}
