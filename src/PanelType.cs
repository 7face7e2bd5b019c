/*
 * Expression display frames numbered 0 to 5, with None as 0.
 */
namespace FaceAndLips {
    /// <summary>
    /// 表情の表示枠
    /// </summary>
	internal enum PanelType
	{
		None = 0,
		Base = 1,
		Brow = 2,
		Eyes = 3,
		Mouse = 4,
		Etc = 5
	}
}
