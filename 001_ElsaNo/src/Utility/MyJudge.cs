namespace ElsaNo.Utility
{
    /// <summary>
    /// 常用判断
    /// </summary>
    public class MyJudge
    {
        /// <summary>
        /// 字符串为 null 或空串时返回 true
        /// </summary>
        public static bool IsNull(string str)
        {
            return string.IsNullOrEmpty(str);
        }
    }
}
