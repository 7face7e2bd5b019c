/*
 * Morph kinds numbered 0 to 8, with UV1 to UV4 following UV.
 */
namespace FaceAndLips {
    /// <summary>
    /// モーフの種類
    /// </summary>
	internal enum MorphType
	{
		Group = 0,
		Vertex = 1,
		Bone = 2,
		UV = 3,
		UV1 = 4,
		UV2 = 5,
		UV3 = 6,
		UV4 = 7,
		Material = 8
	}
}
