namespace ObleRo.JudgementMatrix
{
    /// <summary>
    /// 特征向量计算方法
    /// </summary>
    public enum EmMethod
    {
        /// <summary>
        /// 根法
        /// </summary>
        Root=0,
        /// <summary>
        /// 和归一化法
        /// </summary>
        Sum=1,
        /// <summary>
        /// 特征根法
        /// </summary>
        Power=2,
    }
}
