/*
 * Holds the option values, either as built-in defaults or assembled from given parts. Both
 * constructors build Keyframes as four points whose first is (0,0) and whose last lies at y = 0,
 * so the item curve starts and ends at zero. HotKeys maps keys to item names, PlayHotKeys maps
 * keys to playback actions, and TracksForItem maps item names to a track number.
 */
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
            // Default curve over the default width of 15: it rises from 0 to 100 by x = 5, holds
            // 100 until x = 10 and falls back to 0 at x = 15; its peak equals the default
            // ItemWeight of 100.
            Keyframes = new List<Point>(4);
            Keyframes.Add(new Point(0, 0));
            Keyframes.Add(new Point(5, 100));
            Keyframes.Add(new Point(10, 100));
            Keyframes.Add(new Point(15, 0));
            // The five HotKeys values are the same strings as the first five TracksForItem keys,
            // so each hot-key item maps to track 1.
            HotKeys = new Dictionary<string, string>();
            HotKeys.Add(StringDecoder.Decode("~"), StringDecoder.Decode("Ü¾½"));
            HotKeys.Add(StringDecoder.Decode("v"), StringDecoder.Decode("Ü¾»"));
            HotKeys.Add(StringDecoder.Decode("j"), StringDecoder.Decode("Ü¾¹"));
            HotKeys.Add(StringDecoder.Decode("z"), StringDecoder.Decode("Ü¾·"));
            HotKeys.Add(StringDecoder.Decode("p"), StringDecoder.Decode("Ü¾µ"));
            PlayHotKeys = new Dictionary<string, PlayHotKeyType>();
            // Each PlayHotKeyType value used here gets exactly one key.
            PlayHotKeys.Add(StringDecoder.Decode("l"), PlayHotKeyType.Play);
            PlayHotKeys.Add(StringDecoder.Decode("{"), PlayHotKeyType.Current);
            PlayHotKeys.Add(StringDecoder.Decode("e"), PlayHotKeyType.Previous);
            PlayHotKeys.Add(StringDecoder.Decode("g"), PlayHotKeyType.Range);
            PlayHotKeys.Add(StringDecoder.Decode("|"), PlayHotKeyType.Future);
            TracksForItem = new Dictionary<string, int>();
            TracksForItem.Add(StringDecoder.Decode("Ü¾½"), 1);
            TracksForItem.Add(StringDecoder.Decode("Ü¾»"), 1);
            TracksForItem.Add(StringDecoder.Decode("Ü¾¹"), 1);
            TracksForItem.Add(StringDecoder.Decode("Ü¾·"), 1);
            TracksForItem.Add(StringDecoder.Decode("Ü¾µ"), 1);
            // The four remaining items get tracks 3, 2, 4 and 5, one each.
            TracksForItem.Add(StringDecoder.Decode("zFZL"), 3);
            TracksForItem.Add(StringDecoder.Decode("rPJLZ"), 2);
            TracksForItem.Add(StringDecoder.Decode("}MPH"), 4);
            TracksForItem.Add(StringDecoder.Decode("zK\\"), 5);
            AutoBackup = true;
            AutoBackupDuration = 30;
            AutoBackupCount = 3;
            this.Language = Language.ja;
        }

        /// <summary>
        /// The first and last keyframes are fixed at (0,0) and (_width,0); only the two middle
        /// points come from the caller. Example: width 20 with left (6,80) and right (14,80) gives
        /// (0,0), (6,80), (14,80), (20,0). The three dictionaries are kept by reference, not
        /// copied.
        /// </summary>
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
