/*
 * Holds one pairwise comparison matrix over a list of lower elements beneath an upper element. The
 * values are stored as relative values for each pair and as absolute values for each element, and
 * -1 marks an entry not yet given. Edits go through SetRelative and SetAbsolute, which renew Uuid.
 * GenRelativesByAbsolutes derives ratios from the absolutes, and GenAbsolutesByRelatives writes
 * back weights computed by a fresh JudgementMatrix4Calc. RefreshStatus classifies the matrix as
 * empty, partly or fully filled, acceptable and consistent, using a reachability check on the
 * given entries and the value CalWeightiness returns, and it keeps that calculator in
 * CalcResultMatrix. Write and Read convert the matrix to and from a matrix XML element, while
 * ReadAhp builds it from another XML layout by mapping ids through IdUidPair entries before
 * deriving absolutes and status.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ObleRo.Algorithm;
using ObleRo.Utilities;
using ObleRo.DataStructure;
using ObleRo.Exceptions;
using System.Xml;
using ObleRo.Common;
namespace ObleRo.JudgementMatrix
{
    /// <summary>
    /// Every JudgementMatrix4Calc this class builds receives this instance and RiUtil.RiList, so
    /// each calculation sees the relative values as they stand at the moment of the call. Nothing
    /// is cached except the calculator last stored in CalcResultMatrix.
    /// </summary>
    public class JudgementMatrix
    {

        #region Properties

        /// <summary>
        /// Eigenvector method handed to every CalWeightiness and AdjustMatrix call made here. Both
        /// constructors start from Power, and only the second one can replace it through its
        /// emMethod argument.
        /// </summary>
        private EmMethod _matrixEmMethod = EmMethod.Power;
        public EmMethod MatrixEmMethod
        {
            get { return _matrixEmMethod; }
            set { _matrixEmMethod = value; }
        }

        /// <summary>
        /// Precision passed to CalWeightiness and AdjustMatrix together with MatrixEmMethod.
        /// GetMaxInfluenceItemPostion takes its own precision argument instead of this one.
        /// </summary>
        private double _emPrecise = 0.00000001;
        public double EmPrecise
        {
            get { return _emPrecise; }
            set { _emPrecise = value; }
        }


        /// <summary>
        /// Each constructor assigns a new Guid here, and so does every successful SetRelative or
        /// SetAbsolute. Clone copies it, so a clone shares the Uuid until one of the two is edited.
        /// </summary>
        private string uuid;

        public string Uuid
        {
            get { return uuid; }
            set { uuid = value; }
        }

        private string networkId;

        public string NetworkId
        {
            get { return networkId; }
            set { networkId = value; }
        }

        //A，B，C，D，E
        private string upperElementId;

        public string UpperElementId
        {
            get { return upperElementId; }
            set { upperElementId = value; }
        }
        //I,II,III,IV,V
        private List<string> lowerElementsId = new List<string>();

        public List<string> LowerElementsId
        {
            get { return lowerElementsId; }
            set { lowerElementsId = value; }
        }

        //local-impact,synthetical-impact,self-dependency
        //选用簇的uuid，表明是在这个簇里面进行比较，等同于任务ID
        private string ownerClusterId;

        public string OwnerClusterId
        {
            get { return ownerClusterId; }
            set { ownerClusterId = value; }
        }

        /// <summary>
        /// Set by RefreshStatus from the current values, or taken as stored by Read. SetRelative
        /// and SetAbsolute do not touch it, so Status can be out of date after an edit until
        /// RefreshStatus or Calculate runs.
        /// </summary>
        private MatrixStatus status;

        public MatrixStatus Status
        {
            get { return status; }
            set { status = value; }
        }

        private MatrixType mType;

        public MatrixType MatrixType
        {
            get { return mType; }
            set { mType = value; }
        }
        //反向判断矩阵
        private bool _isInversely = false;

        public bool IsInversely
        {
            get { return _isInversely; }
            set
            {
                // Setting the same value returns here, so no regeneration of relatives runs.
                if (_isInversely == value) return;

                _isInversely = value;

                // Changing the direction re-derives every relative value from the absolute values,
                // because an inverse matrix stores absolute2 / absolute1 instead of
                // absolute1 / absolute2. Pairs where either absolute value is still -1 keep their
                // old value.
                if (IsGenRelativesByAbsolutes == true)
                {
                    GenRelativesByAbsolutes();
                }
            }
        }

        //群体决策时是否由其中一个人的结果全部填充
        private bool isGlobalFillWhenGroupDecision = false;

        public bool IsGlobalFillWhenGroupDecision
        {
            get { return isGlobalFillWhenGroupDecision; }
            set { isGlobalFillWhenGroupDecision = value; }
        }
        //矩阵是否可调整
        private bool isAdjustMatrix = false;

        /// <summary>
        /// RefreshStatus reads this to choose FullFilledNoConsistentSetToAutoAdjust instead of
        /// FullFilledNoConsistent for a full, inconsistent matrix. Setting it does not start any
        /// adjustment by itself.
        /// </summary>
        public bool IsAdjustMatrix
        {
            get { return isAdjustMatrix; }
            set { isAdjustMatrix = value; }
        }

        //矩阵是否可接受
        private bool isAcceptable = false;

        /// <summary>
        /// Written by CheckMatrixAcceptable and by RefreshStatus. The full-matrix path of
        /// RefreshStatus clears it and does not set it again.
        /// </summary>
        public bool IsAcceptable
        {
            get { return isAcceptable; }
            set { isAcceptable = value; }
        }

        //矩阵是否只有一个元素
        //在其下层的元素有第也仅有一个元素时
        private bool isOneDimense = false;

        /// <summary>
        /// The second constructor sets this when RCombination reports no pair to form. Read and
        /// ReadAhp leave it as it was.
        /// </summary>
        public bool IsOneDimense
        {
            get { return isOneDimense; }
            set { isOneDimense = value; }
        }

        /// <summary>
        /// When true, flipping IsInversely rebuilds RelativeValues from AbsolutValues. When false,
        /// a flip only changes how GenAbsolutesByRelatives maps weights back onto the absolutes.
        /// </summary>
        private bool isGenRelativesByAbsolutes = true;

        public bool IsGenRelativesByAbsolutes
        {
            get { return isGenRelativesByAbsolutes; }
            set { isGenRelativesByAbsolutes = value; }
        }


        /// <summary>
        /// Each pair is stored once, in a single orientation (Element1Id, Element2Id), and -1 marks
        /// a comparison not yet given. GetRelative and SetRelative never try the swapped
        /// orientation.
        /// </summary>
        private List<RelativeValue> relativeValues = new List<RelativeValue>();

        public List<RelativeValue> RelativeValues
        {
            get { return relativeValues; }
            set { relativeValues = value; }
        }

        /// <summary>
        /// One entry per lower element, where -1 means unknown. GenAbsolutesByRelatives sums only
        /// the non-negative entries when it rescales the weights.
        /// </summary>
        private List<AbsolutValue> absolutValues = new List<AbsolutValue>();

        public List<AbsolutValue> AbsolutValues
        {
            get { return absolutValues; }
            set { absolutValues = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Leaves the element and value lists empty. A matrix built this way needs Read, ReadAhp or
        /// direct list assignment before any calculation can work on it.
        /// </summary>
        public JudgementMatrix()
		{
            Uuid = System.Guid.NewGuid().ToString();

            // These defaults match those of the second constructor for MinimumChangePrecise.Low.
            // They are only consumed by AdjustMatrix calls.
            PsoArguments = new PsoArgs();
            PsoArguments.AdjustRange = 0.1;
            PsoArguments.AdjustStepLength = 0.1;
            PsoArguments.C1 = 2.2;
            PsoArguments.C2 = 1.9;
            PsoArguments.MaxGenerations = 0;
            PsoArguments.MaxGensNoImprove = 0;
            PsoArguments.MaxSpeed = 1.2;
            PsoArguments.PopulationSize = 20;
            PsoArguments.PrecisionForCalculate = 0.0001;
            PsoArguments.WeightForConsistence = 10;
            PsoArguments.MaxAdjustTimes = 9;
            PsoArguments.MaxConsistenceScale = 0.1;
            PsoArguments.AdjustPrecise = 3;

            _emPrecise = 0.00000001;
            _matrixEmMethod = EmMethod.Power;
        }

		/// <summary>
		/// Gives every absolute the equal share 1/n and every relative the value -1. With two or
		/// more elements the matrix therefore starts out Empty by RefreshStatus's rules, even
		/// though its absolutes are filled.
		/// </summary>
		public JudgementMatrix( string networkId, 
            string upperElementId, 
            string ownerClusterId, 
            List<string> lowerElementsId,
            bool isInversely, 
            MatrixType mType, 
            EmMethod emMethod = EmMethod.Power, 
            double emPrecise = 0.00000001,
            PsoArgs psoArgs=null,
            MinimumChangePrecise precise = MinimumChangePrecise.Low)
        {
            _matrixEmMethod = EmMethod.Power;
            _emPrecise = 0.00000001;

            NetworkId = networkId;
            UpperElementId = upperElementId;
            OwnerClusterId = ownerClusterId;
            // RelativeValues is still the empty initial list at this point. Even if the setter
            // regenerates relatives there is nothing to update, and the relatives created below
            // stay at -1.
            IsInversely = isInversely;
            MatrixType = mType;

            _matrixEmMethod = emMethod;
            _emPrecise = emPrecise;
            
            Uuid = System.Guid.NewGuid().ToString();

            // A supplied PsoArgs object is stored by reference, not copied. Clone passes its own
            // PsoArguments here, so the original and the clone share one settings object.
            if (psoArgs == null)
            {
                PsoArguments = new PsoArgs();
                PsoArguments.AdjustRange = 0.1;
                PsoArguments.AdjustStepLength = 0.1;
                PsoArguments.C1 = 2.2;
                PsoArguments.C2 = 1.9;
                PsoArguments.MaxGenerations = 0;
                PsoArguments.MaxGensNoImprove = 0;
                PsoArguments.MaxSpeed = 1.2;
                PsoArguments.PopulationSize = 20;
                PsoArguments.PrecisionForCalculate = 0.0001;
                PsoArguments.WeightForConsistence = 10;
                PsoArguments.MaxAdjustTimes = 9;
                PsoArguments.MaxConsistenceScale = 0.10;

                // MinimumChangePrecise only picks AdjustPrecise: Low gives 3, Medium 4, High 5,
                // and anything else 3. It has no effect when psoArgs is supplied.
                switch (precise)
                {
                    case MinimumChangePrecise.Low:
                        {
                            PsoArguments.AdjustPrecise = 3;
                            break;
                        }
                    case MinimumChangePrecise.Medium:
                        {
                            PsoArguments.AdjustPrecise = 4;
                            break;
                        }
                    case MinimumChangePrecise.High:
                        {
                            PsoArguments.AdjustPrecise = 5;
                            break;
                        }
                    default:
                        {
                            PsoArguments.AdjustPrecise = 3;
                            break;
                        }
                }
            }
            else
            { PsoArguments = psoArgs; }

            // Computes the equal starting share from the parameter list, so it matches the
            // elements added below. For example, four elements give 0.25 each.
            var average_i = 1.0 / lowerElementsId.Count;

            foreach (var elemId in lowerElementsId)
            {
                this.LowerElementsId.Add(elemId);
                // The -1 passed here is overwritten on the next line by the equal share.
                var aValue = new AbsolutValue(elemId,
                   -1);
                aValue.Value = average_i;
                this.AbsolutValues.Add(aValue);
            }

            // Each entry of CombinationResult holds two 1-based positions into LowerElementsId.
            // That is why one is subtracted when indexing below.
            Combination com4all = new Combination(this.LowerElementsId.Count, 2);
            //和自己的相对判断肯定是1

            if (com4all.RCombination())
                IsOneDimense = false;
            else
                IsOneDimense = true;

            // A one-dimensional matrix gets no relative at all, so RelativeValues stays empty even
            // though its capacity is 1.
            var count = IsOneDimense == true ? 1 : com4all.CombinationResult.Count;
            RelativeValues = new List<RelativeValue>(count);

            int index = 0, jndex = 0;
            if (IsOneDimense == false)
            {
                for (int i = 0; i < count; ++i)
                {
                    index = com4all.CombinationResult[i][0] - 1;
                    jndex = com4all.CombinationResult[i][1] - 1;
                    RelativeValue value = new RelativeValue(this.LowerElementsId[index],
                            this.LowerElementsId[jndex],
                            -1);
                    RelativeValues.Add(value);
                }
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Counts the relatives still at -1, within 1e-8. A one-dimensional matrix has no relatives
        /// and gives 0.
        /// </summary>
        public int NaCount
        {
            get
            {
                int count = 0;
                //需要Math.Abs一下
                foreach (var v in RelativeValues)
                {
                    if (Math.Abs(v.Value - (-1)) < 1e-8)
                    {
                        ++count;
                    }
                }

                return count;
            }
        }


        /// <summary>
        /// 从矩阵相对值中提取相对判断值
        /// </summary>
        /// <param name="elementId1"></param>
        /// <param name="elementId2"></param>
        /// <returns></returns>
        public double GetRelative(string elementId1, string elementId2)
        {
            // Matching is by exact orientation. Asking for (B, A) when the pair is stored as (A,
            // B) throws instead of returning a reciprocal.
            bool isFound = false;
            double result = -1;
            foreach (var r in RelativeValues)
            {
                if (r.Element1Id == elementId1)
                {
                    if (r.Element2Id == elementId2)
                    {
                        isFound = true;
                        result = r.Value;
                        break;
                    }
                }
            }

            if (isFound) return result;

            // Also thrown when either id is not one of the lower elements.
            throw new MatrixCalcException("没有找到你需要的相对值");
        }

        /// <summary>
        /// Any double is stored as given, including -1 to clear the pair. No reciprocal is written,
        /// and neither Status nor the absolutes are updated; only the new Uuid marks the change.
        /// </summary>
        public void SetRelative(string elementId1, string elementId2, double value)
        {
            bool isFound = false;
            foreach (var r in RelativeValues)
            {
                if (r.Element1Id == elementId1)
                {
                    if (r.Element2Id == elementId2)
                    {
                        isFound = true;
                        r.Value = value;
                        break;
                    }
                }
            }

            if (isFound)
            {
                Uuid = System.Guid.NewGuid().ToString();
                return;
            }

            throw new MatrixCalcException("没有找到你需要的相对值");
        }

        /// <summary>
        /// Returns the stored value, which may be -1 for an unknown absolute. Only an id that is
        /// not present throws.
        /// </summary>
        public double GetAbsolute(string elementId)
        {
            bool isFound = false;
            double result = -1;
            foreach (var r in AbsolutValues)
            {
                if (r.ElementId == elementId)
                {
                    result = r.Value;
                    isFound = true;
                    break;
                }
            }

            if (isFound == true) return result;

            throw new MatrixCalcException("没有找到你需要的相对值");
        }

        /// <summary>
        /// Negative values are rejected, so an absolute cannot be reset to -1 through this method.
        /// The relatives are not regenerated here; call GenRelativesByAbsolutes afterwards if they
        /// must follow the new absolute.
        /// </summary>
        public void SetAbsolute(string elementId, double value)
        {
            if (value < 0)
            {
                throw new MatrixCalcException("值不能小于0");
            }

            bool isFound = false;
            foreach (var r in AbsolutValues)
            {
                if (r.ElementId == elementId)
                {
                    r.Value = value;
                    isFound = true;
                    break;
                }
            }

            if (isFound == false)
            {
                throw new MatrixCalcException("没有找到你需要的绝对值");
            }

            Uuid = System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Rewrites each relative whose two absolutes are both known as a ratio of those absolutes.
        /// For example, absolutes 0.6 and 0.2 give 3 in the normal direction and about 0.333 when
        /// IsInversely is true. Pairs with an unknown side keep their old value, and Uuid is not
        /// renewed.
        /// </summary>
        public void GenRelativesByAbsolutes()
        {
            double absolute2 = 0.0;
            double absolute1 = 0.0;
            foreach (var r in RelativeValues)
            {
                // GetAbsolute throws if a relative names an element that has no absolute, which
                // stops the whole pass part-way.
                absolute1 = GetAbsolute(r.Element1Id);
                absolute2 = GetAbsolute(r.Element2Id);

                if (Math.Abs(absolute1 - (-1)) < 1e-8)
                    continue;

                if (Math.Abs(absolute2 - (-1)) < 1e-8)
                    continue;

                if (IsInversely)
                {
                    r.Value = absolute2 / absolute1;
                }
                else
                {
                    r.Value = absolute1 / absolute2;
                }
            }
        }

        /// <summary>
        /// Replaces the absolutes with weights from a fresh calculation, scaled so the known
        /// absolutes keep their previous total. Weights are written back by index, which assumes
        /// the weight array follows the order of AbsolutValues.
        /// </summary>
        public void GenAbsolutesByRelatives()
        {
            double a = 0.0;

            // Unknown absolutes at -1 are left out of the sum. For example, absolutes 0.3, 0.2 and
            // -1 give a total of 0.5, and the new absolutes then also add up to 0.5.
            foreach (var v in AbsolutValues)
            {
                if (v.Value >= 0)
                {
                    a += v.Value;
                }
            }

            //如果a == 0.0则计算不出这个东西，
            if (Math.Abs(a - 0.0) < 1e-8)
            {
                // With every absolute unknown or zero, the total becomes 1 and the new absolutes
                // are the plain weights. ReadAhp lands in this case because all its absolutes
                // start at -1.
                a = 1.0;
            }

            JudgementMatrix4Calc matrixCalculator = new JudgementMatrix4Calc(this, RiUtil.RiList);
            double zs = matrixCalculator.CalWeightiness(_matrixEmMethod, _emPrecise);

            // Stored before the result is checked, so CalcResultMatrix reflects this calculation
            // even when it returns a negative value.
            this.CalcResultMatrix = matrixCalculator;

            // A negative result leaves AbsolutValues exactly as they were.
            if (zs < 0) return;

            // The count check runs before anything is written, so a mismatch throws without
            // changing any absolute.
            if (this.AbsolutValues.Count != matrixCalculator.Weights.Length)
            {
                throw new MatrixCalcException("计算权重的矩阵构建有问题");
            }

            // For an inverse matrix the weights are replaced by their normalised reciprocals. For
            // example, weights 0.75 and 0.25 have reciprocals of about 1.333 and 4, which sum to
            // about 5.333 and give 0.25 and 0.75 before scaling by a.
            if (IsInversely)
            {
                double r = 0.0;
                for (int i = 0; i < matrixCalculator.Weights.Length; ++i)
                {
                    r += 1.0 / matrixCalculator.Weights[i];
                }

                double[] wt = new double[matrixCalculator.Weights.Length];

                for (int i = 0; i < matrixCalculator.Weights.Length; ++i)
                {
                    wt[i] = 1.0 / matrixCalculator.Weights[i] / r;
                }
                for (int i = 0; i < this.AbsolutValues.Count; ++i)
                {
                    this.AbsolutValues[i].Value = a * wt[i];
                }
            }
            else
            {
                for (int i = 0; i < this.AbsolutValues.Count; ++i)
                {
                    this.AbsolutValues[i].Value = a * matrixCalculator.Weights[i];
                }
            }
        }

        /// <summary>
        /// Set by GenAbsolutesByRelatives, GenEmptyCalcResultMatrix, Calculate, and RefreshStatus
        /// on its full and accepted-partial paths. Clone does not copy it, so a clone starts with
        /// null here.
        /// </summary>
        public JudgementMatrix4Calc CalcResultMatrix { get; set; }

        public PsoArgs PsoArguments { get; set; }

        /// <summary>
        /// Treats every cell not within 0.00001 of -1 as a link and checks that the links connect
        /// every element to every other. Every cell of the reachability matrix, the diagonal
        /// included, must be 1. For example, with three elements where only the cells between the
        /// first and third are -1, a path through the second still reaches them and the check
        /// passes. Sets IsAcceptable as a side effect.
        /// </summary>
        public bool CheckMatrixAcceptable()
        {
            var isOk = true;

            JudgementMatrix4Calc matrixCalcer = new JudgementMatrix4Calc(this, RiUtil.RiList);

            //生成邻接矩阵
            var adjacencyMatrix = GenAdjacencyMatrix(matrixCalcer.InnerMatrix);

            //生成可达矩阵
            var reachabilityMatrix = GenReachabilityMatrix(adjacencyMatrix);

            // GetLength(0) on a jagged array gives the number of rows.
            var dim = reachabilityMatrix.GetLength(0);

            for (int i = 0; i < dim; ++i)
            {
                if (isOk == false) break;

                for (int j = 0; j < dim; ++j)
                {
                    // The first cell that is not 1 ends both loops.
                    if (reachabilityMatrix[i][j] != 1)
                    {
                        isOk = false;
                        break;
                    }
                }
            }

            IsAcceptable = isOk;

            return isOk;
        }

        /// <summary>
        /// Runs a weight calculation only to keep the calculator. The returned value is discarded,
        /// and nothing else on the matrix changes.
        /// </summary>
        public void GenEmptyCalcResultMatrix()
        {
            JudgementMatrix4Calc matrixCalcer = new JudgementMatrix4Calc(this, RiUtil.RiList);
            matrixCalcer.CalWeightiness(_matrixEmMethod, _emPrecise);
            CalcResultMatrix = matrixCalcer;
        }


        /// <summary>
        /// 如果有强制的把完全填充的矩阵强制转成完全填充不一致（如调节矩阵失败的状况），那么还需要
        /// 手动设置矩阵状态
        /// </summary>
        public void RefreshStatus()
        {
            // The order of checks matters: any -1 rules out full, a non-full matrix whose
            // relatives are all -1 is Empty, and only then does the full or partial path run. An
            // empty RelativeValues list, as in a one-dimensional matrix, finds no -1 and so takes
            // the full path.
            int index = 0;
            bool isFull = true;
            bool isEmpty = true;

            for (index = 0; index < RelativeValues.Count; ++index)
            {
                //Double == -1比较，或者Float == -1.0 都不太准确所以需要判断1e-8也就是比这个大
                if (Math.Abs(RelativeValues[index].Value - (-1)) < 1e-8)
                {
                    isFull = false;
                    break;
                }
            }

            if (isFull == false)
            {
                for (index = 0; index < RelativeValues.Count; ++index)
                {
                    // Any value farther than 1e-8 from -1 means at least one comparison was given,
                    // so the matrix is partly filled rather than empty.
                    if (Math.Abs(RelativeValues[index].Value - (-1)) > 1e-8)
                    {
                        isEmpty = false;
                        break;
                    }
                }

                if (isEmpty)
                {
                    Status = MatrixStatus.Empty;
                    return;
                }
            }

            if (isFull)
            {
                // The full path clears IsAcceptable and never sets it again. The partial path
                // takes it from CheckMatrixAcceptable instead.
                IsAcceptable = false;

                double weightiness = -1;
                JudgementMatrix4Calc matrixCalculator = new JudgementMatrix4Calc(this, RiUtil.RiList);
                weightiness = matrixCalculator.CalWeightiness(_matrixEmMethod, _emPrecise);
                CalcResultMatrix = matrixCalculator;

                // This is an exact comparison. Only a result of exactly -1 gives NA; any other
                // negative value passes the < 0.1 test below and counts as consistent.
                if (weightiness == -1)
                {
                    Status = MatrixStatus.NA;
                    return;
                }

                // 0.1 is the bound applied to the value CalWeightiness returns. For example, 0.05
                // gives FullFilledAndConsistent, while 0.12 goes on to the IsAdjustMatrix test.
                if (weightiness < 0.1)
                {
                    Status = MatrixStatus.FullFilledAndConsistent;
                    return;
                }

                if (IsAdjustMatrix == false)
                {
                    //否则代表完全填充且不一致
                    Status = MatrixStatus.FullFilledNoConsistent;
                    return;
                }

                Status = MatrixStatus.FullFilledNoConsistentSetToAutoAdjust;
                return;
            }
            else if (!CheckMatrixAcceptable())
            {
                IsAcceptable = false;
                Status = MatrixStatus.PartFilledNotAccepted;
                return;
            }
            else
            {
                IsAcceptable = true;

                double weightiness2 = -1;
                JudgementMatrix4Calc matrixCalculator = new JudgementMatrix4Calc(this, RiUtil.RiList);
                weightiness2 = matrixCalculator.CalWeightiness(_matrixEmMethod, _emPrecise);
                CalcResultMatrix = matrixCalculator;

                if (weightiness2 == -1)
                {
                    Status = MatrixStatus.NA;
                    return;
                }

                // Uses the same 0.1 bound as the full path, but with no adjustment variant for
                // partly filled matrices.
                if (weightiness2 < 0.1)
                {
                    //如果部分填充但一致
                    Status = MatrixStatus.PartFilledAcceptedConsistent;
                }
                else
                {
                    //部分填充但不一致
                    Status = MatrixStatus.PartFilledAcceptedNoConsistent;
                }
            }

            return;
        }

        /// <summary>
        /// Runs the adjustment on a new calculator built from the current values, using
        /// PsoArguments, MatrixEmMethod and EmPrecise, and returns that calculator.
        /// CalcResultMatrix is not updated.
        /// </summary>
        public JudgementMatrix4Calc AdjustMatrix(
            AdjustMethod adjustMethod = AdjustMethod.Auto)
        {
            JudgementMatrix4Calc mc = new JudgementMatrix4Calc(this, RiUtil.RiList);
            mc.AdjustMatrix(adjustMethod, -1, 
                PsoArguments,
                _matrixEmMethod,
                _emPrecise);

            return mc;
        }

        /// <summary>
        /// 影响CalcResultMatrix的值
        /// Calculate返回结果只有两种状态值，-1和Weightness
        /// </summary>
        /// <param name="matrix4Calc"></param>
        /// <param name="adjustMethod"></param>
        /// <param name="isAdjust"></param>
        /// <returns></returns>
        public double Calculate(JudgementMatrix4Calc matrix4Calc = null,
            AdjustMethod adjustMethod = AdjustMethod.Auto,
            bool isAdjust = false)
        {
            // Without a given calculator, the status is refreshed first and an Empty matrix
            // returns -1 at once. A given calculator is cloned and never adjusted, whatever
            // isAdjust says, and the clone rather than the caller's object ends up in
            // CalcResultMatrix.
            JudgementMatrix4Calc mc;
            bool needAdjust = false;

            if (matrix4Calc == null)
            {
                // RefreshStatus may store its own calculator in CalcResultMatrix. That calculator
                // is replaced below by the one actually used here.
                RefreshStatus();

                if (this.Status == MatrixStatus.Empty)
                {
                    return -1;
                }
            }

            needAdjust = isAdjust;

            if (matrix4Calc == null)
            {
                mc = new JudgementMatrix4Calc(this, RiUtil.RiList);
            }
            else
            {
                mc = matrix4Calc.Clone();
                needAdjust = false;
            }

            // Adjustment runs before weighting, so the returned value and CalcResultMatrix both
            // describe the adjusted matrix.
            if (needAdjust == true)
            {
                mc.AdjustMatrix(adjustMethod, -1,
                    PsoArguments,
                    _matrixEmMethod,
                    _emPrecise);
            }

            double w = mc.CalWeightiness(_matrixEmMethod, _emPrecise);

            CalcResultMatrix = mc;

            return w;
        }

        /// <summary>
        /// Turns the matrix into a 0/1 preference graph, cubes it with MatrixPower3, and fails if
        /// any diagonal entry then equals exactly 1.
        /// </summary>
        public bool CheckOrderConsistency()
        {
            bool isOk = true;

            JudgementMatrix4Calc matrixCalcer = new JudgementMatrix4Calc(this, RiUtil.RiList);

            var count = matrixCalcer.InnerMatrix.GetLength(0);

            var matrix = new int[count][];
            for (int i = 0; i < count; ++i)
            {
                matrix[i] = new int[count];
            }

            for (int i = 0; i < count; ++i)
            {
                for (int j = 0; j < count; ++j)
                {
                    // Only values strictly above 1 become an edge, so ties at 1, values below 1
                    // and unknown cells at -1 all give 0.
                    if (matrixCalcer.InnerMatrix[i][j] > 1)
                    {
                        matrix[i][j] = 1;
                    }
                    else
                    {
                        matrix[i][j] = 0;
                    }
                }
            }

            MatrixCalculator.MatrixPower3(ref matrix);

            for (int i = 0; i < count; ++i)
            {
                if (matrix[i][i] == 1)
                {
                    isOk = false;
                    break;
                }
            }

            return isOk;
        }

        #endregion
        //找出最大影响因子，现在为比较值最大的
        public double GetMaxInfluenceItemPostion(out int row1, out int col1,
           out int row2, out int col2,
           out int row3, out int col3,
           EmMethod matrixCalcMethod = EmMethod.Power,
           double emPrecise = 0.00000001)
        {
            // Uses the method and precision passed in rather than MatrixEmMethod and EmPrecise.
            // All six out parameters come from the calculator.
            JudgementMatrix4Calc matrixCalcer = new JudgementMatrix4Calc(this, RiUtil.RiList);

            return matrixCalcer.GetMaxInfluenceItemPostion(
                 out row1,
                 out col1,
                 out row2,
                 out col2,
                 out row3,
                 out col3,
                 matrixCalcMethod,
                 emPrecise);
        }

        #region Private methods



        /// <summary>
        /// Maps each cell to 0 when it is within 0.00001 of -1 and to 1 otherwise. This tolerance
        /// is wider than the 1e-8 used for relative values elsewhere in this class.
        /// </summary>
        private int[][] GenAdjacencyMatrix(double[][] m4check)
        {
            int count = m4check.GetLength(0);

            int[][] matrix = new int[count][];

            for (int i = 0; i < count; ++i)
            {
                matrix[i] = new int[count];
            }

            for (int i = 0; i < count; ++i)
            {
                for (int j = 0; j < count; ++j)
                {
                    if (Math.Abs(m4check[i][j] + 1) < 0.00001)
                    {
                        matrix[i][j] = 0;
                    }
                    else
                    {
                        matrix[i][j] = 1;
                    }
                }
            }

            return matrix;
        }

        #endregion
        #region 关系传递
        /// <summary>
        /// Combines the adjacency matrix with its powers 2 through count by a 0/1 OR. Cell (i, j)
        /// becomes 1 when j can be reached from i within count steps, and with count elements
        /// longer paths cannot reach anything new.
        /// </summary>
        private int[][] GenReachabilityMatrix(int[][] matrixAdjacency)
        {
            int count = matrixAdjacency.GetLength(0);

            List<int[][]> matrixPower = new List<int[][]>(count);
            int[][] mi = null;
            int[][] matrixResult;
            int i, j;
            matrixResult = MatrixCalculator.MatrixClone(matrixAdjacency);

            //一次幂矩阵
            mi = MatrixCalculator.MatrixClone(matrixAdjacency);
            // matrixPower[k] holds the power k + 1. The merge loop below therefore starts at index
            // 1, since power 1 is already in matrixResult.
            matrixPower.Add(mi);

            //存储幂矩阵
            for (i = 2; i <= count; i++)
            {
                // Each power is computed from the adjacency matrix itself, not from the previous
                // power in the list.
                mi = MatrixCalculator.Power(matrixAdjacency, i);
                matrixPower.Add(mi);
            }

            //合并所有幂矩阵
            for (j = 1; j < count; j++)
            {
                // matrixResult starts as a clone, so MatrixRelationSum can change it in place
                // without touching matrixAdjacency.
                matrixResult = MatrixRelationSum(matrixResult, matrixPower[j]);
            }

            return matrixResult;
        }
        #endregion

        /// <summary>
        /// Writes the 0/1 OR of the two matrices into matrixResult, changing it in place, and
        /// returns it. Whatever magnitude Power produces, any non-zero entry counts as 1.
        /// </summary>
        private int[][] MatrixRelationSum(int[][] matrixResult, int[][] mi)
        {
            int count = matrixResult.GetLength(0);

            for (int i = 0; i < count; i++)
            {
                for (int j = 0; j < count; j++)
                {
                    if (matrixResult[i][j] != 0)
                    {
                        matrixResult[i][j] = 1;
                    }
                    else
                    {
                        matrixResult[i][j] = 0;
                    }
                    if (mi[i][j] != 0)
                    {
                        matrixResult[i][j] = 1;
                    }
                }
            }

            return matrixResult;
        }


        /// <summary>
        /// Builds a matrix element from xmlDoc and returns it; the caller must append it somewhere.
        /// Attributes hold the ids, status, type and direction, and child elements hold the lower
        /// element ids, the relatives and the absolutes, each written by its own Write. PSO
        /// settings, eigen method, precision and flags such as IsAdjustMatrix are not written.
        /// </summary>
        public XmlElement Write(XmlDocument xmlDoc)
        {
            const string MATRIX = "matrix";
            const string UUID = "uuid";
            const string NETWORK_ID = "networkId";
            const string UPPER_ELEMENT_ID = "upperElementId";
            const string LOWER_ELEMENT_ID = "lowerElementId";
            const string LOWER_ELEMENTS_ID = "lowerElementsId";
            const string OWNER_CLUSTER_ID = "ownerClusterId";
            const string STATUS = "status";
            const string MATRIX_TYPE = "matrixType";
            const string INVERSELY ="inversely";
            const string NA = "NA";
            const string EMPTY = "Empty";
            const string PART_FILLED_NOT_ACCCEPTED = "PartFilledNotAccepted";
            const string PART_FILLED_ACCEPTED_CONSISTENT = "PartFilledAcceptedConsistent";
            const string PART_FILLED_ACCEPTED_NO_CONSISTENT = "PartFilledAcceptedNoConsistent";
            const string FULL_FILLED_NO_CONSISTENT = "FullFilledNoConsistent";
            const string FULL_FILLED_AND_CONSISTENT = "FullFilledAndConsistent";
            const string FULL_FILLED_NO_CONSISTENT_SET_TO_AUTO_ADJUST = "FullFilledNoConsistentSetToAutoAdjust";
            const string TREE_NODE = "TreeNode";
            const string CTRL_TREE_ROOT = "CtrlTreeRoot";
            const string CLUSTER_TREE_ROOT = "ClusterTreeRoot";
            const string NODE_TREE_ROOT = "NodeTreeRoot";
            const string NETWORK_ROOT = "NetworkRoot";
            const string CONTROL = "Control";
            const string NETWORK_CLUSTER = "NetworkCluster";
            const string NETWORK_NODE = "NetworkNode";
            const string ABSOLUT_VALUE_S = "absolutValues";
            const string RELATIVE_VALUE_S = "relativeValues";


            var ajmElement = xmlDoc.CreateElement(MATRIX);

            var atUuid = xmlDoc.CreateAttribute(UUID);
            // Null ids are written as empty strings, which Read turns back into null.
            atUuid.Value = (Uuid == null) ? string.Empty : Uuid;
            ajmElement.Attributes.Append(atUuid);

            var atNetworkId = xmlDoc.CreateAttribute(NETWORK_ID);
            atNetworkId.Value = NetworkId == null ? string.Empty : NetworkId;
            ajmElement.Attributes.Append(atNetworkId);

            var atUpperElemId = xmlDoc.CreateAttribute(UPPER_ELEMENT_ID);
            atUpperElemId.Value = UpperElementId;
            ajmElement.Attributes.Append(atUpperElemId);

            var lowrElemDoc = xmlDoc.CreateElement(LOWER_ELEMENTS_ID);
            if (LowerElementsId != null && LowerElementsId.Count > 0)
            {
                foreach (var lower in LowerElementsId)
                {
                    var lowerElemNode = xmlDoc.CreateElement(LOWER_ELEMENT_ID);
                    lowerElemNode.InnerText = lower;

                    lowrElemDoc.AppendChild(lowerElemNode);
                }
            }
            ajmElement.AppendChild(lowrElemDoc);

            var atOwnerClId = xmlDoc.CreateAttribute(OWNER_CLUSTER_ID);
            atOwnerClId.Value = OwnerClusterId == null ? string.Empty : OwnerClusterId;
            ajmElement.Attributes.Append(atOwnerClId);

            var atStatus = xmlDoc.CreateAttribute(STATUS);
            // These status strings are the ones Read compares against. A status not listed here is
            // written as Empty.
            switch (Status)
            {
                case MatrixStatus.Empty:
                    {
                        atStatus.Value = EMPTY;
                        break;
                    }
                case MatrixStatus.PartFilledNotAccepted:
                    {
                        atStatus.Value = PART_FILLED_NOT_ACCCEPTED;
                        break;
                    }
                case MatrixStatus.PartFilledAcceptedConsistent:
                    {
                        atStatus.Value = PART_FILLED_ACCEPTED_CONSISTENT;
                        break;
                    }
                case MatrixStatus.PartFilledAcceptedNoConsistent:
                    {
                        atStatus.Value = PART_FILLED_ACCEPTED_NO_CONSISTENT;
                        break;
                    }
                case MatrixStatus.FullFilledNoConsistent:
                    {
                        atStatus.Value = FULL_FILLED_NO_CONSISTENT;
                        break;
                    }
                case MatrixStatus.FullFilledAndConsistent:
                    {
                        atStatus.Value = FULL_FILLED_AND_CONSISTENT;
                        break;
                    }
                case MatrixStatus.FullFilledNoConsistentSetToAutoAdjust:
                    {
                        atStatus.Value = FULL_FILLED_NO_CONSISTENT_SET_TO_AUTO_ADJUST;
                        break;
                    }
                case MatrixStatus.TreeNode:
                    {
                        atStatus.Value = TREE_NODE;
                        break;
                    }
                case MatrixStatus.CtrlTreeRoot:
                    {
                        atStatus.Value = CTRL_TREE_ROOT;
                        break;
                    }
                case MatrixStatus.ClusterTreeRoot:
                    {
                        atStatus.Value = CLUSTER_TREE_ROOT;
                        break;
                    }
                case MatrixStatus.NodeTreeRoot:
                    {
                        atStatus.Value = NODE_TREE_ROOT;
                        break;
                    }
                case MatrixStatus.NetworkRoot:
                    {
                        atStatus.Value = NETWORK_ROOT;
                        break;
                    }
                case MatrixStatus.NA:
                    {
                        atStatus.Value = NA;
                        break;
                    }
                default:
                    {
                        atStatus.Value = EMPTY;
                        break;
                    }
            }
            ajmElement.Attributes.Append(atStatus);


            var atMatrixType = xmlDoc.CreateAttribute(MATRIX_TYPE);
            // Any other type falls back to NetworkNode, the same default Read uses.
            switch (MatrixType)
            {
                case MatrixType.Control:
                    {
                        atMatrixType.Value = CONTROL;
                        break;
                    }
                case MatrixType.NetworkCluster:
                    {
                        atMatrixType.Value = NETWORK_CLUSTER;
                        break;
                    }
                case MatrixType.NetworkNode:
                    {
                        atMatrixType.Value = NETWORK_NODE;
                        break;
                    }
                default:
                    {
                        atMatrixType.Value = NETWORK_NODE;
                        break;
                    }
            }
            ajmElement.Attributes.Append(atMatrixType);

            var atInversely = xmlDoc.CreateAttribute(INVERSELY);
            // bool.ToString gives True or False, which Convert.ToBoolean in Read parses back.
            atInversely.Value = IsInversely.ToString();
            ajmElement.Attributes.Append(atInversely);


            var relativesDoc = xmlDoc.CreateElement(RELATIVE_VALUE_S);

            if (RelativeValues != null && RelativeValues.Count > 0)
            {
                foreach (var v in RelativeValues)
                {
                    var r = v.Write(xmlDoc);
                    relativesDoc.AppendChild(r);
                }
            }
            ajmElement.AppendChild(relativesDoc);

            var absolutsDoc = xmlDoc.CreateElement(ABSOLUT_VALUE_S);

            if (AbsolutValues != null && AbsolutValues.Count > 0)
            {
                foreach (var v in AbsolutValues)
                {
                    var r = v.Write(xmlDoc);
                    absolutsDoc.AppendChild(r);
                }
            }
            ajmElement.AppendChild(absolutsDoc);
            return ajmElement;
        }


        /// <summary>
        /// Linear search for the first pair whose Uid equals the external id, returning its Id.
        /// Returns null when no pair matches, and callers treat that as a parse failure.
        /// </summary>
        private string GetIdByAhpId(string ahpId, List<IdUidPair>idUidPairs)
        {
            foreach (var p in idUidPairs)
            {
                if (p.Uid.Equals(ahpId))
                    return p.Id;
            }

            return null;
        }

        /// <summary>
        /// Rebuilds the matrix from an element in another XML layout, mapping every referenced id
        /// through idUidPairs; an unmapped upper or lower element id throws. Children named cqzb
        /// become lower elements with unknown absolutes. Children named Judger_CR become relatives,
        /// read by RelativeValue.ReadAhp or ReadAhpDirect depending on the FXPD attribute.
        /// Absolutes and Status are then derived from those relatives.
        /// </summary>
        public void ReadAhp(XmlElement dataNode, List<IdUidPair> idUidPairs)
        {
            // No identifier is read from dataNode, so each import gets a new Uuid.
            string uuid = System.Guid.NewGuid().ToString();
            string networkId = null;

            //再检测一次，因为之前检查过了这个id的问题，所以
            //肯定会返回一个正确值
            string upperElementId = dataNode.GetAttribute("LLF_MK");
            string tempUpperElementId = GetIdByAhpId(upperElementId, idUidPairs);
            if (tempUpperElementId == null)
            {
                throw new Exception("AHP文件解析错误");
            }
            upperElementId = tempUpperElementId;

            string ownerClusterId = null;
            bool isInversely = false;
            MatrixStatus status = MatrixStatus.Empty;
            MatrixType mType = MatrixType.Control;

            string s1 = dataNode.GetAttribute("BFXZ");
            try
            {
                var i1 = Convert.ToInt32(s1);
            }
            catch (Exception)
            {

            }

            string s2 = dataNode.GetAttribute("JZXTLZYZ");

            try
            {
                var i2 = Convert.ToInt32(s2);
            }
            catch (Exception)
            {

            }

            List<string> lowerElementsId = new List<string>();

            List<RelativeValue> relativeValues = new List<RelativeValue>();

            List<AbsolutValue> absolutValues = new List<AbsolutValue>();


            // Enumerating the children as XmlElement requires every child to be an element. Child
            // names are compared after trimming.
            foreach (XmlElement i in dataNode.ChildNodes)
            {
                if (i.Name.Trim().Equals("cqzb"))
                {
                    string lowerElement = i.InnerText;
                    string tmpLowerElem = GetIdByAhpId(lowerElement, idUidPairs);
                    if (tmpLowerElem == null)
                    {
                        throw new Exception("AHP文件解析错误");
                    }

                    lowerElement = tmpLowerElem;
                    lowerElementsId.Add(lowerElement);
                    AbsolutValue aValue = new AbsolutValue(lowerElement,
                        -1);

                    absolutValues.Add(aValue);
                }

                if (i.Name.Trim().Equals("Judger_CR"))
                {
                    string inversely = i.GetAttribute("FXPD");
                    //在IsInversely==true的时候Value得到的值
                    bool isInverseJudge = false;

                    try
                    {
                        // Convert.ToBoolean accepts only True or False, in any letter case. Any
                        // other text, an empty attribute included, lands in the catch and is read
                        // as a normal judgement.
                        isInverseJudge = Convert.ToBoolean(inversely);
                    }
                    catch (Exception )
                    {
                        isInverseJudge = false;
                    }
                    // Both branches create a fresh RelativeValue; they differ only in which reader
                    // method fills it.
                    if (isInverseJudge == false)
                    {
                        RelativeValue rValue = new RelativeValue();

                        rValue.ReadAhp(i, idUidPairs);

                        relativeValues.Add(rValue);
                    }
                    else
                    {
                        //在反对角线上的值反过来了，需要取倒数  
                        RelativeValue rValue = new RelativeValue();

                        rValue.ReadAhpDirect(i, idUidPairs);

                        relativeValues.Add(rValue);
                    }
                }
            }

            if (uuid == null)
            {
                Uuid = System.Guid.NewGuid().ToString();
            }
            else
            {
                Uuid = uuid;
            }

            NetworkId = networkId;
            UpperElementId = upperElementId;
            LowerElementsId = lowerElementsId;
            OwnerClusterId = ownerClusterId;
            Status = status;
            MatrixType = mType;
            // The matrix itself is always treated as non-inverse here, because direction is
            // handled per relative while reading.
            IsInversely = isInversely;
            RelativeValues = relativeValues;
            AbsolutValues = absolutValues;
            // The absolutes are still all -1 here, so the total falls back to 1 and they become
            // the computed weights. RefreshStatus then classifies the matrix.
            GenAbsolutesByRelatives();
            RefreshStatus();
        }

        /// <summary>
        /// Restores a matrix from an element produced by Write, replacing ids, status, type,
        /// direction and all three lists. Nothing is recomputed, so Status and the values stay
        /// exactly as stored. The PSO settings, eigen method and flags of this instance are kept.
        /// </summary>
        public void Read(XmlElement dataNode)
        {
            string uuid, networkId, upperElementId, ownerClusterId;
            bool isInversely;
            MatrixStatus status;
            MatrixType mType;

            List<string> lowerElementsId;
            List<RelativeValue> relativeValues;
            List<AbsolutValue> absolutValues;

            {
                uuid = dataNode.GetAttribute("uuid");

                // GetAttribute returns an empty string for a missing attribute, so a missing or
                // empty uuid becomes null here. A null uuid is replaced by a new Guid further
                // down.
                if (uuid.Equals(string.Empty))
                    uuid = null;

                networkId = dataNode.GetAttribute("networkId");

                if (networkId.Equals(string.Empty))
                    networkId = null;


                upperElementId = dataNode.GetAttribute("upperElementId");

                //暂时不考虑多个属性的情况
                string matrixType = dataNode.GetAttribute("matrixType");
                // Unknown or missing type text falls back to NetworkNode.
                mType = MatrixType.NetworkNode;

                if (matrixType.Equals("Control"))
                    mType = MatrixType.Control;

                if (matrixType.Equals("NetworkCluster"))
                    mType = MatrixType.NetworkCluster;

                if (matrixType.Equals("NetworkNode"))
                    mType = MatrixType.NetworkNode;

                ownerClusterId = dataNode.GetAttribute("ownerClusterId");

                if (ownerClusterId.Equals(string.Empty))
                    ownerClusterId = null;

                // Throws FormatException unless the inversely attribute reads True or False.
                isInversely = Convert.ToBoolean(dataNode.GetAttribute("inversely"));

                string statusValue = dataNode.GetAttribute("status");

                // Unrecognised status text leaves Empty in place; each known name overrides it.
                status = MatrixStatus.Empty;

                if (statusValue.Equals("PartFilledNotAccepted"))
                    status = MatrixStatus.PartFilledNotAccepted;

                if (statusValue.Equals("PartFilledAcceptedConsistent"))
                    status = MatrixStatus.PartFilledAcceptedConsistent;

                if (statusValue.Equals("PartFilledAcceptedNoConsistent"))
                    status = MatrixStatus.PartFilledAcceptedNoConsistent;

                if (statusValue.Equals("FullFilledNoConsistent"))
                    status = MatrixStatus.FullFilledNoConsistent;

                if (statusValue.Equals("FullFilledAndConsistent"))
                    status = MatrixStatus.FullFilledAndConsistent;

                if (statusValue.Equals("FullFilledNoConsistentSetToAutoAdjust"))
                    status = MatrixStatus.FullFilledNoConsistentSetToAutoAdjust;

                if (statusValue.Equals("TreeNode"))
                    status = MatrixStatus.TreeNode;

                if (statusValue.Equals("CtrlTreeRoot"))
                    status = MatrixStatus.CtrlTreeRoot;

                if (statusValue.Equals("ClusterTreeRoot"))
                    status = MatrixStatus.ClusterTreeRoot;

                if (statusValue.Equals("NodeTreeRoot"))
                    status = MatrixStatus.NodeTreeRoot;

                if (statusValue.Equals("NetworkRoot"))
                    status = MatrixStatus.NetworkRoot;

                if (statusValue.Equals("NA"))
                    status = MatrixStatus.NA;
                



                // The lowerElementsId, relativeValues and absolutValues children must all exist.
                // Each of their children must be an element for the casts to succeed.
                var lowerElementsIdNode = dataNode["lowerElementsId"];
                lowerElementsId = new List<string>();
                IEnumerator elemEnum = lowerElementsIdNode.ChildNodes.GetEnumerator();
                while (elemEnum.MoveNext())
                {
                    string value2 = ((XmlElement)elemEnum.Current).InnerText;
                    lowerElementsId.Add(value2);
                }

                relativeValues = new List<RelativeValue>();
                var relativesNode = dataNode["relativeValues"];
                var relaEnum = relativesNode.GetEnumerator();

                while (relaEnum.MoveNext())
                {
                    var R = new RelativeValue();
                    R.Read((XmlElement)relaEnum.Current);

                    relativeValues.Add(R);
                }


                absolutValues = new List<AbsolutValue>();
                var absolutesNode = dataNode["absolutValues"];
                var abslEnum = absolutesNode.GetEnumerator();

                while (abslEnum.MoveNext())
                {
                    XmlElement one2 = (XmlElement)abslEnum.Current;
                    var A = new AbsolutValue();
                    A.Read(one2);
                    absolutValues.Add(A);
                }

                if (uuid != null)
                {
                    Uuid = uuid;
                }
                else
                {
                    Uuid = System.Guid.NewGuid().ToString();
                }

                NetworkId = networkId;

                UpperElementId = upperElementId;
                LowerElementsId = lowerElementsId;

                OwnerClusterId = ownerClusterId;
                Status = status;
                MatrixType = mType;
                // The lists read above are assigned after the direction. Any regeneration the
                // setter runs therefore cannot overwrite the stored relatives.
                IsInversely = isInversely;
                RelativeValues = relativeValues;
                AbsolutValues = absolutValues;
            }
        }

        /// <summary>
        /// Copies through the main constructor, which builds default lists over the same lower
        /// elements, and then overwrites those lists with new RelativeValue and AbsolutValue
        /// objects holding the same ids and values. Edits to the clone's values therefore do not
        /// reach the original. The clone gets its own LowerElementsId list, shares PsoArguments,
        /// and starts with CalcResultMatrix unset.
        /// </summary>
        public JudgementMatrix Clone()
        {
            var anotherMatrix = new JudgementMatrix(NetworkId, UpperElementId, OwnerClusterId,
                LowerElementsId, IsInversely, MatrixType, _matrixEmMethod, _emPrecise,PsoArguments);

            // Assigned after construction so the clone keeps the source Uuid instead of the fresh
            // one the constructor made.
            anotherMatrix.Uuid = Uuid;
            anotherMatrix.IsGlobalFillWhenGroupDecision = IsGlobalFillWhenGroupDecision;
            anotherMatrix.IsAcceptable = IsAcceptable;
            anotherMatrix.IsOneDimense = IsOneDimense;
            anotherMatrix.IsAdjustMatrix = IsAdjustMatrix;
            anotherMatrix.IsGenRelativesByAbsolutes = IsGenRelativesByAbsolutes;
            anotherMatrix.RelativeValues = new List<RelativeValue>(RelativeValues.Count);
            {
                foreach (var v in RelativeValues)
                {
                    var rv = new RelativeValue(v.Element1Id,
                        v.Element2Id, v.Value);

                    anotherMatrix.RelativeValues.Add(rv);
                }

                anotherMatrix.AbsolutValues =
                    new List<AbsolutValue>(AbsolutValues.Count);
            }

            // Status is copied as it stands and is not recomputed for the clone.
            anotherMatrix.Status = Status;

            {
                foreach (var v in AbsolutValues)
                {
                    var av = new AbsolutValue(v.ElementId, v.Value);
                    anotherMatrix.AbsolutValues.Add(av);
                }
            }

            return anotherMatrix;
        }
    }
}
