/*
 * Looks up an IdTextPair in a list by its Id and returns that entry's Text or Prefix.
 */
using System.Collections.Generic;

using ObleRo.Common;

namespace Common.Utilities
{
    /// <summary>
    /// 提供根据ID查找Text文本的方法
    /// </summary>
    public class SearchHelper
    {
        /// <summary>
        /// 根据ID查找Text文本
        /// </summary>
        public static string GetTextById(List<IdTextPair> itps, string id)
        {
            // A null or empty list gives null, the same result as an id with no match.
            if (itps == null || itps.Count <= 0)
                return null;
            foreach (IdTextPair itp in itps)
            {
                // The first entry whose Id equals id wins, so later entries with the same Id are
                // never read.
                if (itp.Id.Equals(id))
                    return itp.Text;
            }
            return null;
        }

        /// <summary>
        /// 根据ID查找栏目前缀
        /// </summary>
        public static string GetPrefixById(List<IdTextPair> itps, string id)
        {
            if (itps == null || itps.Count <= 0)
                return null;
            foreach (IdTextPair itp in itps)
            {
                if (itp.Id.Equals(id))
                    return itp.Prefix;
            }
            return null;
        }
    }
}
