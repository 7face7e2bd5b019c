namespace FaceAndLips {
    /// <summary>
    /// テキスト音声の種類
    /// </summary>
	internal enum TextVoiceType
	{
	}
}
