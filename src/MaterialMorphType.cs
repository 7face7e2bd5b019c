namespace FaceAndLips {
    /// <summary>
    /// 材質モーフの計算方法
    /// </summary>
	internal enum MaterialMorphType
	{
		Multiple = 0,
		Adding = 1
	}
}
