using System.IO;

namespace FaceAndLips
{
    /// <summary>
    /// <para>PMX file class. - Bone morph offset (exist by number of morphs)</para>
    /// <para>PMXファイルクラス。 - ボーンモーフオフセット (モーフ数だけ存在)</para>
    /// </summary>
    internal sealed class PmxBoneMorphOffset : PmxMorphOffset
    {
        private PmxBoneMorphOffset()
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
        /// <param name="boneidxsize">
        /// <para>Bone index size.</para>
        /// <para>ボーンインデックスサイズ。</para>
        /// </param>
        public PmxBoneMorphOffset(FileStream fs, int boneidxsize)
        {
            // Holds the position as three floats (bytes 0-11) and the rotation quaternion as four
            // floats (bytes 12-27). The bone index is read into it first, so the index size must
            // not exceed 28 bytes.
            byte[] buffer = new byte[28];

            IndexConverter conv = PmxFile.GetIndexConverter(boneidxsize);
            // A short read returns early, and the fields not yet read keep their defaults.
            if (fs.Read(buffer, 0, boneidxsize) < boneidxsize) { return; }
            this.Index = conv(buffer, 0);

            if (fs.Read(buffer, 0, 28) < 28) { return; }
            this.Position = new SlimDX.Vector3(
                        TypeConverter.ByteArrayToSingle(buffer, 0),
                        TypeConverter.ByteArrayToSingle(buffer, 4),
                        TypeConverter.ByteArrayToSingle(buffer, 8));
            this.Value = new SlimDX.Quaternion(
                        TypeConverter.ByteArrayToSingle(buffer, 12),
                        TypeConverter.ByteArrayToSingle(buffer, 16),
                        TypeConverter.ByteArrayToSingle(buffer, 20),
                        TypeConverter.ByteArrayToSingle(buffer, 24));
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
            // The parameterless constructor reads nothing. Vector3 and Quaternion are structs, so
            // the clone shares no state with this instance.
            PmxBoneMorphOffset morph = new PmxBoneMorphOffset();
            morph.Index = this.Index;
            morph.Position = this.Position;
            morph.Value = this.Value;

            return morph;
        }

        /// <summary>
        /// <para>Bone morph rotation value.</para>
        /// <para>ボーンモーフ回転値。</para>
        /// </summary>
        public override SlimDX.Quaternion Rotation
        {
            // Rotation is stored in Value, so setting either one changes both.
            get { return this.Value; }
            protected set { this.Value = value; }
        }
    }
}
