public enum PreLoadReqState {
    /// <summary>
    /// IsDirty is -1, below NoRequest (0), so a numeric "not yet requested" check (value &lt;= 0)
    /// covers both.
    /// </summary>
    IsDirty =-1,   //脏了
    NoRequest = 0,  //未请求
    Reqesting = 1,  //正在请求
    RequestEnd = 2  //请求结束
}
