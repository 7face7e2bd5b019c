/*
 * Reads a PMD model file into the PMX model's collections: header, vertices, faces, materials,
 * bones, IK, morphs, display frames, optional English names, toon texture names and rigid bodies.
 * Each section is read in file order from one stream, so every step depends on the previous one
 * having consumed exactly its bytes. Trailing sections are read only while bytes remain, so
 * shorter files still load.
 */
using System.IO;
using System.Text;

namespace FaceAndLips
{
    /// <summary>
    /// <para>PMD file class. - Reads a PMD model into the PMX classes.</para>
    /// <para>PMDファイルクラス。 - PMD モデルを PMX のクラスに読み込む。</para>
    /// </summary>
    internal sealed class PmdFile : PmxFile
    {
        /// <summary>
        /// Entries stay null when the file ends before its toon texture section.
        /// </summary>
        public string[] ToonFileNames = new string[10];

        /// <summary>
        /// <para>Constructor.</para>
        /// <para>コンストラクタ。</para>
        /// </summary>
        /// <param name="path">
        /// <para>PMD file path.</para>
        /// <para>PMDファイルのパス。</para>
        /// </param>
        public PmdFile(string path)
        {
            Encoding enc = Encoding.GetEncoding(932);

            using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                // ヘッダ
                byte[] buffer = Read(fs, 283);
                // The 283-byte header holds a 3-byte magic, 4 unread bytes, a 20-byte name at
                // offset 7 and a 256-byte comment at offset 27 (27 + 256 = 283).
                if (Encoding.ASCII.GetString(buffer, 0, 3) != "Pmd")
                {
                    throw new InvalidDataException(path + " is not a PMD file.");
                }
                this.Name = GetString(enc, buffer, 7, 20);
                this.Comment = GetString(enc, buffer, 27, 256);

                // 頂点、面
                this.Vertices = new PmxAnalyzableVertex[ReadCount(fs, 4)];
                for (int i = 0; i < this.Vertices.Length; ++i) { this.Vertices[i] = new PmxAnalyzableVertex(fs); }
                this.Faces = new int[ReadCount(fs, 4)];
                // Face indices are 2-byte unsigned values, so a count of 3 reads 6 bytes.
                buffer = Read(fs, this.Faces.Length * 2);
                for (int i = 0; i < this.Faces.Length; ++i) { this.Faces[i] = TypeConverter.ByteArrayToUInt16(buffer, i * 2); }

                // 材質、ボーン
                this.Materials = new PmxMaterial[ReadCount(fs, 4)];
                for (int i = 0; i < this.Materials.Length; ++i) { this.Materials[i] = new PmxMaterial(fs, enc, this.TexturePathes); }
                this.Bones = new PmxBone[ReadCount(fs, 2)];
                for (int i = 0; i < this.Bones.Length; ++i) { this.Bones[i] = new PmxBone(fs, enc); }

                // IK
                int count = ReadCount(fs, 2);
                for (int i = 0; i < count; ++i)
                {
                    // Each IK entry starts with the 2-byte index of its bone, which must be within
                    // Bones; SetIK then reads the rest of the entry.
                    this.Bones[TypeConverter.ByteArrayToUInt16(Read(fs, 2), 0)].SetIK(fs);
                }

                // 表情、表情枠
                this.Morphs = new PmxMorph[ReadCount(fs, 2)];
                for (int i = 0; i < this.Morphs.Length; ++i) { this.Morphs[i] = new PmxMorph(fs, enc); }
                // The morph display list (a 1-byte count of 2-byte entries) is skipped and its
                // data discarded.
                Read(fs, ReadCount(fs, 1) * 2);

                // ボーン枠
                this.DisplayFrames = new PmxDisplayFrame[ReadCount(fs, 1)];
                for (int i = 0; i < this.DisplayFrames.Length; ++i) { this.DisplayFrames[i] = new PmxDisplayFrame(fs, enc); }
                count = ReadCount(fs, 4);
                buffer = Read(fs, count * 3);
                for (int i = 0; i < count; ++i)
                {
                    // Each 3-byte entry has a bone index in its first two bytes and a 1-based
                    // frame number in its third; a frame byte of 1 maps to DisplayFrames[0], while
                    // 0 gives -1 and the entry is dropped.
                    int frame = buffer[i * 3 + 2] - 1;
                    if (0 <= frame && frame < this.DisplayFrames.Length)
                    {
                        this.DisplayFrames[frame].Items.Add(new PmxDisplayFrameItem(DisplayFrameItemType.Bone, TypeConverter.ByteArrayToUInt16(buffer, i * 3)));
                    }
                }

                // 英語名 (ベース表情を除く)
                if (fs.Position < fs.Length && Read(fs, 1)[0] == 1)
                {
                    // A flag byte of 1 marks the English section; its header is a 20-byte name and
                    // a 256-byte comment.
                    buffer = Read(fs, 276);
                    this.EnglishName = GetString(enc, buffer, 0, 20);
                    this.EnglishComment = GetString(enc, buffer, 20, 256);
                    foreach (PmxBone bone in this.Bones) { bone.EnglishName = GetString(enc, Read(fs, 20), 0, 20); }
                    // Starts at 1 because the file stores no English name for the first morph,
                    // which keeps its default.
                    for (int i = 1; i < this.Morphs.Length; ++i) { this.Morphs[i].EnglishName = GetString(enc, Read(fs, 20), 0, 20); }
                    foreach (PmxDisplayFrame frame in this.DisplayFrames) { frame.EnglishName = GetString(enc, Read(fs, 50), 0, 50); }
                }

                // トゥーンテクスチャ
                if (fs.Position < fs.Length)
                {
                    buffer = Read(fs, 1000);
                    // Ten fixed 100-byte names fill the 1000-byte block.
                    for (int i = 0; i < 10; ++i) { this.ToonFileNames[i] = GetString(enc, buffer, i * 100, 100); }
                }

                // 剛体
                this.RigidBodies = new PmxRigidBody[(fs.Position < fs.Length) ? ReadCount(fs, 4) : 0];
                for (int i = 0; i < this.RigidBodies.Length; ++i) { this.RigidBodies[i] = new PmxRigidBody(fs, enc); }
            }
        }

        /// <summary>
        /// <para>Reads a fixed-size text, cut at the first 0 byte.</para>
        /// <para>固定長テキストを最初の 0 バイトまで読み込む。</para>
        /// </summary>
        public static string GetString(Encoding enc, byte[] buf, int offset, int length)
        {
            // Searches only within the field, so a zero byte at offset 12 in a 20-byte field at
            // offset 7 decodes 5 bytes; without a zero the whole field is decoded.
            int end = System.Array.IndexOf(buf, (byte)0, offset, length);
            return enc.GetString(buf, offset, ((end < 0) ? offset + length : end) - offset);
        }
    }
}
