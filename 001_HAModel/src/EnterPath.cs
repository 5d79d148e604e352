//标示进入应用的方式
public enum EnterPath
{
    /// <summary>
    /// -1 means the launch path has not been set yet.
    /// </summary>
    Default = -1,
    Normal = 1,          //正常进入
    ThirdParty = 2       //第三方启动
}
