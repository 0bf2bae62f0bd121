namespace ObleRo.GroupDecision
{
    /// <summary>
    /// 聚合算法
    /// </summary>
    public enum AggregateAlgorithm
    {
        /// <summary>
        /// 各专家结果加权算术平均
        /// </summary>
        ResultWeightedAriMean=0,
        /// <summary>
        /// 各专家结果加权几何平均
        /// </summary>
        ResultWeightedGeoMean = 1,
        /// <summary>
        /// 各专家矩阵加权等级聚合
        /// </summary>
        MatrixWeightedLevelMean = 2,
        /// <summary>
        /// 各专家矩阵加权数值聚合
        /// </summary>
        MatrixWeightedNumericalMean = 3,
    }
}
