namespace FaceAndLips {
    // 整数値の通知メソッドのデリゲート型
	internal delegate void IntEventHandler(int value);
}
