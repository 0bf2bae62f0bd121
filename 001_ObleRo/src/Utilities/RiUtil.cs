/*
 * Exposes one shared Ri table, created with the default values when the type initialises.
 */
using ObleRo.DataStructure;

namespace ObleRo.Utilities
{
    /// <summary>
    /// 所有矩阵计算共用的RI表
    /// </summary>
    public static class RiUtil
    {
        public static readonly Ri RiList = new Ri();
    }
}
