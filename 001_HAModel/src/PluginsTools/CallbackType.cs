namespace PluginsTools {
    /// <summary>
    /// 调用类型（从而获取callbackAction）
    /// </summary>
    public enum CallbackType
    {
        /// <summary>
        /// Default is 0, so an uninitialised CallbackType uses the callbackAction passed to Call.
        /// </summary>
        Default, //使用Call方法传来的callbackAction
        FromServer, //在回掉表中获取回调方法
        FromSimulate //在模拟回掉表中获取回调方法
    }
}
