namespace MD5
{
    /// <summary>The password hash under the name some pages call it by (MD5.MD5.SetMD5).</summary>
    public static class MD5
    {
        public static string SetMD5(string str)
        {
            return global::Common.SetMD5(str);
        }
    }
}
