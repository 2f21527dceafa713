using System;
using System.Security.Cryptography;

namespace MengerSpongeClipping
{
    /// <summary>
    /// Holds MD5 helpers for the settings file checksum.
    /// </summary>
    public static class HashUtil
    {
        /// <summary>
        /// A single MD5 instance is shared by all callers. ComputeHash on one instance is not
        /// thread-safe, so calls must not overlap.
        /// </summary>
        static MD5 Md5 = MD5.Create();

        /// <summary>
        /// Return a MD5 hash for an array of bytes
        /// </summary>
        /// <param name="array"></param>
        /// <returns></returns>
        public static byte[] ComputeHash(byte[] array)
        {
            return Md5.ComputeHash(array);
        }
        /// <summary>
        /// Convert a hash object to a human readable hash string
        /// </summary>
        /// <param name="hash"></param>
        /// <returns></returns>
        public static string GetHashString(byte[] hash)
        {
            string hashString = string.Empty;
            foreach (byte x in hash)
                hashString += String.Format("{0:x2}", x);
            return hashString;
        }
    }
}
