using System;

namespace Mars.Common.Tools
{
    public static class OSVersionUtils
    {
        /// <summary>
        /// Windows XP is NT 5.1, and 5.2 for its 64-bit edition.
        /// </summary>
        public static bool IsWinXp
        {
            get
            {
                var os = Environment.OSVersion;
                return os.Platform == PlatformID.Win32NT && os.Version.Major == 5 && os.Version.Minor >= 1;
            }
        }
    }
}
