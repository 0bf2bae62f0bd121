/*
 * Holds the tuning values for a PSO search: population size, generation limits, acceleration
 * coefficients, speed cap, factor adjustment range and step, calculation precision and consistency
 * weights. The constructor fills in every default, and callers override single values through the
 * properties afterwards. The setters store values unchecked, so any range rules must be enforced
 * by whoever reads these values.
 */
namespace ObleRo.Utilities
{
    /// <summary>
    /// PSO参数类
    /// </summary>
    public class PsoArgs
    {
        /// <summary>
        /// Every property here is a plain pass-through to its backing field, with no validation or
        /// change notification.
        /// </summary>
        private int adjustPrecise;
        /// <summary>
        /// 系数调整精度设置，默认是3
        /// </summary>
        public int AdjustPrecise { get => adjustPrecise; set => adjustPrecise = value; }

        /// <summary>
        /// The uint counts cannot be negative, but zero is still accepted.
        /// </summary>
        private uint popSize;
        /// <summary>
        /// 种群规模，默认为1000
        /// </summary>
        public uint PopulationSize { get => popSize; set => popSize = value; }

        private uint maxGens;
        /// <summary>
        /// 最大迭代次数，默认为800
        /// </summary>
        public uint MaxGenerations { get => maxGens; set => maxGens = value; }

        private uint maxGensNoImprove;
        /// <summary>
        /// 因连续gens代个体最优值没有提升而终止迭代，默认为30
        /// </summary>
        public uint MaxGensNoImprove { get => maxGensNoImprove; set => maxGensNoImprove = value; }

        private double c1;
        /// <summary>
        /// 个体加速系数，默认为0.5
        /// </summary>
        public double C1 { get => c1; set => c1 = value; }

        private double c2;
        /// <summary>
        /// 群体加速系数，默认为0.5
        /// </summary>
        public double C2 { get => c2; set => c2 = value; }

        private double maxSpeed;
        /// <summary>
        /// 因子速度上限，默认为0.6
        /// </summary>
        public double MaxSpeed { get => maxSpeed; set => maxSpeed = value; }

        /// <summary>
        /// With the defaults, this range covers 0.03 / 0.001 = 30 step lengths on each side of a
        /// target.
        /// </summary>
        private double adjRange;
        /// <summary>
        /// 重点因子调整范围，默认为0.03
        /// </summary>
        public double AdjustRange { get => adjRange; set => adjRange = value; }

        private double adjStep;
        /// <summary>
        /// 调整步长，默认为0.001
        /// </summary>
        public double AdjustStepLength { get => adjStep; set => adjStep = value; }

        private double calPrecision;
        /// <summary>
        /// 计算精度，默认为0.00001
        /// </summary>
        public double PrecisionForCalculate { get => calPrecision; set => calPrecision = value; }

        /// <summary>
        /// The sign of this weight decides the direction of preference for consistency, as the
        /// constructor comment states.
        /// </summary>
        private double weightForConsistence;
        /// <summary>
        /// 个体一致性损失系数，默认为0.4
        /// </summary>
        public double WeightForConsistence { get => weightForConsistence; set => weightForConsistence = value; }

        private uint maxAdjTimes;
        /// <summary>
        /// 单因子最大调整次数，默认为1000
        /// </summary>
        public uint MaxAdjustTimes { get => maxAdjTimes; set => maxAdjTimes = value; }

        private double maxConsistenceScale;
        /// <summary>
        /// 最大一致性点比例
        /// </summary>
        public double MaxConsistenceScale { get => maxConsistenceScale; set => maxConsistenceScale = value; }

        // 构造函数
        public PsoArgs()
        {
            // Defaults are assigned through the properties, so a property body that later gains
            // logic would also apply to them.
            AdjustPrecise = 3;          // 调整精度

            PopulationSize = 1000;      // 种群规模1000
            MaxGenerations = 800;       // 最大迭代次数800
            MaxGensNoImprove = 30;      // 因连续gens代个体最优值没有提升而终止迭代

            C1 = 0.5;                   // c1个体加速系数
            C2 = 0.5;                   // c2群体加速系数
            MaxSpeed = 0.6;             // 速度上限为0.6

            AdjustRange = 0.03;         // 重点因子调整范围，如果target是20，那么取区间 [19.97, 20.03]
            AdjustStepLength = 0.001;   // 调整步长
            // At 0.00001, the calculation precision is a hundred times finer than the default
            // adjustment step.
            PrecisionForCalculate = 0.00001;   // 计算过程精度 0.00001

            WeightForConsistence = 0.4; // 一致性损失函数的权重为负则越大越好，取正则越小越好
            MaxAdjustTimes = 1000;      // 单因子最大调整次数

            // The d suffix marks the literal as a double; the value is a fraction of points, so it
            // lies between 0 and 1.
            MaxConsistenceScale = 0.5d; // 最大一致性比例，如果大于这个比例则需要被折减
        }
    }
}
