public enum in_Out {
	/// <summary>
	/// In = 0, so a default value means moving into the screen.
	/// </summary>
	In,  //移动缩放到屏幕内
	Out  //移动缩放到屏幕外
}
