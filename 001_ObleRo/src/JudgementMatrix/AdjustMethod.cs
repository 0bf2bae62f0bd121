namespace ObleRo.JudgementMatrix
{
    /// <summary>
    /// 调整方式
    /// </summary>
    public enum AdjustMethod
    {
        /// <summary>
        /// 自动
        /// </summary>
        Auto=0,
        /// <summary>
        /// 最小调整法
        /// </summary>
        MinimumChange=1,
        /// <summary>
        /// 最优化方向法
        /// </summary>
        OptimalDirection=2,
    }
}
