/*
 * A TableLayoutPanel that paints through an off-screen buffer to cut flicker when redrawn.
 */
using System.Windows.Forms;

namespace FaceAndLips
{
    internal sealed class propLayoutPanel : TableLayoutPanel
    {
        public propLayoutPanel()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
        }
    }
}
