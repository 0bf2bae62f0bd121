/*
 * Holds app-wide constants: two placeholder tokens for newlines and commas in stored text, and a
 * tolerance value. GetOSVersion builds a human-readable Windows name from Environment.OSVersion.
 * It branches first on the platform family, then on the major number and, for some majors, on the
 * minor number.
 */
using System;

namespace Common
{
    public class Consts
    {
        public static string EnterNewLineChars = "#E#";
        public static string CommaReplaceChars = "#COMMA#";
        public static double ToleranceOfSvg2Xaml = 0.5;

        public static string GetOSVersion()
        {
            // This is the fallback returned when no case below matches, for example a non-Windows
            // platform or Win32NT 6.4.
            string ret = "未识别的操作系统";
            try
            {
                // Environment.OSVersion can report an older version to a process that is not
                // manifested for newer Windows, and the name then follows the reported numbers.
                var os = Environment.OSVersion;
                int majorVersion = os.Version.Major;
                int minorVersion = os.Version.Minor;
                switch (os.Platform)
                {
                    case PlatformID.Win32S:
                        ret = "Windows 3.1";
                        break;
                    case PlatformID.Win32Windows:
                        // The Win32Windows family is told apart only by its minor number: 4.10
                        // gives "Windows 98", and any minor other than 0, 10 or 90 keeps the
                        // fallback.
                        switch (minorVersion)
                        {
                            case 0:
                                ret = "Windows 95";
                                break;
                            case 10:
                                ret = "Windows 98";
                                break;
                            case 90:
                                ret = "Windows Me";
                                break;
                        }

                        break;
                    case PlatformID.Win32NT:
                        // NT names are chosen by major number, and majors 5 and 6 also branch on
                        // minor. For example, 6.1 gives "Windows 7" and 5.2 gives "Windows Server
                        // 2003".
                        switch (majorVersion)
                        {
                            // Any minor number under major 3 maps to the same name.
                            case 3:
                                ret = "Windows NT 3.51";
                                break;
                            case 4:
                                ret = "Windows NT 4.0";
                                break;
                            case 5:
                                switch (minorVersion)
                                {
                                    case 0:
                                        ret = "Windows 2000";
                                        break;
                                    case 1:
                                        ret = "Windows XP";
                                        break;
                                    case 2:
                                        ret = "Windows Server 2003";
                                        break;
                                }

                                break;
                            case 6:
                                switch (minorVersion)
                                {
                                    case 0:
                                        ret = "Windows Vista";
                                        break;
                                    case 1:
                                        ret = "Windows 7";
                                        break;
                                    case 2:
                                        ret = "Windows 8";
                                        break;
                                    case 3:
                                        ret = "Windows 8.1";
                                        break;
                                }

                                break;
                            // Major 10 maps to "Windows 10" whatever the minor number is.
                            case 10:
                                ret = "Windows 10";
                                break;
                        }

                        break;
                    case PlatformID.WinCE:
                        ret = "Windows CE";
                        break;
                }
            }
            catch (Exception)
            {
                // Uses a different text from the default fallback, so a failure while reading the
                // version can be told apart from an unmatched version.
                ret = "无法识别的操作系统";
            }

            return ret;
        }
    }
}
