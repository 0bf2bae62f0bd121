/*
 * Records the outcome of checking and adjusting one judgement matrix for an expert and a network.
 * The constructor grades that outcome once into a result type and a High, Medium or Low level. The
 * grade depends first on the acceptable-without-consistency flag, then on the adjustment
 * algorithm, the consistency value after adjustment and the number of adjusted entries.
 * CheckResultType and CheckResultLevel have no setters, so changing an input or a threshold after
 * construction leaves the stored grade unchanged; build a new object to regrade.
 */
namespace ObleRo.DataStructure
{
    public class MatrixCheckResult
    {
        /// <summary>
        /// Copies every argument into its field before grading, because the branches below read the
        /// fields. The threshold fields already hold their initial values at this point, since
        /// field initializers run before the constructor body.
        /// </summary>
        public MatrixCheckResult(string expertId, string networkId, JudgementMatrix.JudgementMatrix matrixData, string matrixUpperText, string matrixOwnerText, int dimense, JudgementMatrix.MatrixAdjustAlgorithm adjustAlgorithm, double consistenceBeforeAdjust, double consistenceAfterAdjust, double lambdaMaxBeforeAdjust, double lambdaMaxAfterAdjust, int adjustOptimateNumber, bool isAcceptableNoConsistent)
        {
            this._expertId = expertId;
            this._networkId = networkId;
            this._matrixData = matrixData;
            this._matrixUpperText = matrixUpperText;
            this._matrixOwnerText = matrixOwnerText;
            this._dimense = dimense;
            this._adjustAlgorithm = adjustAlgorithm;
            this._consistenceBeforeAdjust = consistenceBeforeAdjust;
            this._consistenceAfterAdjust = consistenceAfterAdjust;
            this._lambdaMaxBeforeAdjust = lambdaMaxBeforeAdjust;
            this._lambdaMaxAfterAdjust = lambdaMaxAfterAdjust;
            this._adjustOptimateNumber = adjustOptimateNumber;
            this._isAcceptableNoConsistent = isAcceptableNoConsistent;

            // The flag outranks everything else: when it is set, the result is
            // IsAcceptableNoConsistent at High whatever the algorithm or consistency values, and
            // the switch is skipped.
            if (this._isAcceptableNoConsistent)
            {
                this._checkResultType = MatrixCheckResultType.IsAcceptableNoConsistent;
                this._checkResultLevel = MatrixCheckResultLevel.High;
                return;
            }

            switch (adjustAlgorithm)
            {
                // Interval adjustment: a value after adjustment of at most 0.1 is
                // MinChangeConsistence at Low. Anything larger, or NaN, which fails the
                // comparison, is MinChangeInconsistence at High.
                case JudgementMatrix.MatrixAdjustAlgorithm.IntervalNumber:
                    if (this._consistenceAfterAdjust <= 0.1)
                    {
                        this._checkResultType = MatrixCheckResultType.MinChangeConsistence;
                        this._checkResultLevel = MatrixCheckResultLevel.Low;
                    }
                    else
                    {
                        this._checkResultType = MatrixCheckResultType.MinChangeInconsistence;
                        this._checkResultLevel = MatrixCheckResultLevel.High;
                    }
                    break;
                // A failed optimal-direction adjustment is graded inconsistent at High, regardless
                // of the consistency values.
                case JudgementMatrix.MatrixAdjustAlgorithm.OptimalDirectionFailed:
                    this._checkResultType = MatrixCheckResultType.MaxOptimalDirectionChangeInconsistence;
                    this._checkResultLevel = MatrixCheckResultLevel.High;
                    break;
                // Optimal-direction adjustment: a value above 0.1 after adjustment is inconsistent
                // at High. Otherwise exactly one adjusted entry gives the ChangeOne type at Low,
                // and any other count, zero included, goes to the Multi branch.
                case JudgementMatrix.MatrixAdjustAlgorithm.OptimalDirection:
                    if (this._consistenceAfterAdjust > 0.1)
                    {
                        this._checkResultType = MatrixCheckResultType.MaxOptimalDirectionChangeInconsistence;
                        this._checkResultLevel = MatrixCheckResultLevel.High;
                    }
                    else if (this._adjustOptimateNumber == 1)
                    {
                        this._checkResultType = MatrixCheckResultType.MaxOptimalDirectionChangeOne;
                        this._checkResultLevel = MatrixCheckResultLevel.Low;
                    }
                    else
                    {
                        this._checkResultType = MatrixCheckResultType.MaxOptimalDirectionChangeMulti;
                        // Counts the entries above the diagonal of a dimense-by-dimense matrix;
                        // for example, 4 gives 4*3/2 = 6. Because the numerator below is cast to
                        // double, a dimense of 0 or 1 gives a pairCount of 0 and an infinite or
                        // NaN ratio rather than a DivideByZeroException.
                        int pairCount = this._dimense * (this._dimense - 1) / 2;
                        // The ratio test runs before the count test, so a small count can still be
                        // High. With 6 pairs, 3 adjusted gives 0.5 > 0.333334, which is High,
                        // while 2 adjusted gives about 0.3333 and then 2 <= 2, which is Low. With
                        // 15 pairs, 3 adjusted gives 0.2 and exceeds 2, which is Medium.
                        if ((double)this._adjustOptimateNumber / pairCount > this.ThresholdOfMatrixAdjustOptimalDirectionHighLevel)
                        {
                            this._checkResultLevel = MatrixCheckResultLevel.High;
                        }
                        else if (this._adjustOptimateNumber <= this.ThresholdNumberOfMatrixAdjustOptimalDirectionMediumLevel)
                        {
                            this._checkResultLevel = MatrixCheckResultLevel.Low;
                        }
                        else
                        {
                            this._checkResultLevel = MatrixCheckResultLevel.Medium;
                        }
                    }
                    break;
                // Any other algorithm value is graded inconsistent at High.
                default:
                    this._checkResultType = MatrixCheckResultType.MaxOptimalDirectionChangeInconsistence;
                    this._checkResultLevel = MatrixCheckResultLevel.High;
                    break;
            }
        }

