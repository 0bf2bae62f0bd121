namespace ObleRo.JudgementMatrix
{
    /// <summary>
    /// 矩阵调整算法
    /// </summary>
    public enum MatrixAdjustAlgorithm
    {
        /// <summary>
        /// 矩阵合法的不需要调整
        /// </summary>
        None,
        /// <summary>
        /// 1-9及其倒数的最优化方向
        /// </summary>
        OptimalDirection,
        /// <summary>
        /// 区间数的最优化方向
        /// </summary>
        IntervalNumber,
        /// <summary>
        /// 最优化方向法失败
        /// </summary>
        OptimalDirectionFailed,
    }
}
