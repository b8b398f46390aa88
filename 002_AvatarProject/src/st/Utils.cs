/*
 * Converts a char array holding C-style text into a string, stopping at the first zero character.
 */
namespace st
{
    using System;
    using System.Text;
    using UnityEngine;
    using DG.Tweening;


    class utils
    {
        //转化char[]到string
        public static string cstr2string(char[] cstr)
        {
            // With no zero character, the whole array is used.
            int msgLen = cstr.Length;
            for (int i = 0; i < cstr.Length; ++i)
            {
                var data = cstr[i];
                var strData = Convert.ToInt32(data);
                // A zero at index i ends the text, so {'a','b','\0','c'} gives "ab".
                if (strData == 0)
                {
                    msgLen = i;
                    break;
                }
            }

            // An empty array or a leading zero gives "" without building a string.
            if (msgLen > 0)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(cstr, 0, msgLen);
                var str = sb.ToString();
                return str;
            }

            return "";
        }
    }
}
