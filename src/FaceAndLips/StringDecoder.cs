using System.Text;

namespace FaceAndLips
{
    // 埋め込み文字列の復号
    internal static class StringDecoder
    {
        // 各文字を 0x3F で XOR した値を UTF-8 のバイト列として復号する
        public static string Decode( string text )
        {
            var buf = new byte[text.Length];
            for ( int i = 0; i < text.Length; ++i )
            {
                // Only the low 8 bits of each XORed char are kept, one byte per char.
                buf[i] = (byte)( text[i] ^ 0x3F );
            }
            return Encoding.UTF8.GetString( buf );
        }
    }
}
