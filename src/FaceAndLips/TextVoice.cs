/*
 * Holds one text with its TextVoiceType and a float length, set by the constructor into public
 * fields.
 */
namespace FaceAndLips
{
    internal sealed class TextVoice
    {
        public string Text;
        public TextVoiceType Type;
        public float Length;

        public TextVoice(string _text, TextVoiceType _type, float _length)
        {
            Text = _text;
            Type = _type;
            Length = _length;
        }
    }
}
