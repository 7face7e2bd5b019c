using System.IO;

namespace FaceAndLips
{
    /// <summary>
    /// <para>PMX file class. - UV morph offset (exist by number of morphs)</para>
    /// <para>PMXファイルクラス。 - UVモーフオフセット (モーフ数だけ存在)</para>
    /// </summary>
    internal sealed class PmxUvMorphOffset : PmxMorphOffset
    {
        /// <summary>
        /// Used only by Clone, which fills the fields itself.
        /// </summary>
        private PmxUvMorphOffset()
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
        /// <param name="vertexidxsize">
        /// <para>Vertex index size.</para>
        /// <para>頂点インデックスサイズ。</para>
        /// </param>
        public PmxUvMorphOffset(FileStream fs, int vertexidxsize)
        {
            // Sized for the four UV floats. The vertex index is read into the same buffer first,
            // so vertexidxsize can be at most 16.
            byte[] buffer = new byte[16];

            IndexConverter conv = PmxFile.GetVertexIndexConverter(vertexidxsize);
            if (fs.Read(buffer, 0, vertexidxsize) < vertexidxsize) { return; }
            this.Index = conv(buffer, 0);
            
            // A short read returns early, leaving Index or Value at their defaults.
            if (fs.Read(buffer, 0, 16) < 16) { return; }
            this.Value = new SlimDX.Quaternion(
                        TypeConverter.ByteArrayToSingle(buffer, 0),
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
            PmxUvMorphOffset morph = new PmxUvMorphOffset();
            morph.Index = this.Index;
            morph.Position = this.Position;
            // The fields are copied one by one, so the clone shares no state with this instance.
            morph.Value = this.Value;

            return morph;
        }

        /// <summary>
        /// <para>UV morph value.</para>
        /// <para>UVモーフ値。</para>
        /// </summary>
        public override SlimDX.Vector4 UV
        {
            // X, Y, Z and W map one to one between the quaternion and the vector. No normalization
            // is applied.
            get { return new SlimDX.Vector4(this.Value.X, this.Value.Y, this.Value.Z, this.Value.W); } 
            protected set { this.Value = new SlimDX.Quaternion(value.X, value.Y, value.Z, value.W); }
        }
    }
}
