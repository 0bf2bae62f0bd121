namespace ObleRo.Pso
{
    /// <summary>
    /// 矩阵中一个待优化元素的位置
    /// </summary>
    public class PositionOfMatrix
    {
        public int Row { get; set; }
        public int Column { get; set; }
    }

    /// <summary>
    /// 判断矩阵调整和填空时传给适应度函数的额外数据
    /// </summary>
    public class PsoAhpAdjustFillData
    {
        /// <summary>
        /// 判断矩阵数据
        /// </summary>
        public double[][] MatrixData { get; set; }
        /// <summary>
        /// 优化精度：1.低精度 2.一般精度 3.高精度
        /// </summary>
        public int InnerPrecision { get; set; }
        public double InnerPsoC1 { get; set; }
        public double InnerPsoC2 { get; set; }
        /// <summary>
        /// 各变量在矩阵中的位置
        /// </summary>
        public PositionOfMatrix[] Position { get; set; }
        /// <summary>
        /// 矩阵维数
        /// </summary>
        public int DimenseMatrix { get; set; }
        /// <summary>
        /// 优化变量个数
        /// </summary>
        public int DimenseOptimize { get; set; }
    }
}
