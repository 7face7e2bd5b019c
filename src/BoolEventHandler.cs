namespace FaceAndLips {
    // 真偽値の通知メソッドのデリゲート型
	internal delegate void BoolEventHandler(bool flag);
}
