namespace FaceAndLips {
    // 範囲選択の変更通知メソッドのデリゲート型
	internal delegate void SelectRangeEventHandler(FaceAndLips.SelectRange range);
}
