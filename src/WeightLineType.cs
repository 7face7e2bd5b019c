namespace FaceAndLips {
    /// <summary>
    /// BDEF の重み付けを示す線の種別
    /// </summary>
	internal enum WeightLineType
	{
		/// <summary>
		/// None is 0, so a default WeightLineType means no weight line.
		/// </summary>
		None = 0,
		Half = 1,
		Five = 2
	}
}
