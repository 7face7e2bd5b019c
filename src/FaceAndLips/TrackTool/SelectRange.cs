/*
 * A rectangle used for the selected span. Right is X + Width, so X 10 with Width 5 gives Right 15.
 * The default value, all zeros, means no selection.
 */
namespace FaceAndLips
{
    /// <summary>
    /// 範囲選択を示す矩形
    /// </summary>
    internal struct SelectRange
    {
        public int X;
        public int Width;
        public int Y;
        public int Height;

        public SelectRange(int x, int width, int y, int height)
        {
            X = x;
            Width = width;
            Y = y;
            Height = height;
        }

        public int Left
        {
            get { return X; }
        }

        public int Right
        {
            get { return X + Width; }
        }
    }
}
