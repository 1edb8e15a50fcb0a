using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PowerPointAddIn1.Utils
{
    public static class U
    {
        // One temp path for each URL: a hash of the whole URL, with the extension of the URL's path.
        public static string GetDownloadTempPathFromUrl(string url)
        {
            byte[] hash = SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes(url));
            return Path.Combine(Path.GetTempPath(), "Belrolin" + BitConverter.ToString(hash).Replace("-", "") + Path.GetExtension(new Uri(url).AbsolutePath));
        }
    }
}
