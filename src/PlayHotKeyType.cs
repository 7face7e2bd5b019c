namespace FaceAndLips {
    /// <summary>
    /// 再生ホットキーの種別
    /// </summary>
	internal enum PlayHotKeyType
	{
		Play = 0,		// マーカーから最後まで
		Current = 1,	// マーカーから音声のみ
		Previous = 2,	// マーカーの前の1秒
		Range = 3,		// 選択範囲
		Future = 4		// マーカーの後の1秒
	}
}
