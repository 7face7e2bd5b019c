using System.IO;

namespace FaceAndLips
{
    /// <summary>
    /// <para>PMX file class. - Display frame item (date size = 6)</para>
    /// <para>PMXファイルクラス。 - 画面表示フレームアイテム (データサイズ = 6)</para>
    /// </summary>
    internal sealed class PmxDisplayFrameItem
    {
        /// <summary>
        /// <para>Frame item.</para>
        /// <para>フレームのアイテム。</para>
        /// </summary>
        public DisplayFrameItemType Type;
        /// <summary>
        /// <para>Index corresponding to the item.</para>
        /// <para>アイテムに対応するインデックス。</para>
        /// </summary>
        public int Index;

        /// <summary>
        /// <para>Constructor.</para>
        /// <para>コンストラクタ。</para>
        /// </summary>
        /// <param name="_type">
        /// <para>Frame item type.</para>
        /// <para>フレームアイテム種別。</para>
        /// </param>
        /// <param name="_index">
        /// <para>Index corresponding to the item.</para>
        /// <para>アイテムに対応するインデックス。</para>
        /// </param>
        public PmxDisplayFrameItem(DisplayFrameItemType _type, int _index)
        {
            this.Type = _type;
            this.Index = _index;
        }

        /// <summary>
        /// <para>Constructor.</para>
        /// <para>コンストラクタ。</para>
        /// </summary>
        /// <param name="fs">
        /// <para>File stream of loading.</para>
        /// <para>読み込みのファイルストリーム。</para>
        /// </param>
        /// <param name="boneidxsize">
        /// <para>Bone index size.</para>
        /// <para>ボーンインデックスサイズ。</para>
        /// </param>
        /// <param name="morphidxsize">
        /// <para>Morph index size.</para>
        /// <para>モーフインデックスサイズ。</para>
        /// </param>
        public PmxDisplayFrameItem(FileStream fs, int boneidxsize, int morphidxsize)
        {
            // The index is read into this buffer, so an index size must not exceed 4 bytes.
            byte[] buffer = new byte[4];

            // The type byte decides which index size applies to the index that follows: 0 means a
            // bone index and 1 means a morph index.
            if (fs.Read(buffer, 0, 1) < 1) { return; }

            int indexsize;
            switch (buffer[0]) {
                case 0:
                    this.Type = DisplayFrameItemType.Bone;
                    indexsize = boneidxsize;
                    break;
                case 1:
                    this.Type = DisplayFrameItemType.Morph;
                    indexsize = morphidxsize;
                    break;
                // Any other type byte returns with only that byte consumed, and Type and Index
                // keep their defaults.
                default:
                    return;
            }

            IndexConverter conv = PmxFile.GetIndexConverter(indexsize);
            // A short read leaves Index at its default.
            if (fs.Read(buffer, 0, indexsize) < indexsize) { return; }
            this.Index = conv(buffer, 0);
        }
    }
}
