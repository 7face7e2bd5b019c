namespace FaceAndLips {
    /// <summary>
    /// 表示言語
    /// </summary>
	internal enum Language
	{
		ja = 0
	}
}
