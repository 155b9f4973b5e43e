/*
 * Gives the attachment and mail view models a checksum and a content-sniffed MIME type for raw
 * bytes. Checksums hash the bytes with the HashAlgorithm property and format them as hyphenated
 * hex. MIME detection passes at most MimeSampleSize leading bytes to urlmon's FindMimeFromData and
 * falls back to DefaultMimeType. Both static fields are shared by every instance.
 */
using _prironor.ApplicationExtensions.Logging;
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace _prironor.OutlookIntegration.Services
{
    public class FileHandler
    {
        public static int MimeSampleSize = 256;
        public static string DefaultMimeType = "application/octet-stream";

        private ILogger logger;
        private HashAlgorithm algorithm;

        public FileHandler(ILogger logger)
        {
            if (logger == null)
                throw new ArgumentNullException("logger");

            this.logger = logger;
            // An unkeyed SHA-1, so the same bytes give the same checksum in every FileHandler.
            HashAlgorithm = SHA1.Create();
        }

        public string ComputeCheckSum(byte[] byteArray)
        {
            // A SHA-1 result of 20 bytes becomes 20 uppercase hex pairs joined by 19 hyphens, such
            // as "0A-FF-…", 59 characters in all.
            return BitConverter.ToString(HashAlgorithm.ComputeHash(byteArray));
        }

        [DllImport("urlmon.dll", CharSet = CharSet.Unicode, ExactSpelling = true, SetLastError = false)]
        private static extern Int32 FindMimeFromData(
            IntPtr pBC,
            [MarshalAs(UnmanagedType.LPWStr)] string pwzUrl,
            [MarshalAs(UnmanagedType.LPArray, ArraySubType = UnmanagedType.I1, SizeParamIndex = 3)] byte[] pBuffer,
            Int32 cbSize,
            [MarshalAs(UnmanagedType.LPWStr)] string pwzMimeProposed,
            int dwMimeFlags,
            out IntPtr ppwzMimeOut,
            int dwReserved);

        public string DetectMimeType(byte[] byteArray, string filename)
        {
            return GetMimeFromBytes(byteArray);
        }

        /// <summary>
        /// The property is public and settable, so ComputeCheckSum uses whichever algorithm
        /// instance is set at the time of the call.
        /// </summary>
        public HashAlgorithm HashAlgorithm
        {
            get;
            set;
        }

        public static string GetMimeFromBytes(byte[] data)
        {
            // Any exception inside the try block, including one from the native call, becomes
            // DefaultMimeType, so this method never throws.
            try
            {
                IntPtr mimeOut;
                // Only a prefix is sniffed. A 1000-byte array passes 256 bytes, a 100-byte array
                // passes all 100, and null passes 0.
                var sampleSize = Math.Min(data != null ? data.Length : 0, FileHandler.MimeSampleSize);
                FindMimeFromData(IntPtr.Zero, null, data, sampleSize, null, 0, out mimeOut, 0);
                IntPtr mimeType = mimeOut;
                // For a zero pointer, PtrToStringUni returns null and FreeCoTaskMem does nothing,
                // so the default type is returned. Otherwise the native string is freed once it
                // has been copied.
                var mime = Marshal.PtrToStringUni(mimeType);
                Marshal.FreeCoTaskMem(mimeType);
                return mime ?? DefaultMimeType;
            }
            catch
            {
                return DefaultMimeType;
            }
        }
    }
}
