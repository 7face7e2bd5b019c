using System;

namespace FaceAndLips
{
    /// <summary>
    /// <para>Index reader of the size that the PMX header gives (-1 = none).</para>
    /// <para>PMXヘッダで指定されたサイズのインデックス読み出し (-1 = なし)。</para>
    /// </summary>
    internal delegate int IndexConverter(byte[] buf, int offset);

    /// <summary>
    /// <para>Little-endian byte array converter.</para>
    /// <para>リトルエンディアンのバイト列変換。</para>
    /// </summary>
    internal static class TypeConverter
    {
        public static int ByteArrayToInt32(byte[] buf, int offset)
        {
            // Each byte is promoted to int before shifting, and the fourth byte's top bit becomes
            // the sign.
            return buf[offset] | buf[offset + 1] << 8 | buf[offset + 2] << 16 | buf[offset + 3] << 24;
        }

        public static short ByteArrayToInt16(byte[] buf, int offset)
        {
            // The cast keeps the low 16 bits, so a high byte of 0x80 or more gives a negative
            // value.
            return (short)(buf[offset] | buf[offset + 1] << 8);
        }

        public static ushort ByteArrayToUInt16(byte[] buf, int offset)
        {
            return (ushort)(buf[offset] | buf[offset + 1] << 8);
        }

        public static float ByteArrayToSingle(byte[] buf, int offset)
        {
            // GetBytes and ToSingle both use the machine's byte order, so this only reinterprets
            // the 32 bits as a float.
            return BitConverter.ToSingle(BitConverter.GetBytes(ByteArrayToInt32(buf, offset)), 0);
        }
    }
}
