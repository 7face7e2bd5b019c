using System.Collections.Generic;

using System.IO;
using System.Text;

namespace FaceAndLips
{
    /// <summary>
    /// <para>PMX file class. - Display frame (date size = -82 + 52 * (number of frame) + 6 * (number of frame item))</para>
    /// <para>PMXファイルクラス。 - 画面表示フレーム (データサイズ = -82 + 52 * (フレーム数) + 6 * (フレームアイテム総数))</para>
    /// </summary>
    internal sealed class PmxDisplayFrame
    {
        /// <summary>
        /// <para>Frame name.</para>
        /// <para>フレームの名前。</para>
        /// </summary>
        public string Name;
        /// <summary>
        /// <para>Frame name of English.</para>
        /// <para>フレームの英語名。</para>
        /// </summary>
        public string EnglishName;
        /// <summary>
        /// <para>Is it special frame?</para>
        /// <para>特殊フレームですか？</para>
        /// </summary>
        public bool Special;
        /// <summary>
        /// <para>Frame items.</para>
        /// <para>フレームのアイテム。</para>
        /// </summary>
        public List<PmxDisplayFrameItem> Items;

        /// <summary>
        /// <para>Constructor.</para>
        /// <para>コンストラクタ。</para>
        /// </summary>
        /// <param name="fs">
        /// <para>File stream of loading.</para>
        /// <para>読み込みのファイルストリーム。</para>
        /// </param>
        /// <param name="enc">
        /// <para>Text encoding.</para>
        /// <para>テキストエンコード。</para>
        /// </param>
        public PmxDisplayFrame(FileStream fs, Encoding enc)
        {
            // The PMD frame form: a fixed 50-byte code-page name. A short read returns with Name
            // and Items still null.
            byte[] buffer = new byte[50];

            // 名前。
            if (fs.Read(buffer, 0, 50) < 50) { return; }
            this.Name = PmdFile.GetString(enc, buffer, 0, 50);

            // Every frame read from PMD is marked special.
            this.Special = true;
            this.Items = new List<PmxDisplayFrameItem>();
        }

        /// <summary>
        /// <para>Constructor.</para>
        /// <para>コンストラクタ。</para>
        /// </summary>
        /// <param name="_name">
        /// <para>Frame name.</para>
        /// <para>フレームの名前。</para>
        /// </param>
        /// <param name="_engname">
        /// <para>Frame name of English.</para>
        /// <para>フレームの英語名。</para>
        /// </param>
        /// <param name="_special">
        /// <para>Is it special frame?</para>
        /// <para>特殊フレームですか？</para>
        /// </param>
        public PmxDisplayFrame(string _name, string _engname, bool _special)
        {
            this.Name = _name;
            this.EnglishName = _engname;
            this.Special = _special;
            // Items always starts as an empty list here.
            this.Items = new List<PmxDisplayFrameItem>();
        }

        /// <summary>
        /// <para>Constructor.</para>
        /// <para>コンストラクタ。</para>
        /// </summary>
        /// <param name="fs">
        /// <para>File stream of loading.</para>
        /// <para>読み込みのファイルストリーム。</para>
        /// </param>
        /// <param name="enc">
        /// <para>Text encoding.</para>
        /// <para>テキストエンコード。</para>
        /// </param>
        /// <param name="boneidxsize">
        /// <para>Bone index size.</para>
        /// <para>ボーンインデックスサイズ。</para>
        /// </param>
        /// <param name="morphidxsize">
        /// <para>Morph index size.</para>
        /// <para>モーフインデックスサイズ。</para>
        /// </param>
        public PmxDisplayFrame(FileStream fs, Encoding enc, int boneidxsize, int morphidxsize)
        {
            // The 4-byte buffer is reused for both the 1-byte flag and the 4-byte item count.
            byte[] buffer = new byte[4];

            // 名前。
            this.Name = PmxFile.GetString(enc, fs);
            this.EnglishName = PmxFile.GetString(enc, fs);

            // 特殊フレームフラグ。
            if (fs.Read(buffer, 0, 1) < 1) { return; }
            // Only the byte value 1 marks a special frame. Any other value counts as not special.
            this.Special = (buffer[0] == 1);
            
            // アイテムの数。
            if (fs.Read(buffer, 0, 4) < 4) { return; }
            int itemsCount = TypeConverter.ByteArrayToInt32(buffer, 0);
            // A negative count, or one larger than the bytes left, returns with Items null. This
            // bounds the list's starting capacity by the file size.
            if (itemsCount < 0 || itemsCount > fs.Length - fs.Position) { return; }
            this.Items = new List<PmxDisplayFrameItem>(itemsCount);
            for (int i = 0; i < itemsCount; ++i) { this.Items.Add(new PmxDisplayFrameItem(fs, boneidxsize, morphidxsize)); }
        }
    }
}
