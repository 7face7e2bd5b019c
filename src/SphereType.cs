/*
 * Sphere modes numbered 0 to 3, Disable being the zero value.
 */
namespace FaceAndLips {
    /// <summary>
    /// スフィアモード
    /// </summary>
	internal enum SphereType
	{
		Disable = 0,
		Multiple = 1,
		Adding = 2,
		SubTexture = 3
	}
}
