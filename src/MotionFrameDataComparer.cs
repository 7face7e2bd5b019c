/*
 * Orders keyframes by frame number, then by bone name.
 */
namespace FaceAndLips
{
    using System.Collections.Generic;

    public sealed class MotionFrameDataComparer : IComparer<MotionFrameData>
    {
        int IComparer<MotionFrameData>.Compare(MotionFrameData mfdA, MotionFrameData mfdB)
        {
            if (mfdA.frameNumber == mfdB.frameNumber)
            {
                // Equal frames fall back to culture-sensitive name order. Unequal frames sort by
                // frame number alone, so frame 3 precedes frame 10 whatever the names.
                return string.Compare(mfdA.boneName, mfdB.boneName);
            }
            if (mfdA.frameNumber < mfdB.frameNumber)
            {
                return -1;
            }
            return 1;
        }
    }
}
