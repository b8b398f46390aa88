using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace AvatarProject
{
    /// <summary>
    /// MD5 digests as 32 lower-case hex digits; used to name uploads by their content.
    /// </summary>
    public static class MD5Code
    {
        public static string GetMD5HashFromData(byte[] data)
        {
            using (var md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(data ?? new byte[0]));
            }
        }

        /// <summary>The digest of a file's content, or "" when it cannot be read.</summary>
        public static string GetMD5HashFromFile(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                DebugHelper.LogError("GetMD5HashFromFile: no file " + path);
                return "";
            }
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(path))
            {
                return ToHex(md5.ComputeHash(stream));
            }
        }

        private static string ToHex(byte[] hash)
        {
            var sb = new StringBuilder(hash.Length * 2);
            foreach (var b in hash)
            {
                sb.Append(b.ToString("x2"));
            }
            return sb.ToString();
        }
    }
}
