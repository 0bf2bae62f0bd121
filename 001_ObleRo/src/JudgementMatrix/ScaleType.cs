namespace ObleRo.JudgementMatrix
{
    /// <summary>
    /// 标度的类型
    /// </summary>
    public enum ScaleType
    {
        /// <summary>
        /// Saaty1-9标度
        /// </summary>
        Scale19= 0,
        /// <summary>
        /// 1-5标度
        /// </summary>
        Scale15 = 1,
        /// <summary>
        /// Satty9到1-3标度
        /// </summary>
        Scale13 = 2,
        /// <summary>
        /// 1-2标度
        /// </summary>
        Scale12 = 3,
        /// <summary>
        /// 互补互反标度
        /// </summary>
        Complemental = 4,
        /// <summary>
        /// 项目文件中的标度类型：相等
        /// </summary>
        EQUAL = 5,
        /// <summary>
        /// 项目文件中的标度类型：一般
        /// </summary>
        GENERAL = 6,
        /// <summary>
        /// 项目文件中的标度类型：一般(负向)
        /// </summary>
        GENERAL_NEGATIVE = 7,
        /// <summary>
        /// 项目文件中的标度类型：8级网络标度
        /// </summary>
        BRITEREL_NET_8 = 8
    }
}
