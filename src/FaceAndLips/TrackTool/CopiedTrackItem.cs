/*
 * Snapshot of a TrackItem for pasting. Points and Position are divided by the zoom at copy time so
 * they can be scaled again at paste time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace FaceAndLips
{
    /// <summary>
    /// 内部クリップボードにコピーしたキーフレーム。位置と形はズーム1のピクセル。
    /// </summary>
    internal sealed class CopiedTrackItem
    {
        public string ItemName;
        public string EnglishName;
        public List<PointF> Points;
        public int Position;
        public int ParentTrackIndex;

        public CopiedTrackItem(TrackItem item, float zoom)
        {
            ItemName = item.ItemName;
            EnglishName = item.EnglishName;
            Points = item.GetPoints(zoom);
            // Banker's rounding: Location.X 5 at zoom 2 gives 2.5, which becomes 2, not 3.
            Position = (int)Math.Round(item.Location.X / zoom, MidpointRounding.ToEven);
            ParentTrackIndex = item.Parent.Index;
        }
    }
}
