namespace ObleRo.Algorithm
{
    /// <summary>
    /// 极限超矩阵计算方式
    /// </summary>
    public enum LimitMatrixCalcMethod
    {
        /// <summary>
        /// 微积分模式
        /// </summary>
        Calculus = 0,
        /// <summary>
        /// 递阶层次有极限模式
        /// </summary>
        HierarchyWithLimit=1,
        /// <summary>
        /// 递阶层次无极限模式
        /// </summary>
        HierarchyWithoutLimit=2,
        /// <summary>
        /// 矫正公式直接归一化
        /// </summary>
        SinksFormulaStraightNormalize =3,
        /// <summary>
        /// 矫正公式归一化下计算极限矩阵
        /// </summary>
        SinksFormulaNormalizeLimitB =4,
    }
}
