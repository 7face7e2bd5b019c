/*
 * Shows a track item as a top-docked, auto-sized button that starts a copy drag-and-drop with
 * itself as the data. The drag begins when the pointer moves past the system drag size while
 * pressed. The mouse-down, move and up overrides share the press flag and start point. An empty
 * Text falls back to ItemName or EnglishName by the current UI culture.
 */
#region

using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

#endregion

namespace FaceAndLips
{
    internal sealed class TrackItemButton : Button
    {
        private bool mousedown;
        private Point mousedownPos;

        public string ItemName { get; protected set; }
        public string EnglishName { get; protected set; }

        public TrackItemButton(string name, string engname)
        {
            ItemName = name;
            EnglishName = engname;

            // Both names are set before this line, so the empty value lets the Text override pick
            // the label from them.
            Text = "";
            UseVisualStyleBackColor = true;
            Dock = DockStyle.Top;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            mousedown = true;
            mousedownPos = e.Location;
        }

        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            base.OnMouseMove(mevent);
            // The drag starts only past the system drag threshold. With a width of 4, a press at
            // X=10 starts dragging once X passes 14 or falls below 6.
            if (mousedown && (Math.Abs(mevent.X - mousedownPos.X) > SystemInformation.DragSize.Width || Math.Abs(mevent.Y - mousedownPos.Y) > SystemInformation.DragSize.Height))
            {
                // The flag is cleared first, so one press starts only one drag while further move
                // events arrive.
                mousedown = false;
                DoDragDrop(this, DragDropEffects.Copy);
            }
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            mousedown = false;
        }


        public override string Text
        {
            get { return base.Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    // A Japanese culture, or a missing English name, shows ItemName. Any other
                    // culture shows EnglishName.
                    if (string.IsNullOrEmpty(EnglishName) || CultureInfo.CurrentCulture.TwoLetterISOLanguageName.ToLower() == "ja")
                    {
                        base.Text = ItemName;
                    }
                    else
                    {
                        base.Text = EnglishName;
                    }
                }
                else
                {
                    base.Text = value;
                }
            }
        }
    }
}
