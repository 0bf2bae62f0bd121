namespace ObleRo.Pso
{
    /// <summary>
    /// Pso做矩阵标度的类型
    /// </summary>
    public enum PsoScaleType
    {
        /// <summary>
        /// 互反条件标度
        /// </summary>
        Complementation=0,
        /// <summary>
        /// Saaty1～9倒数标度
        /// </summary>
        Reciprocal=1,
        /// <summary>
        /// 除1外不等数标度
        /// </summary>
        EqualsNotOne=2,
    }
}
