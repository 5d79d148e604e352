using System;

namespace PluginsTools {
    /// <summary>
    /// Every Call overload that takes a callback returns a call index. The same index is handed
    /// back as the long argument of the callback, so results can be matched to requests.
    /// </summary>
    public interface IVideoSDKHelper
    {
        /// <summary>
        /// 初始化 
        /// </summary>
        void Init();

        /// <summary>
        /// 通过反射调用共享库的接口，以异步方式通过回调获得结果。
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <param name="callbackAction">请求回调</param>
        /// <param name="args">调用参数</param>
        /// <returns>请求索引（用户调用CancelCall用到）。</returns>
        long Call(string methodName, Action<string, long> callbackAction, params object[] args);

        /// <summary>
        /// 调用共享库的接口，获取与服务器交互的数据。
        /// </summary>
        /// <param name="methodName"></param>
        /// <param name="callbackActions">请求回调</param>
        /// <param name="args">调用参数</param>
        /// <returns>请求索引（用户调用CancelCall用到）。</returns>
        long Call(string methodName, Action<string, long>[] callbackActions, params object[] args);

        /// <summary>
        /// 通过反射调用共享库的接口，以异步方式通过回调获得结果。(带额外参数)
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <param name="callbackAction">请求回调（callbackAction(string result, long callIndex, object userData)）</param>
        /// <param name="userData">额外参数</param>
        /// <param name="args">调用参数</param>
        /// <returns>请求索引（用户调用CancelCall用到）</returns>
        long Call(string methodName, Action<string, long, object> callbackAction, object userData, params object[] args);

        /// <summary>
        /// Same as the userData overload above, with an extra isSafe flag placed before args.
        /// </summary>
        long Call(string methodName, Action<string, long, object> callbackAction, object userData, bool isSafe,params object[] args);

        /// <summary>
        /// 通过反射调用共享库的接口，异步，不带回调的方式。
        /// </summary>
        /// <param name="methodName">方法名</param>
        /// <param name="args">调用参数</param>
        void Call(string methodName, params object[] args);

        /// <summary>
        /// 通过反射调用共享库的静态接口，异步，不带回调的方式。
        /// </summary>
        /// <param name="methodName">（Dll中）静态类.方法名</param>
        /// <param name="args">交给静态方法的参数</param>
        void CallStatic(string methodName, params object[] args);

        /// <summary>
        /// 调用共享库的接口，以同步方式获得结果。
        /// </summary>
        /// <typeparam name="T">期待收到返回类型</typeparam>
        /// <param name="methodName">方法名</param>
        /// <param name="args">调用参数</param>
        /// <returns></returns>
        T CallSync<T>(string methodName, params object[] args);
    }
}
