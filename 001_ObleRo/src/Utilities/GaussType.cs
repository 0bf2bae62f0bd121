namespace ObleRo.Utilities
{
    /// <summary>
    /// 高斯噪声生成方法
    /// </summary>
    public enum GaussType
    {
        /// <summary>
        /// Box-Muller生成方法
        /// </summary>
        BoxMuller=0,
        /// <summary>
        /// 统计抽样法
        /// </summary>
        StatSample=1,
    }
}
