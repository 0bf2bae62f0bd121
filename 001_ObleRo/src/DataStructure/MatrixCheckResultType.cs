namespace ObleRo.DataStructure
{
    /// <summary>
    /// 检查出的结果类型
    /// </summary>
    public enum MatrixCheckResultType
    {
        /// <summary>
        /// 最小变化后一致
        /// </summary>
        MinChangeConsistence=0,
        /// <summary>
        /// 最小变化后不一致
        /// </summary>
        MinChangeInconsistence=1,
        /// <summary>
        /// 最优化方向调整1个元素（功效系数）
        /// </summary>
        MaxOptimalDirectionChangeOne=2,
        /// <summary>
        /// 最优化方向调整多个元素
        /// </summary>
        MaxOptimalDirectionChangeMulti=3,
        /// <summary>
        /// 最优化方向调整导致不一致（截止CI1）
        /// </summary>
        MaxOptimalDirectionChangeInconsistence=4,
        /// <summary>
        /// 不一致但可以接受
        /// </summary>
        IsAcceptableNoConsistent=5,
    }
}
