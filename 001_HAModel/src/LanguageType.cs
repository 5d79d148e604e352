/** 支持的语言类型 */
public enum LanguageType
{
    /// <summary>
    /// The explicit values 0 and 1 fix the number of each language.
    /// </summary>
    Chinese = 0,
    English = 1
}
