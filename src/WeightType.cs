namespace FaceAndLips {
    /// <summary>
    /// 頂点に影響を受ける骨の数を表す enum
    /// </summary>
	internal enum WeightType
	{
		/// <summary>
		/// BDEF1 is 0, so an unset WeightType means one bone.
		/// </summary>
		BDEF1 = 0, // 1つの骨の影響を受ける, 1,2,4バイトすべて同じ指定
		BDEF2 = 1, // ２つの骨の影響を受ける,                           1,2バイトの指定
		BDEF4 = 2,  // ４つの骨の影響を受ける, ４つすべての骨を指定する
		SDEF = 3 // WeightType指定なしだが、５つ骨を指定している場合に使われる
	}
}
