namespace ObleRo.JudgementMatrix
{
    /// <summary>
    /// 矩阵类型
    /// </summary>
    public enum MatrixType
    {
        /// <summary>
        /// 控制层的判断矩阵
        /// </summary>
        Control,
        /// <summary>
        /// 簇与簇之间的判断矩阵
        /// </summary>
        NetworkCluster,
        /// <summary>
        /// 节点与节点之间的判断矩阵
        /// </summary>
        NetworkNode,
    }
}
