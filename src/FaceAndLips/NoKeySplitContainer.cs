/*
 * A SplitContainer that ignores keys: the empty overrides skip base handling and raising KeyDown,
 * and ProcessDialogKey reports every key as unhandled.
 */
using System.Windows.Forms;

namespace FaceAndLips
{
    internal sealed class NoKeySplitContainer : SplitContainer
    {
        protected override void OnKeyDown(KeyEventArgs e)
        {
        }

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            return false;
        }
    }
}
