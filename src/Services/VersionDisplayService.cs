/*
 * Formats a version string as the major number and a two-digit minor number, so 3.5.1 gives 3.05
 * and 3.12 stays 3.12, while "-" is passed through unchanged.
 */
using System;

namespace SyreRex.Services
{
    public class VersionDisplayService
    {
        public static string VersionDisplay(string version)
        {
            if(version == "-")
            {
                return version;
            }

            Version v = new Version(version);
            string digits = v.Minor.ToString();
            if(digits.Length == 1)
            {
                digits = "0" + digits;
            }
            return $"{v.Major}.{digits}";
        }
    }
}
