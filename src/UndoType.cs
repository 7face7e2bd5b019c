namespace FaceAndLips {
    /// <summary>
    /// undobuffer バッファの種別
    /// </summary>
	internal enum UndoType
	{
		/// <summary>
		/// PmdFile is the zero value, so a default UndoType equals PmdFile.
		/// </summary>
		PmdFile = 0,		// Mmdファイル
        WaveFile = 1,       // Wavファイル
        TrackBaseItem = 2,  // TrackBaseItem
        Sequence = 3        // シーケンス
	}

}
