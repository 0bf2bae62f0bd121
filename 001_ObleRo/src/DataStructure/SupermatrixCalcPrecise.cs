namespace ObleRo.DataStructure
{
    /// <summary>
    /// 计算精度
    /// </summary>
    public enum SupermatrixCalcPrecise
    {
        /// <summary>
        /// 低
        /// </summary>
        Low=0,
        /// <summary>
        /// 中
        /// </summary>
        Middle=1,
        /// <summary>
        /// 高
        /// </summary>
        High=2,
        /// <summary>
        /// 超高
        /// </summary>
        Super=3,
    }
}
