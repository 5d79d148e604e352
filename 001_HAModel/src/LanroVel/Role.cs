/*
 * Credit roles coded 1001 to 1009 in sequence, with Other set apart at 1099, so casting any code
 * from 1010 to 1098 yields no named member.
 */
namespace LanroVel
{

    public enum Role
    {
        /** 导演 = 1001 */
        Director = 1001,
        /** 主演 = 1002 */
        Starring = 1002,
        /** 配角 = 1003 */
        OrdinaryActors = 1003,
        /** 编剧 = 1004 */
        Screenwriter = 1004,
        /** 旁白 = 1005 */
        Narrator = 1005,
        /** 配音 = 1006 */
        Dubbing = 1006,
        /** 原著 = 1007 */
        OriginalAuthor = 1007,
        /** 主持 = 1008 */
        Host = 1008,
        /** 嘉宾 = 1009 */
        Guests = 1009,
        /** 其它 = 1099 */
        Other = 1099
    }
}
