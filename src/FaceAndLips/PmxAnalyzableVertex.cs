using System.IO;

using SlimDX;

namespace FaceAndLips
{
    /// <summary>
    /// <para>PMX file class. - Vertex (exist by number of vertices)</para>
    /// <para>PMXファイルクラス。 - 頂点 (頂点数だけ存在)</para>
    /// </summary>
    internal sealed class PmxAnalyzableVertex
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector2 UV;
        public Vector4[] AddingUV;
        public WeightType WeightType;
        public int[] BoneIndices;
        public float[] BoneWeights;
        public Vector3 SDEF_C;
        public Vector3 SDEF_R0;
        public Vector3 SDEF_R1;
        public float EdgeRate;

        /// <summary>
        /// <para>Constructor of PMD. (data size = 38)</para>
        /// <para>PMD用コンストラクタ。 (データサイズ = 38)</para>
        /// </summary>
        public PmxAnalyzableVertex(FileStream fs)
        {
            // A PMD vertex is 38 bytes: position 12, normal 12, UV 8, two 2-byte bone indices, a
            // 1-byte weight and a 1-byte edge flag.
            byte[] buffer = new byte[38];

            // A short read returns with every field at its default and the arrays null, rather
            // than throwing.
            if (fs.Read(buffer, 0, 38) < 38) { return; }

            this.Position = ReadVector3(buffer, 0);
            this.Normal = ReadVector3(buffer, 12);
            this.UV = new Vector2(TypeConverter.ByteArrayToSingle(buffer, 24), TypeConverter.ByteArrayToSingle(buffer, 28));
            this.WeightType = WeightType.BDEF2;
            this.BoneIndices = new int[] { TypeConverter.ByteArrayToUInt16(buffer, 32), TypeConverter.ByteArrayToUInt16(buffer, 34) };
            // The file stores the first bone's weight as a percentage. Byte 100 gives 1.0, and
            // byte 25 gives 0.25.
            this.BoneWeights = new float[] { buffer[36] / 100f };
            // エッジ無効フラグ (0: エッジあり)
            this.EdgeRate = (buffer[37] == 0) ? 1f : 0f;
        }

        /// <summary>
        /// <para>Constructor of PMX.</para>
        /// <para>PMX用コンストラクタ。</para>
        /// </summary>
        public PmxAnalyzableVertex(FileStream fs, int addinguvcount, int boneidxsize)
        {
            // 36 bytes covers the largest single read here: the SDEF block of 3 × 12. Four 4-byte
            // bone indices or four weights take only 16.
            byte[] buffer = new byte[36];

            // From here on, any short read returns and leaves the remaining fields unset.
            if (fs.Read(buffer, 0, 32) < 32) { return; }
            this.Position = ReadVector3(buffer, 0);
            this.Normal = ReadVector3(buffer, 12);
            this.UV = new Vector2(TypeConverter.ByteArrayToSingle(buffer, 24), TypeConverter.ByteArrayToSingle(buffer, 28));

            this.AddingUV = new Vector4[addinguvcount];
            for (int i = 0; i < addinguvcount; ++i)
            {
                if (fs.Read(buffer, 0, 16) < 16) { return; }
                this.AddingUV[i] = new Vector4(
                            TypeConverter.ByteArrayToSingle(buffer, 0),
                            TypeConverter.ByteArrayToSingle(buffer, 4),
                            TypeConverter.ByteArrayToSingle(buffer, 8),
                            TypeConverter.ByteArrayToSingle(buffer, 12));
            }

            if (fs.Read(buffer, 0, 1) < 1) { return; }
            this.WeightType = (WeightType)buffer[0];

            // 骨の数と重みの数
            int bones = 1, weights = 0;
            switch (this.WeightType)
            {
                case WeightType.BDEF2:
                case WeightType.SDEF:
                    bones = 2;
                    weights = 1;
                    break;
                case WeightType.BDEF4:
                    bones = 4;
                    weights = 4;
                    break;
            }

            IndexConverter conv = PmxFile.GetIndexConverter(boneidxsize);
            this.BoneIndices = new int[bones];
            this.BoneWeights = new float[weights];
            if (fs.Read(buffer, 0, bones * boneidxsize) < bones * boneidxsize) { return; }
            for (int i = 0; i < bones; ++i)
            {
                this.BoneIndices[i] = conv(buffer, i * boneidxsize);
            }
            if (fs.Read(buffer, 0, weights * 4) < weights * 4) { return; }
            for (int i = 0; i < weights; ++i)
            {
                this.BoneWeights[i] = TypeConverter.ByteArrayToSingle(buffer, i * 4);
            }

            // SDEF alone carries three more vectors (C, R0, R1), 36 bytes in all.
            if (this.WeightType == WeightType.SDEF)
            {
                if (fs.Read(buffer, 0, 36) < 36) { return; }
                this.SDEF_C = ReadVector3(buffer, 0);
                this.SDEF_R0 = ReadVector3(buffer, 12);
                this.SDEF_R1 = ReadVector3(buffer, 24);
            }

            if (fs.Read(buffer, 0, 4) < 4) { return; }
            this.EdgeRate = TypeConverter.ByteArrayToSingle(buffer, 0);
        }

        private static Vector3 ReadVector3(byte[] buffer, int offset)
        {
            return new Vector3(
                        TypeConverter.ByteArrayToSingle(buffer, offset),
                        TypeConverter.ByteArrayToSingle(buffer, offset + 4),
                        TypeConverter.ByteArrayToSingle(buffer, offset + 8));
        }
    }
}
