namespace ObleRo.Pso
{
    /// <summary>
    /// Pso的适应度函数
    /// </summary>
    /// <param name="dimense">变量个数</param>
    /// <param name="vals">各变量值(double[])</param>
    /// <param name="data">额外数据</param>
    /// <param name="ris">平均随机一致性指标</param>
    /// <returns>适应度(越小越好)</returns>
    public delegate double FitnessFuncDelegate(int dimense, object vals, object data, object ris);

    /// <summary>
    /// Pso的输入参数
    /// </summary>
    public class InParaPso
    {
        /// <summary>
        /// 变量取值上限
        /// </summary>
        public double ValMax { get; set; }
        /// <summary>
        /// 变量取值下限
        /// </summary>
        public double ValMin { get; set; }
        /// <summary>
        /// 速度上限
        /// </summary>
        public double SpdMax { get; set; }
        /// <summary>
        /// 个体加速系数
        /// </summary>
        public double C1 { get; set; }
        /// <summary>
        /// 群体加速系数
        /// </summary>
        public double C2 { get; set; }
        /// <summary>
        /// 变量个数
        /// </summary>
        public int Dimense { get; set; }
        /// <summary>
        /// 粒子数
        /// </summary>
        public int PopNumber { get; set; }
        /// <summary>
        /// 最大迭代次数
        /// </summary>
        public int MaxGen { get; set; }
        /// <summary>
        /// 连续多少代最优值没有提升
        /// </summary>
        public int MaxNoImprove { get; set; }
        /// <summary>
        /// 连续MaxNoImprove代最优值没有提升时是否终止
        /// </summary>
        public bool MaxNoImproveStop { get; set; }
        /// <summary>
        /// 是否使用终止条件
        /// </summary>
        public bool UseBreakCondition { get; set; }
        /// <summary>
        /// 终止条件：最优适应度不大于此值时终止
        /// </summary>
        public double BreakCondition { get; set; }
        /// <summary>
        /// 适应度函数
        /// </summary>
        public FitnessFuncDelegate FitnessFun { get; set; }
        /// <summary>
        /// 适应度函数的额外数据
        /// </summary>
        public object FitnessData { get; set; }
    }

    /// <summary>
    /// Pso的输出结果
    /// </summary>
    public class OutParaPso
    {
        /// <summary>
        /// 找到的最优粒子(各变量值)
        /// </summary>
        public double[] BestParticle { get; set; }
    }
}
