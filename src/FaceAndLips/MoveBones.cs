/*
 * Holds three rotations, for the left eye, the right eye and both eyes, each starting as the
 * identity so nothing is turned.
 */
using SlimDX;

namespace FaceAndLips
{
    internal sealed class MoveBones
    {
        public Quaternion LeftEye;
        public Quaternion RightEye;
        public Quaternion BothEyes;

        public MoveBones()
        {
            LeftEye = Quaternion.Identity;
            RightEye = Quaternion.Identity;
            BothEyes = Quaternion.Identity;
        }
    }
}
