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
            // Substring(0,2) throws when the culture name is shorter than two characters, as with
            // the invariant culture's empty name.
            if (Thread.CurrentThread.CurrentCulture.Name.Substring(0,2).ToLower().Equals("zh"))
                return true;
            return false;
        }
    }
}
