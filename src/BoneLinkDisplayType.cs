namespace FaceAndLips {
    /// <summary>
    /// ボーン表示方法
    /// </summary>
	internal enum BoneLinkDisplayType
	{
		PositionOffset = 0,
		BoneIndex = 1
	}
}
