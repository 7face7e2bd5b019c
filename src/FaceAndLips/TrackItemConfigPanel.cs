using System;
using System.Drawing;
using System.Windows.Forms;

namespace FaceAndLips
{
    /// <summary>
    /// 新しいキーフレームの形を表示するパネル。
    /// 各 SetItem～ は指定された値を範囲内 (コーナーは幅の中で順番通り、重みは 0～100) に収めて返す。
    /// </summary>
    internal sealed class TrackItemConfigPanel : Panel
    {
        private int width = 15;
        private int weight = 100;
        private Point left = new Point(5, 100);
        private Point right = new Point(10, 100);

        public TrackItemConfigPanel()
        {
            BackColor = Color.FromArgb(80, 80, 80);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        public int SetItemWidth(int value)
        {
            // The width never drops below the right corner or 1, so the corners stay inside it and
            // OnPaint never divides by zero.
            width = Math.Max(Math.Max(1, right.X), value);
            Invalidate();
            return width;
        }

        public int SetItemWeight(int value)
        {
            weight = Clamp(value, 0, 100);
            Invalidate();
            return weight;
        }

        public int SetItemLeftPosition(int value)
        {
            // Clamped between 0 and the right corner, so when moving both corners to the right,
            // set the right one first.
            left.X = Clamp(value, 0, right.X);
            Invalidate();
            return left.X;
        }

        public int SetItemRightPosition(int value)
        {
            // Clamped between the left corner and the width, which keeps left ≤ right ≤ width.
            right.X = Clamp(value, left.X, width);
            Invalidate();
            return right.X;
        }

        public int SetItemLeftWeight(int value)
        {
            left.Y = Clamp(value, 0, 100);
            Invalidate();
            return left.Y;
        }

        public int SetItemRightWeight(int value)
        {
            right.Y = Clamp(value, 0, 100);
            Invalidate();
            return right.Y;
        }

        private static int Clamp(int value, int min, int max)
        {
            return Math.Max(min, Math.Min(max, value));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Pixels per frame inside a 5 px margin; e.g. a 160 px wide panel with width 15 gives
            // 10 px per frame.
            float scaleX = (ClientSize.Width - 10F) / width;
            // Corner weights are scaled by the overall weight; e.g. a 110 px high panel at weight
            // 50 maps corner weight 100 to 50 px.
            float scaleY = (ClientSize.Height - 10F) / 100F * weight / 100F;
            float bottom = ClientSize.Height - 5F;
            PointF[] shape =
            {
                new PointF(5F, bottom),
                new PointF(5F + left.X * scaleX, bottom - left.Y * scaleY),
                new PointF(5F + right.X * scaleX, bottom - right.Y * scaleY),
                new PointF(5F + width * scaleX, bottom)
            };
            e.Graphics.FillPolygon(Brushes.Orange, shape);
            e.Graphics.DrawLines(Pens.White, shape);
        }
    }
}
