namespace ObleRo.JudgementMatrix
{
    /// <summary>
    /// 最小变化调整法的精度
    /// </summary>
    public enum MinimumChangePrecise
    {
        /// <summary>
        /// 高
        /// </summary>
        High=0,
        /// <summary>
        /// 中
        /// </summary>
        Medium=1,
        /// <summary>
        /// 低
        /// </summary>
        Low=2,
    }
}
