namespace FaceAndLips {
    // 「自由な比率で変形」モードにおける、トラックバー変形種別
	internal enum TransformType
	{
		/// <summary>
		/// None is 0, so an unset TransformType value means no transform.
		/// </summary>
		None = 0, 	// なし
		Left = 1,		// 左（始点）
		Right = 2,		// 右（終点）
		Top = 3,		// 上
		Corner = 4,	// さらにコーナーを有する
		LeftEnd = 5,	// 左（始点。移動モードではなく拡大縮小モードの場合）
		RightEnd = 6	// 右（終点。移動モードではなく拡大縮小モードの場合）
	}
}