        /// <summary>
        /// Share of the upper-triangle entries that may be adjusted before a multi-entry
        /// optimal-direction result becomes High. It is compared with a strict greater-than and is
        /// read only by the constructor.
        /// </summary>
        public double ThresholdOfMatrixAdjustOptimalDirectionHighLevel = 0.333334;

        /// <summary>
        /// Largest adjusted-entry count that still grades a multi-entry optimal-direction result
        /// Low when the ratio test has not already made it High; counts above it give Medium.
        /// </summary>
        public int ThresholdNumberOfMatrixAdjustOptimalDirectionMediumLevel = 2;

        private MatrixCheckResultType _checkResultType;

        private MatrixCheckResultLevel _checkResultLevel;

        private string _expertId;

        private string _expertName;

        private string _networkId;

        private string _matrixUpperText;

        private string _matrixOwnerText;

        private int _dimense;

        private JudgementMatrix.MatrixAdjustAlgorithm _adjustAlgorithm;

        private double _consistenceBeforeAdjust;

        private double _consistenceAfterAdjust;

        private double _lambdaMaxBeforeAdjust;

        private double _lambdaMaxAfterAdjust;

        private int _adjustOptimateNumber;

        private bool _isAcceptableNoConsistent;

        private JudgementMatrix.JudgementMatrix _matrixData;

        public MatrixCheckResultType CheckResultType
        {
            get
            {
                return this._checkResultType;
            }
        }

        public MatrixCheckResultLevel CheckResultLevel
        {
            get
            {
                return this._checkResultLevel;
            }
        }

        public string ExpertId
        {
            get
            {
                return this._expertId;
            }
            set
            {
                this._expertId = value;
            }
        }

        public string NetworkId
        {
            get
            {
                return this._networkId;
            }
            set
            {
                this._networkId = value;
            }
        }

        public JudgementMatrix.JudgementMatrix MatrixData
        {
            get
            {
                return this._matrixData;
            }
            set
            {
                this._matrixData = value;
            }
        }

        public string MatrixUpperText
        {
            get
            {
                return this._matrixUpperText;
            }
            set
            {
                this._matrixUpperText = value;
            }
        }

        public string MatrixOwnerText
        {
            get
            {
                return this._matrixOwnerText;
            }
            set
            {
                this._matrixOwnerText = value;
            }
        }

        /// <summary>
        /// Matrix order from which the constructor derives the upper-triangle pair count; nothing
        /// checks it against the size of MatrixData.
        /// </summary>
        public int Dimense
        {
            get
            {
                return this._dimense;
            }
            set
            {
                this._dimense = value;
            }
        }

        public JudgementMatrix.MatrixAdjustAlgorithm AdjustAlgorithm
        {
            get
            {
                return this._adjustAlgorithm;
            }
            set
            {
                this._adjustAlgorithm = value;
            }
        }

        public double ConsistenceBeforeAdjust
        {
            get
            {
                return this._consistenceBeforeAdjust;
            }
            set
            {
                this._consistenceBeforeAdjust = value;
            }
        }

        public double ConsistenceAfterAdjust
        {
            get
            {
                return this._consistenceAfterAdjust;
            }
            set
            {
                this._consistenceAfterAdjust = value;
            }
        }

        public double LambdaMaxBeforeAdjust
        {
            get
            {
                return this._lambdaMaxBeforeAdjust;
            }
            set
            {
                this._lambdaMaxBeforeAdjust = value;
            }
        }

        public double LambdaMaxAfterAdjust
        {
            get
            {
                return this._lambdaMaxAfterAdjust;
            }
            set
            {
                this._lambdaMaxAfterAdjust = value;
            }
        }

        public int AdjustOptimateNumber
        {
            get
            {
                return this._adjustOptimateNumber;
            }
            set
            {
                this._adjustOptimateNumber = value;
            }
        }

        public bool IsAcceptableNoConsistent
        {
            get
            {
                return this._isAcceptableNoConsistent;
            }
            set
            {
                this._isAcceptableNoConsistent = value;
            }
        }
    }
}
