using System.IO;
using System.Windows.Forms;

namespace FaceAndLips
{
    /// <summary>
    /// モデルパネルクラス。モデルを読み込んで保持する。
    /// 3D 表示には Direct3D が必要なため、ここではモデル名のみ表示する。
    /// </summary>
    internal sealed class RenderPanel : Panel
    {
        public PmxFile Model { get; private set; }

        /// <summary>
        /// 拡張子に応じて PMD または PMX のモデルを読み込む。失敗した時は例外を投げ、元のモデルを保持する。
        /// </summary>
        /// <param name="path">モデルファイルのパス</param>
        public void LoadModel(string path)
        {
            // Any extension other than .pmd, including none, is read as PMX.
            if (Path.GetExtension(path).ToLower() == ".pmd")
            {
                // Model is replaced only after the constructor returns, so a load that throws
                // keeps the previous model.
                Model = new PmdFile(path);
            }
            else
            {
                Model = new PmxFile(path);
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (Model != null)
            {
                TextRenderer.DrawText(e.Graphics, Model.Name, Font, ClientRectangle, ForeColor);
            }
        }
    }
}
