/*
 * Bit flags for a bone; Inherence (0x0300) includes the InherenceRotate bit (0x0100).
 */
namespace FaceAndLips {
    /// <summary>
    /// ボーンフラグ
    /// </summary>
	[System.Flags]
	internal enum BoneType
	{
		Link = 0x0001,
		Rotate = 0x0002,
		Move = 0x0004,
		Visible = 0x0008,
		IK = 0x0020,
		InherenceRotate = 0x0100,
		Inherence = 0x0300,
		FixedAxis = 0x0400,
		LocalAxis = 0x0800,
		PhyDeformed = 0x2000
	}
}
