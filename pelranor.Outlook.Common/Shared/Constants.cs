namespace pelranor.Outlook.Common.Shared
{
    public static class Constants
    {
        /// <summary>
        /// Extra entropy for protecting the encryption keys with DPAPI.
        /// </summary>
        public static readonly byte[] s_aditionalEntropy = { 0x70, 0x65, 0x6C, 0x72, 0x61, 0x6E, 0x6F, 0x72, 0x4F, 0x75, 0x74, 0x6C, 0x6F, 0x6F, 0x6B };
    }
}
