/*
 * Maps a player error code to a second code by position: a match at index i in ErrorCodes yields
 * the entry at index i in ErrorCodesChinese.
 */
using UnityEngine;

public class VideoErrorCode
{

    public static string[] ErrorCodes = new string[] { "0","2","100","101","102","103","104","105","106","107","108","109","110","111","112","113","114","115","116","117","118","119","120","121","122","123","124","126","127","128","129","130","131","132"};
    public static string[] ErrorCodesChinese = new string[] { "10021","10022", "10023", "10024", "10025", "10026", "10027", "10028", "10029", "10030", "10031", "10032", "10033", "10034", "10035", "10036", "10037", "10038", "10039", "10040", "10041", "10042", "10043", "10044", "10045", "10046", "10047", "10048", "10049", "10050", "10051", "10052","10053" };
    
    public static string GetErrorCode(string code)
    {
        // "-1" is returned when the code is absent, or when its index lies past the end of the
        // shorter second array, as it does for "132" at index 33.
        string res = "-1";
        for (int i = 0; i < ErrorCodes.Length; i++)
        {
            if (ErrorCodes[i] == code && i < ErrorCodesChinese.Length)
            {
                res = ErrorCodesChinese[i];
                return res;
            }
        }
        return res;
    }
}
