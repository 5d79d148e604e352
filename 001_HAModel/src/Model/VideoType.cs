namespace Model
{
    /// <summary>
    /// 视频类型
    /// </summary>
    public enum VideoType
    {
        /// <summary>
        /// Movie = 0, so an unset VideoType reads as Movie.
        /// </summary>
        Movie,
        Drama
    }
    
}
