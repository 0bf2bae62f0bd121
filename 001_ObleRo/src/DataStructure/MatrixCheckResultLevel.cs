namespace ObleRo.DataStructure
{
    /// <summary>
    /// 检查结果可用程度
    /// </summary>
    public enum MatrixCheckResultLevel
    {
        /// <summary>
        /// 低
        /// </summary>
        Low = 0,
        /// <summary>
        /// 中
        /// </summary>
        Medium = 1,
        /// <summary>
        /// 高
        /// </summary>
        High = 2,
    }
}
