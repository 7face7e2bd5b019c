using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace FaceAndLips
{
    /// <summary>
    /// <para>PMX file class. - Reads a PMX 2.0 model.</para>
    /// <para>PMXファイルクラス。 - PMX 2.0 モデルを読み込む。</para>
    /// </summary>
    internal class PmxFile
    {
        public string Name;
        public string EnglishName;
        public string Comment;
        public string EnglishComment;
        public PmxAnalyzableVertex[] Vertices;
        public int[] Faces;
        public List<string> TexturePathes = new List<string>();
        public PmxMaterial[] Materials;
        public PmxBone[] Bones;
        public PmxMorph[] Morphs;
        public PmxDisplayFrame[] DisplayFrames;
        public PmxRigidBody[] RigidBodies;

        /// <summary>
        /// Lets PmdFile fill the fields itself without the PMX parsing.
        /// </summary>
        protected PmxFile()
        {
        }

        /// <summary>
        /// <para>Constructor.</para>
        /// <para>コンストラクタ。</para>
        /// </summary>
        /// <param name="path">
        /// <para>PMX file path.</para>
        /// <para>PMXファイルのパス。</para>
        /// </param>
        public PmxFile(string path)
        {
            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                // ヘッダ
                byte[] buffer = Read(fs, 9);
                // The 9-byte header is "PMX ", a 4-byte version that is not checked, and the count
                // of global bytes. At least 8 are required, and only the first seven are used. All
                // of them are read, so any extra globals are skipped.
                if (Encoding.ASCII.GetString(buffer, 0, 4) != "PMX " || buffer[8] < 8)
                {
                    throw new InvalidDataException(path + " is not a PMX file.");
                }
                byte[] globals = Read(fs, buffer[8]);
                // Global 0 selects UTF-16LE. Any other value selects UTF-8.
                Encoding enc = (globals[0] == 0) ? Encoding.Unicode : Encoding.UTF8;
                int adduvcount = globals[1], vertexidxsize = globals[2], texidxsize = globals[3], materialidxsize = globals[4];
                int boneidxsize = globals[5], morphidxsize = globals[6];

                // モデル情報
                this.Name = GetString(enc, fs);
                this.EnglishName = GetString(enc, fs);
                this.Comment = GetString(enc, fs);
                this.EnglishComment = GetString(enc, fs);

                // 頂点
                this.Vertices = new PmxAnalyzableVertex[ReadCount(fs, 4)];
                for (int i = 0; i < this.Vertices.Length; ++i) { this.Vertices[i] = new PmxAnalyzableVertex(fs, adduvcount, boneidxsize); }

                // 面
                IndexConverter conv = GetVertexIndexConverter(vertexidxsize);
                this.Faces = new int[ReadCount(fs, 4)];
                // ReadCount limits the face count only to the bytes left. With 2- or 4-byte
                // indices, a too-large count makes Read throw EndOfStreamException.
                buffer = Read(fs, this.Faces.Length * vertexidxsize);
                for (int i = 0; i < this.Faces.Length; ++i) { this.Faces[i] = conv(buffer, i * vertexidxsize); }

                // テクスチャ
                int count = ReadCount(fs, 4);
                for (int i = 0; i < count; ++i) { this.TexturePathes.Add(GetString(enc, fs)); }

                // 材質、ボーン、モーフ、表示枠
                this.Materials = new PmxMaterial[ReadCount(fs, 4)];
                for (int i = 0; i < this.Materials.Length; ++i) { this.Materials[i] = new PmxMaterial(fs, enc, texidxsize); }
                this.Bones = new PmxBone[ReadCount(fs, 4)];
                for (int i = 0; i < this.Bones.Length; ++i) { this.Bones[i] = new PmxBone(fs, enc, boneidxsize); }
                this.Morphs = new PmxMorph[ReadCount(fs, 4)];
                for (int i = 0; i < this.Morphs.Length; ++i) { this.Morphs[i] = new PmxMorph(fs, enc, vertexidxsize, boneidxsize, morphidxsize, materialidxsize); }
                this.DisplayFrames = new PmxDisplayFrame[ReadCount(fs, 4)];
                for (int i = 0; i < this.DisplayFrames.Length; ++i) { this.DisplayFrames[i] = new PmxDisplayFrame(fs, enc, boneidxsize, morphidxsize); }

                // 剛体 (関連ボーンの無い剛体は最初の親の無いボーンを基準にする)
                int rootBoneIndex = Math.Max(0, Array.FindIndex(this.Bones, delegate(PmxBone bone) { return bone.Parent < 0; }));
                this.RigidBodies = new PmxRigidBody[ReadCount(fs, 4)];
                for (int i = 0; i < this.RigidBodies.Length; ++i) { this.RigidBodies[i] = new PmxRigidBody(fs, enc, boneidxsize, this.Bones, rootBoneIndex); }
            }
        }

        /// <summary>
        /// <para>Reads a text (int32 byte length, then the bytes).</para>
        /// <para>テキストを読み込む (int32 のバイト長、続いてバイト列)。</para>
        /// </summary>
        public static string GetString(Encoding enc, FileStream fs)
        {
            // A zero length gives an empty string. The length is checked against the remaining
            // bytes before anything is allocated.
            int length = ReadCount(fs, 4);
            return enc.GetString(Read(fs, length));
        }

        /// <summary>
        /// <para>Index reader of 1, 2 or 4 bytes.</para>
        /// <para>1, 2, 4 バイトのインデックス読み出し。</para>
        /// </summary>
        public static IndexConverter GetIndexConverter(int size)
        {
            // 1- and 2-byte indices are signed, so 0xFF and 0xFFFF both read as -1.
            switch (size)
            {
                case 1:
                    return delegate(byte[] buf, int offset) { return (sbyte)buf[offset]; };
                case 2:
                    return delegate(byte[] buf, int offset) { return TypeConverter.ByteArrayToInt16(buf, offset); };
                case 4:
                    return TypeConverter.ByteArrayToInt32;
                default:
                    throw new InvalidDataException("Index size " + size + " is not 1, 2 or 4.");
            }
        }

        /// <summary>
        /// <para>Vertex index reader of 1, 2 or 4 bytes (1 and 2 bytes are unsigned).</para>
        /// <para>1, 2, 4 バイトの頂点インデックス読み出し (1, 2 バイトは符号なし)。</para>
        /// </summary>
        public static IndexConverter GetVertexIndexConverter(int size)
        {
            // For vertices, 1- and 2-byte indices are unsigned (0xFF gives 255). A 4-byte index
            // and any other size take the signed path, and unsupported sizes throw there.
            switch (size)
            {
                case 1:
                    return delegate(byte[] buf, int offset) { return buf[offset]; };
                case 2:
                    return delegate(byte[] buf, int offset) { return TypeConverter.ByteArrayToUInt16(buf, offset); };
                default:
                    return GetIndexConverter(size);
            }
        }

        /// <summary>
        /// <para>Reads the size bytes, or fails at the end of the file.</para>
        /// <para>指定バイト数を読み込む。ファイル末尾に達したら失敗する。</para>
        /// </summary>
        protected static byte[] Read(FileStream fs, int size)
        {
            byte[] buffer = new byte[size];
            // Any short read is taken as a cut file and throws. A size of 0 returns an empty
            // array.
            if (fs.Read(buffer, 0, size) < size)
            {
                throw new EndOfStreamException(fs.Name + " is cut short.");
            }
            return buffer;
        }

        /// <summary>
        /// <para>Reads a count of 1, 2 or 4 bytes that the rest of the file can hold.</para>
        /// <para>残りのファイルに収まる 1, 2, 4 バイトの個数を読み込む。</para>
        /// </summary>
        protected static int ReadCount(FileStream fs, int size)
        {
            byte[] buffer = Read(fs, size);
            // 1- and 2-byte counts are unsigned, and 4-byte counts are signed.
            int count = (size == 1) ? buffer[0] : (size == 2) ? TypeConverter.ByteArrayToUInt16(buffer, 0) : TypeConverter.ByteArrayToInt32(buffer, 0);
            // Rejects negative counts and counts larger than the bytes left after the count
            // itself. This keeps every array sized by a count within the file length. For example,
            // a count of 1000 with 200 bytes left throws.
            if (count < 0 || count > fs.Length - fs.Position)
            {
                throw new InvalidDataException(fs.Name + " is broken.");
            }
            return count;
        }
    }
}
