namespace ObleRo.DataStructure
{
    /// <summary>
    /// 超矩阵的类型
    /// </summary>
    public enum ControlStructureType
    {
        /// <summary>
        /// 由正常的控制层结构存储（权重),默认
        /// </summary>
        AhpWithFormula,
        /// <summary>
        /// 权重为公式（可用作为集团决策）
        /// </summary>
        WeightdFormula,
    }
}
