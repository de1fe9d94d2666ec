// Stand-in for SMART.Web.Tool.str, the string and file-name utilities of the maker's web library
// (SMART.Web), with the members the pages call.
using System;
using System.Text;

namespace SMART.Web.Tool
{
    public class str
    {
        private static readonly Random random = new Random();

        /// <summary>True when tag occurs in tags (callers wrap both in separators for a whole-code test).</summary>
        public bool IsTagStringInTagString(string tag, string tags)
        {
            return tags.IndexOf(tag, StringComparison.Ordinal) >= 0;
        }

        /// <summary>The file's extension without the dot ("" when it has none).</summary>
        public string GetFileType(string fileName)
        {
            string name = GetFileName(fileName);
            int index = name.LastIndexOf('.');
            return index < 0 ? "" : name.Substring(index + 1);
        }

        /// <summary>A random number from min up to (not including) max.</summary>
        public int GetRandomInt(int min, int max)
        {
            lock (random)
            {
                return random.Next(min, max);
            }
        }

        /// <summary>Base64 of the text's UTF-8 bytes.</summary>
        public string EncodeBase64(string source)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(source));
        }

        /// <summary>The last part of a path written with / or \.</summary>
        public string GetFileName(string path)
        {
            return path.Substring(path.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
        }

        /// <summary>The file name without its extension.</summary>
        public string GetSimpleFileName(string path)
        {
            string name = GetFileName(path);
            int index = name.LastIndexOf('.');
            return index < 0 ? name : name.Substring(0, index);
        }
    }
}
