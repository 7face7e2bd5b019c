namespace FaceAndLips {
    /// <summary>
    /// 表示枠アイテムの種類
    /// </summary>
	internal enum DisplayFrameItemType
	{
		Bone = 0,
		Morph = 1
	}
}
