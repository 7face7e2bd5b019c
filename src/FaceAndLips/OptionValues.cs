using System.Collections.Generic;
using System.Drawing;

namespace FaceAndLips
{
    internal sealed class OptionValues
    {
        public int ItemWidth;
        public int ItemWeight;
        public List<Point> Keyframes;
        public Dictionary<string, string> HotKeys;
        public Dictionary<string, PlayHotKeyType> PlayHotKeys;
        public Dictionary<string, int> TracksForItem;
        public bool AutoBackup;
        public int AutoBackupDuration;
        public int AutoBackupCount;
        public Language Language;

        public OptionValues()
        {
            ItemWidth = 15;
            ItemWeight = 100;
            Keyframes = new List<Point>(4);
            Keyframes.Add(new Point(0, 0));
            Keyframes.Add(new Point(5, 100));
            Keyframes.Add(new Point(10, 100));
            Keyframes.Add(new Point(15, 0));
            HotKeys = new Dictionary<string, string>();
            HotKeys.Add(StringDecoder2.Decode("~"), StringDecoder2.Decode("Ü¾½"));
            HotKeys.Add(StringDecoder2.Decode("v"), StringDecoder2.Decode("Ü¾»"));
            HotKeys.Add(StringDecoder2.Decode("j"), StringDecoder2.Decode("Ü¾¹"));
            HotKeys.Add(StringDecoder2.Decode("z"), StringDecoder2.Decode("Ü¾·"));
            HotKeys.Add(StringDecoder2.Decode("p"), StringDecoder2.Decode("Ü¾µ"));
            PlayHotKeys = new Dictionary<string, PlayHotKeyType>();
            PlayHotKeys.Add(StringDecoder2.Decode("l"), PlayHotKeyType.Play);
            PlayHotKeys.Add(StringDecoder2.Decode("{"), PlayHotKeyType.Current);
            PlayHotKeys.Add(StringDecoder2.Decode("e"), PlayHotKeyType.Previous);
            PlayHotKeys.Add(StringDecoder2.Decode("g"), PlayHotKeyType.Range);
            PlayHotKeys.Add(StringDecoder2.Decode("|"), PlayHotKeyType.Future);
            TracksForItem = new Dictionary<string, int>();
            TracksForItem.Add(StringDecoder2.Decode("Ü¾½"), 1);
            TracksForItem.Add(StringDecoder2.Decode("Ü¾»"), 1);
            TracksForItem.Add(StringDecoder2.Decode("Ü¾¹"), 1);
            TracksForItem.Add(StringDecoder2.Decode("Ü¾·"), 1);
            TracksForItem.Add(StringDecoder2.Decode("Ü¾µ"), 1);
            TracksForItem.Add(StringDecoder2.Decode("zFZL"), 3);
            TracksForItem.Add(StringDecoder2.Decode("rPJLZ"), 2);
            TracksForItem.Add(StringDecoder2.Decode("}MPH"), 4);
            TracksForItem.Add(StringDecoder2.Decode("zK\\"), 5);
            AutoBackup = true;
            AutoBackupDuration = 30;
            AutoBackupCount = 3;
            this.Language = Language.ja;
        }

        public OptionValues(int _width, int _weight, Point _left, Point _right, Dictionary<string, string> _hotkeys, Dictionary<string, PlayHotKeyType> _playhotkeys, Dictionary<string, int> _tracksForItem, bool _autoBackup, int _autoBackupDuration, int _autoBackupCount)
        {
            ItemWidth = _width;
            ItemWeight = _weight;
            Keyframes = new List<Point>(4);
            Keyframes.Add(new Point(0, 0));
            Keyframes.Add(_left);
            Keyframes.Add(_right);
            Keyframes.Add(new Point(_width, 0));
            HotKeys = _hotkeys;
            PlayHotKeys = _playhotkeys;
            TracksForItem = _tracksForItem;
            AutoBackup = _autoBackup;
            AutoBackupDuration = _autoBackupDuration;
            AutoBackupCount = _autoBackupCount;
        }
    }
}
