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
    }
}
