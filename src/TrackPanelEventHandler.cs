namespace FaceAndLips {
    // TrackPanelの変更通知メソッドのデリゲート型
	internal delegate void TrackPanelEventHandler(FaceAndLips.TrackPanel trackpanel);
}
