namespace FaceAndLips {
    // シーケンスパネルのマウス操作の種別
	internal enum OperationType
	{
		None = 0,			// なし
		MouseDowned = 1,	// キーフレームの移動
		Transforming = 2,	// キーフレームの変形
		RangeSelecting = 3,	// 範囲選択
		PanelMoving = 4,	// 表示位置の移動
		AddPoint = 5		// ポイントの追加
	}
}
