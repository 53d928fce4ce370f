/*
 * Static helpers for '|'-separated value lists, SQL IN and OR fragments, text padding in which
 * characters above code 256 count as two columns, sorting and searching string arrays, and turning
 * one DataTable column into a string array.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;

namespace ElsaNo.Temp
{
    public class Temp
    {
        /// <summary>
        /// Adds childStr to the '|'-separated mainStr only if it is not already an item. A childStr
        /// that MyJudge.IsNull reports is ignored, and one for mainStr is replaced outright. With
        /// "a|b", adding "b" leaves it unchanged and adding "c" gives "a|b|c".
        /// </summary>
        public static void GetDistinctStr(ref string mainStr, string childStr)
        {
            if (ElsaNo.Utility.MyJudge.IsNull(childStr)) return;
            if (ElsaNo.Utility.MyJudge.IsNull(mainStr))
            {
                mainStr = childStr;
            }
            else
            {
                // Items are compared exactly and case-sensitively.
                string[] strs = mainStr.Split('|');
                for (int i = 0; i < strs.Length; i++)
                {
                    if (strs[i] == childStr)
                        return;
                }
                mainStr += "|" + childStr;
            }
        }

        /// <summary>
        /// 返回: 'str1','str2'...
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string List2WhereInStr(string[] list)
        {
            // Quotes each item, doubles its single quotes, treats null as empty and joins with
            // commas. The leading comma is removed at the end, so {a, O'k} gives 'a','O''k'.
            if (list == null || list.Length == 0)
                return "";
            string str = "";
            for (int i = 0; i < list.Length; i++)
                str = string.Format("{0},'{1}'", str, (list[i] ?? "").Replace("'", "''"));
            return str.Remove(0, 1);
        }

        /// <summary>
        ///  返回: key=var1 or key=var2
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string List2WhereOrStr(string[] list,string key)
        {
            // An empty list gives the always-true " 1=1 ". Otherwise the leading " or" is removed,
            // so key ID with {1, 2} gives " ID='1' or ID='2'".
            if (list == null || list.Length == 0)
                return " 1=1 ";
            string str = "";
            for (int i = 0; i < list.Length; i++)
                str = string.Format("{0} or {1}='{2}'", str, key, (list[i] ?? "").Replace("'", "''"));
            return str.Remove(0, 3);
        }

        #region 得到字符串的显示长度
        /// <summary>
        /// 得到字符串的显示长度
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string GetSpace(int length)
        {
            return "".PadLeft(length, ' ');
        }

        /// <summary>
        /// 得到字符串的显示长度(汉字需占两位)
        /// </summary>
        /// <param name="old"></param>
        /// <returns></returns>
        public static string GetSpace(string old)
        {
            // Two spaces for each character above code 256 and one for the rest, so "a中" gives
            // three spaces. Code 256 itself counts as one.
            if (old == null) old = "";
            string str = "";
            for (int i = 0; i < old.Length; i++)
            {
                char s = old[i];
                if (s > 256)
                    str += "  ";
                else
                    str += " ";
            }
            return str;
        }
        /// <summary>
        /// 获得字符串的视觉长度,双字符双计数
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static int GetStringLength(string str)
        {
            // Same width rule, returned as a count, so "ab中" gives 4.
            if (str == null) str = "";
            int length = str.Length;
            for (int i = 0; i < str.Length; i++)
            {
                char s = str[i];
                if (s > 256)
                    length += 1;
            }
            return length;
        }

        /// <summary>
        /// 右侧补空格(视觉上对齐)
        /// </summary>
        /// <param name="str"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string PadRightChi(string str, int length)
        {
            // Pads on the right up to the visual width. ("中", 4) measures 2 and gets two spaces
            // added; text already at or over the length is returned unchanged.
            int len = GetStringLength(str);
            if (len >= length) return str;
            return str + "".PadRight(length - len, ' ');
        }
        #endregion

        #region 根据关键业务控件重新排序
        /// <summary>
        /// 业务数组排序
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public static string[] SortList(string[] list)
        {
            // Sorts a copy with the default comparer, then writes the sorted values back into the
            // caller's array. That same array is modified in place and returned.
            if (list == null) return null;
            ArrayList li = new ArrayList();
            li.AddRange(list);
            li.Sort();
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = li[i].ToString();
            }
            return list;
        }

        /// <summary>
        /// 在列表中查找前缀
        /// </summary>
        /// <param name="list"></param>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string StrInList(string[] list, string str)
        {
            // Returns the first item that starts with str, or "" when none does. An empty str
            // matches the first item.
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i].IndexOf(str) == 0) return list[i];
            }
            return "";
        }

        /// <summary>
        /// Exact, case-sensitive comparison.
        /// </summary>
        public static bool IsStrInList(string[] list, string str)
        {
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i] == str) return true;
            }
            return false;
        }
        #endregion

        public static string[] DataTable2ListStr(DataTable dt, string keyCol)
        {
            return DataTable2ListStr(dt, keyCol, false);
        }
        public static string[] DataTable2ListStr(DataTable dt, string keyCol, bool isAllowNull)
        {
            // With isAllowNull the array gets one extra empty entry at the end, so 3 rows give 4
            // items. DBNull cells become "".
            int length = dt.Rows.Count;
            if(isAllowNull)length++;
            string[] list = new string[length];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                list[i] = dt.Rows[i][keyCol].ToString();
            }
            if(isAllowNull)list[length - 1] = "";
            return list;
        }
         public static string[] DataTable2ListStr(DataTable dt, string keyCol,string msg1, bool isAllowNull)
        {
            int length = dt.Rows.Count;
            if(isAllowNull)length++;
            string[] list = new string[length];
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // Each entry is the key value and the msg1 value joined by '|', such as "01|Name".
                list[i] = dt.Rows[i][keyCol].ToString() + "|" + dt.Rows[i][msg1].ToString();
            }
            if (isAllowNull) list[length - 1] = "";
            return list;
        }
    }
}
