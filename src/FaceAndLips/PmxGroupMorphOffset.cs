using System.IO;

namespace FaceAndLips
{
    /// <summary>
    /// <para>PMX file class. - Group morph offset (exist by number of morphs)</para>
    /// <para>PMXファイルクラス。 - グループモーフオフセット (モーフ数だけ存在)</para>
    /// </summary>
    internal sealed class PmxGroupMorphOffset : PmxMorphOffset
    {
        private PmxGroupMorphOffset()
        {
        }

        /// <summary>
        /// <para>Constructor.</para>
        /// <para>コンストラクタ。</para>
        /// </summary>
        /// <param name="fs">
        /// <para>File stream of loading.</para>
        /// <para>読み込みのファイルストリーム。</para>
        /// </param>
        /// <param name="morphidxsize">
        /// <para>Morph index size.</para>
        /// <para>モーフインデックスサイズ。</para>
        /// </param>
        public PmxGroupMorphOffset(FileStream fs, int morphidxsize)
        {
            // The index and then the single rate float are read into this buffer, so the morph
            // index size must not exceed 4 bytes.
            byte[] buffer = new byte[4];

            IndexConverter conv = PmxFile.GetIndexConverter(morphidxsize);
            if (fs.Read(buffer, 0, morphidxsize) < morphidxsize) { return; }
            this.Index = conv(buffer, 0);

            if (fs.Read(buffer, 0, 4) < 4) { return; }
            // Only the rate is stored, in X. Y, Z and W are zero, and Position keeps its default.
            this.Value = new SlimDX.Quaternion(
                        TypeConverter.ByteArrayToSingle(buffer, 0),
                        0.0f, 0.0f, 0.0f);
        }

        /// <summary>
        /// <para>Instance duplication.</para>
        /// <para>インスタンスの複製。</para>
        /// </summary>
        /// <returns>
        /// <para>Copy destination instance.</para>
        /// <para>複製先のインスタンス。</para>
        /// </returns>
        public override PmxMorphOffset Clone()
        {
            // Value and Position are structs, so the copy shares no state with this instance.
            PmxGroupMorphOffset morph = new PmxGroupMorphOffset();
            morph.Index = this.Index;
            morph.Position = this.Position;
            morph.Value = this.Value;

            return morph;
        }

        /// <summary>
        /// <para>Group morph rate.</para>
        /// <para>グループモーフ率。</para>
        /// </summary>
        public override float MorphRate
        {
            // MorphRate is Value.X, so setting either one changes the other.
            get { return this.Value.X; }
            protected set { this.Value.X = value; }
        }

    }
}
