namespace ObleRo.JudgementMatrix
{
    /// <summary>
    /// 判断矩阵的状态
    /// </summary>
    public enum MatrixStatus
    {
        /// <summary>
        /// 空矩阵
        /// </summary>
        Empty = 0,
        /// <summary>
        /// 部分填入但不接受
        /// </summary>
        PartFilledNotAccepted = 1,
        /// <summary>
        /// 部分填入，接受但不满足一致性
        /// </summary>
        PartFilledAcceptedNoConsistent = 3,
        /// <summary>
        /// 部分填入，接受且满足一致性
        /// </summary>
        PartFilledAcceptedConsistent = 2,
        /// <summary>
        /// 完全填入但不满足一致性
        /// </summary>
        FullFilledNoConsistent = 4,
        /// <summary>
        /// 完全填入且满足一致性
        /// </summary>
        FullFilledAndConsistent = 5,
        /// <summary>
        /// 完全填入但不满足一致性，且要求自动调整
        /// </summary>
        FullFilledNoConsistentSetToAutoAdjust = 6,
        /// <summary>
        /// 控制结构层树节点
        /// </summary>
        TreeNode = 7,
        /// <summary>
        /// 控制结构层树根
        /// </summary>
        CtrlTreeRoot = 8,
        /// <summary>
        /// ANP簇层树根
        /// </summary>
        ClusterTreeRoot = 9,
        /// <summary>
        /// ANP节点层树根
        /// </summary>
        NodeTreeRoot = 10,
        /// <summary>
        /// ANP节点网络的判断矩阵，用 无意义 的1-9填充的判断矩阵
        /// </summary>
        NetworkRoot = 11,
        /// <summary>
        /// ANP节点单元素矩阵，用 无意义 的1-9填充的判断矩阵
        /// </summary>
        NA = 12,

    }
}
