using System;
using System.Threading;

namespace Common.Utilities
{
    public class LanguageHelper
    {
        /// <summary>
        /// 判断当前设备的语言是否是中文
        /// </summary>
        public static bool IsZhLanguage()
        {
            // StartsWith also answers for a name shorter than two characters, such as the
            // invariant culture's empty name.
            if (Thread.CurrentThread.CurrentCulture.Name.ToLower().StartsWith("zh"))
                return true;
            return false;
        }
    }
}
