/// <summary>
/// These are static readonly rather than const, so they cannot be used as switch case labels.
/// </summary>
public static class QueryDataType
{
    //查询的数据类型 - 普通
    public static readonly string Default = "DEFAULT";

    //查询的数据类型 - 教育
    public static readonly string Education = "EDUCATION";
}
