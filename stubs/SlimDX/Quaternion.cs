// Stand-in for SlimDX's Quaternion: only the members FaceAndLips calls.
namespace SlimDX
{
    public struct Quaternion
    {
        public float X, Y, Z, W;

        public static readonly Quaternion Identity = new Quaternion(0f, 0f, 0f, 1f);

        public Quaternion(float x, float y, float z, float w)
        {
            X = x;
            Y = y;
            Z = z;
            W = w;
        }
    }
}
