/*
 * Small value types that bundle related data: a track item with its weight and index, the combo
 * box, track bar and numeric box for one property, the panels and item list an undo step refers
 * to, a vsq item's names, position, width, vowel and consonant, and a backup file name with its
 * date. Each constructor only copies its arguments into the fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace FaceAndLips
{
    internal struct MorphingItemData
    {
        public TrackItem Item;
        public float Weight;
        public int Index;

        public MorphingItemData(TrackItem _item, float _weight, int _index)
        {
            Item = _item;
            Weight = _weight;
            Index = _index;
        }
    }

    internal struct PropertyControls
    {
        public ComboBox combobox;
        public TrackBar trackbar;
        public NumericUpDown numericupdown;

        public PropertyControls(ComboBox _combobox, TrackBar _trackbar, NumericUpDown _numericupdown)
        {
            combobox = _combobox;
            trackbar = _trackbar;
            numericupdown = _numericupdown;
        }
    }

    internal struct UndoInfo
    {
        public SequencePanel sequence;
        public TableLayoutPanel flow;
        public Dictionary<string, TrackItemButton> itemlist;
        public RenderPanel pmd;
        public WavePanel wave;

        /// <summary>
        /// Only references are stored: the panels, table and dictionary are shared with their
        /// owner, so later changes to them are visible through this value.
        /// </summary>
        public UndoInfo(SequencePanel _sequence, TableLayoutPanel _flow, Dictionary<string, TrackItemButton> _itemlist, RenderPanel _pmd, WavePanel _wave)
        {
            sequence = _sequence;
            flow = _flow;
            itemlist = _itemlist;
            pmd = _pmd;
            wave = _wave;
        }
    }

    internal struct vsqItemData
    {
        public string Name;
        public string EnglishName;
        public int Position;
        public int Width;
        public string vowel;
        public string consonant;

        public vsqItemData(string _name, string _engname, int _pos, int _width, string _vowel, string _consonant)
        {
            Name = _name;
            EnglishName = _engname;
            Position = _pos;
            Width = _width;
            vowel = _vowel;
            consonant = _consonant;
        }
    }

    internal struct AutoBackupFile
    {
        public string FileName;
        public DateTime Date;

        public AutoBackupFile(string _filename, DateTime _date)
        {
            FileName = _filename;
            Date = _date;
        }
    }
}
