/*
 * A panel that paints a stored millisecond count as minutes, seconds and hundredths. Setting
 * Milliseconds repaints it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FaceAndLips
{
    /// <summary>
    /// スクロールバーの左に現在の時間を表示するパネル
    /// </summary>
    internal sealed class TimePanel : Panel
    {
        private long milliseconds;

        public TimePanel()
        {
            Font = new Font(FontFamily.GenericSansSerif, 7F);
            // Double buffering keeps the text from flickering when the time is set often.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }

        public long Milliseconds
        {
            get { return milliseconds; }
            set
            {
                milliseconds = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // The mm field holds only the minutes part of the TimeSpan, so hours drop out:
            // 3,725,500 ms shows as 02:05.50.
            TextRenderer.DrawText(e.Graphics, TimeSpan.FromMilliseconds(milliseconds).ToString(@"mm\:ss\.ff"), Font, ClientRectangle, ForeColor);
        }
    }
}
