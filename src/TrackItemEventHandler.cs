namespace FaceAndLips {
    // キーフレームの通知メソッドのデリゲート型
	internal delegate void TrackItemEventHandler(FaceAndLips.TrackItem item);
}
