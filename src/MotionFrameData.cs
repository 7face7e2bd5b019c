/*
 * Holds one bone's keyframe: its name, frame number, position and rotation, plus an A and B point
 * for each of the X, Y, Z and R channels. MotionFrameDataComparer orders instances by frame
 * number, then by bone name.
 */
namespace FaceAndLips
{
    using System.Drawing;
    using SlimDX;

    public struct MotionFrameData
    {
        public string boneName;
        public uint frameNumber;
        public Vector3 position;
        public Quaternion quaternion;
        public Point interopXA;
        public Point interopXB;
        public Point interopYA;
        public Point interopYB;
        public Point interopZA;
        public Point interopZB;
        public Point interopRA;
        public Point interopRB;
        public MotionFrameData(string _bonename, uint _frameNumber, Vector3 _position, Quaternion _quaternion)
        {
            this.boneName = _bonename;
            this.frameNumber = _frameNumber;
            this.position = _position;
            this.quaternion = _quaternion;
            // Every channel starts with the same A and B points. The Y, Z and R pairs copy the X
            // pair, and because Point is a value type each field holds its own copy.
            this.interopXA = new Point(20, 20);
            this.interopXB = new Point(0x6b, 0x6b);
            this.interopYA = this.interopXA;
            this.interopYB = this.interopXB;
            this.interopZA = this.interopXA;
            this.interopZB = this.interopXB;
            this.interopRA = this.interopXA;
            this.interopRB = this.interopXB;
        }
    }
}
