namespace FaceAndLips {
    /// <summary>
    /// 剛体の物理演算
    /// </summary>
	internal enum DynamicsType
	{
		Static = 0,
		Dynamic = 1,
		StaticDynamic = 2
	}
}
