namespace FaceAndLips {
    /// <summary>
    /// WavePanel のマウス操作の種別
    /// </summary>
	internal enum ScrollBarControlType
	{
		None = 0,		// なし
		Bar = 1,		// つまみのドラッグ
		LeftArrow = 2,	// 左矢印
		RightArrow = 3,	// 右矢印
		Select = 4		// 範囲選択
	}
}
