namespace ObleRo.Common
{
    /// <summary>
    /// 项目类型
    /// </summary>
    public enum ProjectType
    {
        /// <summary>
        /// 层级AHP项目
        /// </summary>
        Ahp=0,
        /// <summary>
        /// 内部无关联内部递阶（AHP到ANP的过渡）简单网络项目
        /// </summary>
        VelsabexSimpleNetwork=1,
        /// <summary>
        /// 机会、成本、风险项目
        /// </summary>
        VelsabexBocr=2,
        /// <summary>
        /// 完整功能ANP项目
        /// </summary>
        VelsabexFull=3,
        /// <summary>
        /// 无模型类型的项目文件
        /// </summary>
        NO_TYPE=4,
        /// <summary>
        /// 只有网络模型的项目文件
        /// </summary>
        VELSABEX_ONLY=5,
        /// <summary>
        /// 网络模型和KPI混合的项目文件
        /// </summary>
        VELSABEX_KPI=6,
        /// <summary>
        /// 只有KPI的项目文件
        /// </summary>
        KPI_ONLY=7,
    }
}
