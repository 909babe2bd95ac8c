/*
 * Computes MD5 digests of raw bytes or of Base64-decoded text and returns them as lowercase hex
 * with no separators, so always 32 characters for any input.
 */
using System;
using System.Security.Cryptography;

namespace SubPlugin.Utils
{
    public static class FileUtils
    {
        public static string CalculateMd5FromBase64(string base64String)
        {
            return CalculateMd5(Convert.FromBase64String(base64String));
        }

        public static string CalculateMd5(byte[] payload)
        {
            using (var md5 = MD5.Create())
            {
                var hash = BitConverter.ToString(md5.ComputeHash(payload)).Replace("-", "");
                return hash.ToLowerInvariant();
            }
        }
    }
}
