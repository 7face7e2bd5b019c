namespace FaceAndLips {
    /// <summary>
    /// 剛体の形状
    /// </summary>
	internal enum RigidFigureType
	{
		Sphere = 0,
		Box = 1,
		Capsule = 2
	}
}
