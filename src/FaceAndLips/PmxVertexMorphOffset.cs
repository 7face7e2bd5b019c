using System.IO;

namespace FaceAndLips
{
    /// <summary>
    /// <para>PMX file class. - Vertex morph offset (exist by number of morphs)</para>
    /// <para>PMXファイルクラス。 - 頂点モーフオフセット (モーフ数だけ存在)</para>
    /// </summary>
    internal sealed class PmxVertexMorphOffset : PmxMorphOffset
    {
        /// <summary>
        /// Used only by Clone.
        /// </summary>
        private PmxVertexMorphOffset()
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
        public PmxVertexMorphOffset(FileStream fs)
        {
            // This overload reads a fixed 16-byte record: a 4-byte index followed by three floats.
            // It takes no index size.
            byte[] buffer = new byte[16];

            // A short read returns with Index and Position at their defaults.
            if (fs.Read(buffer, 0, 16) < 16) { return; }

            this.Index = TypeConverter.ByteArrayToInt32(buffer, 0);
            this.Position = new SlimDX.Vector3(
                        TypeConverter.ByteArrayToSingle(buffer, 4),
                        TypeConverter.ByteArrayToSingle(buffer, 8),
                        TypeConverter.ByteArrayToSingle(buffer, 12));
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
            PmxVertexMorphOffset morph = new PmxVertexMorphOffset();
            morph.Index = this.Index;
            morph.Position = this.Position;
            // All three fields are copied, even though neither reading constructor sets Value.
            morph.Value = this.Value;

            return morph;
        }

        /// <summary>
        /// <para>Constructor.</para>
        /// <para>コンストラクタ。</para>
        /// </summary>
        /// <param name="fs">
        /// <para>File stream of loading.</para>
        /// <para>読み込みのファイルストリーム。</para>
        /// </param>
        /// <param name="vertexidxsize">
        /// <para>Vertex index size.</para>
        /// <para>頂点インデックスサイズ。</para>
        /// </param>
        public PmxVertexMorphOffset(FileStream fs, int vertexidxsize)
        {
            // Sized for the three offset floats. The vertex index is read into the same buffer
            // first, so vertexidxsize can be at most 12.
            byte[] buffer = new byte[12];

            IndexConverter conv = PmxFile.GetVertexIndexConverter(vertexidxsize);
            // A short read on either step returns early, leaving the remaining fields at their
            // defaults.
            if (fs.Read(buffer, 0, vertexidxsize) < vertexidxsize) { return; }
            this.Index = conv(buffer, 0);
            
            if (fs.Read(buffer, 0, 12) < 12) { return; }
            this.Position = new SlimDX.Vector3(
                        TypeConverter.ByteArrayToSingle(buffer, 0),
                        TypeConverter.ByteArrayToSingle(buffer, 4),
                        TypeConverter.ByteArrayToSingle(buffer, 8));
        }
    }
}
