namespace FaceAndLips {
    /// <summary>
    /// WavePanel のスクロールバー上のマウス位置
    /// </summary>
	internal enum ScrollBarOverType
	{
		None = 0,
		Bar = 1,
		LeftArrow = 2,
		RightArrow = 3
	}
}
