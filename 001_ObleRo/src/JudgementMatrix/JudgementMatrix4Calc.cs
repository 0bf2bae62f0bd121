/*
 * Builds a square reciprocal comparison matrix from a JudgementMatrix and derives from it a weight
 * per lower element, a largest-eigenvalue estimate, CI, RI and the consistency ratio CR, using the
 * sum, root or power method. It keeps a working matrix and a frozen original copy. The Cal…
 * methods read one of the two but write into the same shared result fields, so those fields
 * describe whichever matrix was calculated last. When CR is not below 0.1, AdjustMatrix repairs
 * the working matrix either through PsoAhp or through a greedy loop. That loop probes each upper
 * cell with GetInfluenceDegreeMatrix and moves the most helpful one toward the value
 * CalAdjustValue estimates from the other cells. A cell value of -1 marks a missing comparison
 * throughout.
 */
using ObleRo.Common;
using ObleRo.DataStructure;
using ObleRo.Pso;
using ObleRo.Utilities;
using System;
using System.Collections.Generic;

namespace ObleRo.JudgementMatrix
{
    public partial class JudgementMatrix4Calc
    {
        #region fields
        /// <summary>
        /// Copied from jm.UpperElementId by the constructor and carried over by Clone; no
        /// calculation here reads it.
        /// </summary>
        private string _upperElementID;//Owner id
        /// <summary>
        /// Copied from jm.OwnerClusterId and carried over by Clone; only stored here.
        /// </summary>
        private string _ownerClusterID;
        /// <summary>
        /// Working matrix that the calculations read and the repair methods rewrite in place. It is
        /// kept reciprocal, with a[j][i] = 1/a[i][j], and a missing pair holds -1 in both cells.
        /// </summary>
        private double[][] _matrix4calc;
        /// <summary>
        /// Frozen copy of the matrix as built from the comparison set. Failed repairs copy it back
        /// into the working matrix, and the Ori calculation variants read it instead of the working
        /// one.
        /// </summary>
        private double[][] _ori_matrix4calc;
        /// <summary>
        /// One weight per lower element, in the order of _lowerElementIDs. Each value is -1 until a
        /// Cal… method writes it, and every calculation overwrites it, including the probes made
        /// during repair.
        /// </summary>
        private double[] _weightinessScales;
        /// <summary>
        /// Order of these IDs defines the row and column order of both matrices and of the weights.
        /// </summary>
        private string[] _lowerElementIDs;
        /// <summary>
        /// Bound for the by-element-ID lookups, so it has to equal the length of _lowerElementIDs.
        /// </summary>
        private int _lowerElementCount;
        /// <summary>
        /// _lambdaMax, _ci, _ri and _cr start at -1 and are written together by each calculation.
        /// </summary>
        private double _lambdaMax;
        private double _ci;
        private double _ri;
        private double _cr;
        /// <summary>
        /// Starts at -1; nothing in this class computes it, it is only set through its property or
        /// copied by Clone.
        /// </summary>
        private double _weightinessToGoal;
        /// <summary>
        /// Table that GetRiByN reads. It must be set before any calculation that gets past the
        /// single-element shortcut.
        /// </summary>
        private Ri _riList;
        /// <summary>
        /// Set by AdjustMatrix to the repair it chose; it keeps its default when AdjustMatrix
        /// returns before choosing.
        /// </summary>
        private MatrixAdjustAlgorithm _adjustAlgorithm;
        #endregion
        /// <summary>
        /// Hands out the live array that Weights also returns, so a write through either is seen by
        /// both and by the ID lookups.
        /// </summary>
        public double[] WeightinessScales { get => _weightinessScales; set => _weightinessScales = value; }
        public string[] LowerElementsId { get => _lowerElementIDs; set => _lowerElementIDs = value; }
        public double CR { get => _cr; set => _cr = value; }
        /// <summary>
        /// Replacing the table changes the RI, and so the CR, of every later calculation.
        /// </summary>
        public Ri RiList { get => _riList; set => _riList = value; }
        #region constructor
        /// <summary>
        /// Leaves both matrices and the RI table null, so no calculation can run until they are
        /// assigned through the properties, as Clone does.
        /// </summary>
        public JudgementMatrix4Calc()
        {
            _weightinessScales = null;
            _lowerElementIDs = null;
            _lambdaMax = -1;
            _ci = -1;
            _ri = -1;
            _weightinessToGoal = -1;
            _cr = -1;
        }

        /// <summary>
        /// Builds an n×n working matrix, where n is the number of lower elements in jm, and
        /// snapshots it into the original copy. The RI table is stored by reference.
        /// </summary>
        public JudgementMatrix4Calc(JudgementMatrix jm, Ri riList)
        {
            int counter, nc;
            _lambdaMax = -1;
            _ci = -1;
            _ri = -1;
            _cr = -1;
            _weightinessToGoal = -1;
            _upperElementID = jm.UpperElementId;
            _ownerClusterID = jm.OwnerClusterId;
            _lowerElementCount = jm.LowerElementsId.Count;
            _riList = riList;
            _weightinessScales = new double[jm.LowerElementsId.Count];
            // Weights read before any calculation come back as -1.
            for (counter = 0; counter < _weightinessScales.Length; counter++)
            {
                _weightinessScales[counter] = -1;
            }
            // IDs are copied into an array of their own, so later changes to jm's list do not
            // reach this instance.
            _lowerElementIDs = new string[jm.LowerElementsId.Count];
            for (counter = 0; counter < jm.LowerElementsId.Count; counter++)
            {
                _lowerElementIDs[counter] = jm.LowerElementsId[counter];
            }

            // Rows of the two matrices are allocated separately, so the original never shares a
            // row array with the working matrix.
            _ori_matrix4calc = new double[jm.LowerElementsId.Count][];
            #region circuit
            _matrix4calc = new double[jm.LowerElementsId.Count][];
            for (counter = 0; counter < jm.LowerElementsId.Count; counter++)
            {
                _matrix4calc[counter] = new double[jm.LowerElementsId.Count];
                _ori_matrix4calc[counter] = new double[jm.LowerElementsId.Count];
            }
            #endregion
            // Rows are filled top to bottom, so when a lower cell takes the reciprocal of its
            // mirrored upper cell, that upper cell has already been read from jm. A missing upper
            // value of -1 gives 1/-1 = -1, so both cells of the pair carry the marker. Example:
            // GetRelative(A, B) = 3 puts 3 in [0][1] and 1/3 in [1][0].
            for (counter = 0; counter < jm.LowerElementsId.Count; counter++)
            {
                for (nc = 0; nc < jm.LowerElementsId.Count; nc++)
                {
                    if (counter == nc)
                    {
                        _matrix4calc[counter][nc] = 1;
                    }
                    else if (counter > nc)
                    {
                        _matrix4calc[counter][nc] = 1 / _matrix4calc[nc][counter];
                    }
                    else
                    {
                        _matrix4calc[counter][nc] = jm.GetRelative(jm.LowerElementsId[counter], jm.LowerElementsId[nc]);
                    }
                }
            }

            // Copies values rather than row references, so repairs of the working matrix leave the
            // original intact.
            for (counter = 0; counter < jm.LowerElementsId.Count; counter++)
            {
                for (nc = 0; nc < jm.LowerElementsId.Count; nc++)
                {
                    _ori_matrix4calc[counter][nc] = _matrix4calc[counter][nc];
                }
            }
        }
        #endregion
        /// <summary>
        /// Both properties expose the live arrays. Writing into them changes what the calculations
        /// and repairs see, and assigning a new array replaces the matrix outright.
        /// </summary>
        public double[][] InnerMatrix { get => _matrix4calc; set => _matrix4calc = value; }
        public double[][] OriMatrix { get => _ori_matrix4calc; set => _ori_matrix4calc = value; }
        public double LambdaMax { get => _lambdaMax; set => _lambdaMax = value; }
        public double WeightinessToGoal { get => _weightinessToGoal; set => _weightinessToGoal = value; }
        public double CI { get => _ci; set => _ci = value; }
        public double RI { get => _ri; set => _ri = value; }
        public double GetMatrixValueByIndex(int row, int col)
        {
            // A null matrix gives -1, the same value that marks a missing cell, so the result
            // alone cannot tell the two apart.
            if (_matrix4calc == null) return -1;
            return _matrix4calc[row][col];
        }
        public double GetNoAdjustedMatrixValueByIndex(int row, int col)
        {
            // Same rule as GetMatrixValueByIndex, applied to the unadjusted copy.
            if (_ori_matrix4calc == null) return -1;
            return _ori_matrix4calc[row][col];
        }
        /// <summary>
        /// Settable independently of the arrays; the ID lookups trust this count, so it must match
        /// LowerElementsId.
        /// </summary>
        public int LowerElementCount { get => _lowerElementCount; set => _lowerElementCount = value; }
        /// <summary>
        /// calc the weightiness of current judgement matrix, sets
        ///     the lambdaMax, CI, RI, CR and returns the CR
        /// </summary>
        public double CalWeightiness(EmMethod emType = EmMethod.Power, double emPrecise = 1e-8)
        {
            // Unlisted EmMethod values end up on the power method.
            return CalWeightinessEM(emType, emPrecise);
        }
        /// <summary>
        /// Reads the original matrix, but the weights, lambdaMax, CI, RI and CR it computes
        /// overwrite the same fields the working-matrix calculation uses.
        /// </summary>
        public double CalWeightinessOri(EmMethod emType = EmMethod.Power, double emPrecise = 1e-8)
        {
            return CalWeightinessEMOri(emType, emPrecise);
        }
        public double CalWeightinessEM(EmMethod emType = EmMethod.Power, double emPrecise = 1e-8)
        {
            switch (emType)
            {
                case EmMethod.Root:
                    return CalWeightinessEMRoot(false);
                case EmMethod.Sum:
                    return CalWeightinessEMSum();
                case EmMethod.Power:
                    return CalWeightinessEMPower(emPrecise);
                // Any EmMethod value not listed above is treated as Power.
                default:
                    return CalWeightinessEMPower(emPrecise);
            }
        }
        /// <summary>
        /// Column-normalisation estimate. Each column of the prepared matrix is divided by its sum,
        /// the row sums of the result are normalised to total 1, and lambdaMax is the mean of
        /// (A·w)_i / w_i. Example [[1,3],[1/3,1]]: column sums are 4/3 and 4, the normalised rows
        /// sum to 1.5 and 0.5, the weights are 0.75 and 0.25, both ratios are 2, so lambdaMax = 2
        /// and CI = 0.
        /// </summary>
        private double CalWeightinessEMSum()
        {
            int counter;
            int nc;
            double[] tmpWeightiness;
            double[] tmpValues;
            double[] tmpColumnSum;
            double tmpSum;
            double tmpRowSum;
            double[][] tmpA;
            double[][] tmpAwDivWs;
            int lenofWeightiness;
            int rowMissingCount, missingCount;
            double lambdaMax, missingRatio, ci, tmpRI;

            // One element needs no comparison: weight 1, lambdaMax 1, and CI, RI and CR all 0,
            // without an RI lookup.
            if (_matrix4calc.GetLength(0) == 1)
            {
                _lambdaMax = 1;
                _weightinessScales[0] = 1;
                _ci = 0;
                _ri = 0;
                _cr = 0;
                return 0;
            }
            tmpWeightiness = new double[_matrix4calc.GetLength(0)];
            tmpValues = new double[_matrix4calc.GetLength(0)];
            lenofWeightiness = _matrix4calc.GetLength(0);
            tmpSum = 0;
            tmpA = new double[lenofWeightiness][];
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpA[counter] = new double[lenofWeightiness];
            }
            // Prepares tmpA: a -1 cell becomes 0, and the diagonal becomes 1 plus the number of -1
            // cells in that row. Example: the row [1, -1, 4] becomes [2, 0, 4]. missingCount
            // totals the markers over all rows, so a missing pair counts twice.
            missingCount = 0;
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                rowMissingCount = 0;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    if (Math.Abs(_matrix4calc[counter][nc] + 1) < 1e-8)
                    {
                        rowMissingCount++;
                    }
                }
                missingCount += rowMissingCount;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    if (counter == nc)
                    {
                        tmpA[counter][nc] = rowMissingCount + 1;
                    }
                    else if (Math.Abs(_matrix4calc[counter][nc] + 1) < 1e-8)
                    {
                        tmpA[counter][nc] = 0;
                    }
                    else
                    {
                        tmpA[counter][nc] = _matrix4calc[counter][nc];
                    }
                }
            }
            // tmpColumnSum starts at zero from allocation and gathers each column over all rows
            // before any division.
            tmpColumnSum = new double[lenofWeightiness];
            tmpAwDivWs = new double[lenofWeightiness][];
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpAwDivWs[counter] = new double[lenofWeightiness];
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    tmpColumnSum[nc] += tmpA[counter][nc];
                }
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    tmpAwDivWs[counter][nc] = tmpA[counter][nc] / tmpColumnSum[nc];
                }
            }
            // Row sums of the column-normalised matrix; they total n before the normalisation that
            // follows.
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    tmpWeightiness[counter] += tmpAwDivWs[counter][nc];
                }
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpSum += tmpWeightiness[counter];
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpWeightiness[counter] = tmpWeightiness[counter] / tmpSum;
                _weightinessScales[counter] = tmpWeightiness[counter];
            }
            // Consistency check of the weights: for a perfectly consistent matrix every (A·w)_i /
            // w_i equals n, so lambdaMax rises above n as inconsistency grows.
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpRowSum = 0;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    tmpRowSum += tmpA[counter][nc] * tmpWeightiness[nc];
                }
                tmpValues[counter] = tmpRowSum / tmpWeightiness[counter];
            }
            lambdaMax = 0;
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                lambdaMax += tmpValues[counter];
            }
            lambdaMax = lambdaMax / lenofWeightiness;
            _lambdaMax = lambdaMax;
            // missingRatio shrinks the CI divisor. Example: n = 4 with one missing pair gives
            // missingCount 2, a ratio of 0.5, and a divisor of 4 - 1 - 0.5 = 2.5 instead of 3.
            missingRatio = missingCount / (double)lenofWeightiness;
            ci = (lambdaMax - lenofWeightiness) / (lenofWeightiness - 1 - missingRatio);
            // An RI within 1e-8 of 0 gives CR 0, and an RI within 1e-8 of -1 gives CR -1. CI and
            // RI are stored in both cases, and otherwise CR = CI / RI is both stored and returned.
            tmpRI = GetRiByN(lenofWeightiness);
            if (Math.Abs(tmpRI - 0) < 1e-8)
            {
                _ci = ci;
                _ri = tmpRI;
                _cr = 0;
                return 0;
            }
            if (Math.Abs(tmpRI + 1) < 1e-8)
            {
                _ci = ci;
                _ri = tmpRI;
                _cr = -1;
                return -1;
            }
            _ci = ci;
            _ri = tmpRI;
            _cr = _ci / _ri;
            return ci / tmpRI;
        }

        /// <summary>
        /// Geometric-mean estimate on the same prepared matrix. Row geometric means are normalised
        /// to total 1, then lambdaMax is averaged from (A·w)_i / w_i. Example [[1,3],[1/3,1]]: √3 ≈
        /// 1.732 and √(1/3) ≈ 0.577 sum to 2.309, giving weights 0.75 and 0.25 and lambdaMax 2.
        /// </summary>
        private double CalWeightinessEMRoot(bool isFakeCalc = false)
        {
            int counter;
            int nc;
            double[] tmpWeightiness;
            double[] tmpValues;
            double tmpSum;
            double tmpRowSum;
            double[][] tmpA;
            int lenofWeightiness;
            int rowMissingCount, missingCount;
            double lambdaMax, missingRatio, ci, tmpRI;

            // Same single-element shortcut as the sum method.
            if (_matrix4calc.GetLength(0) == 1)
            {
                _lambdaMax = 1;
                _weightinessScales[0] = 1;
                _ci = 0;
                _ri = 0;
                _cr = 0;
                return 0;
            }
            tmpWeightiness = new double[_matrix4calc.GetLength(0)];
            tmpValues = new double[_matrix4calc.GetLength(0)];
            lenofWeightiness = _matrix4calc.GetLength(0);
            tmpSum = 0;
            tmpA = new double[lenofWeightiness][];
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpA[counter] = new double[lenofWeightiness];
            }
            missingCount = 0;
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                rowMissingCount = 0;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    if (Math.Abs(_matrix4calc[counter][nc] + 1) < 1e-8)
                    {
                        rowMissingCount++;
                    }
                }
                missingCount += rowMissingCount;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    if (counter == nc)
                    {
                        tmpA[counter][nc] = rowMissingCount + 1;
                    }
                    else if (Math.Abs(_matrix4calc[counter][nc] + 1) < 1e-8)
                    {
                        tmpA[counter][nc] = 0;
                    }
                    else
                    {
                        tmpA[counter][nc] = _matrix4calc[counter][nc];
                    }
                }
            }
            // GetRootWiByIndex leaves out the zeros placed for missing cells but still takes the
            // n-th root over the full dimension.
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpWeightiness[counter] = GetRootWiByIndex(tmpA, counter);
                tmpSum += tmpWeightiness[counter];
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpWeightiness[counter] = tmpWeightiness[counter] / tmpSum;
                _weightinessScales[counter] = tmpWeightiness[counter];
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpRowSum = 0;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    tmpRowSum += tmpA[counter][nc] * tmpWeightiness[nc];
                }
                tmpValues[counter] = tmpRowSum / tmpWeightiness[counter];
            }
            lambdaMax = 0;
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                lambdaMax += tmpValues[counter];
            }
            lambdaMax = lambdaMax / lenofWeightiness;
            _lambdaMax = lambdaMax;
            missingRatio = missingCount / (double)lenofWeightiness;
            // CI, RI and CR follow the same rules as in the sum method, including the missing-pair
            // divisor.
            ci = (lambdaMax - lenofWeightiness) / (lenofWeightiness - 1 - missingRatio);
            tmpRI = GetRiByN(lenofWeightiness);
            if (Math.Abs(tmpRI - 0) < 1e-8)
            {
                _ci = ci;
                _ri = tmpRI;
                _cr = 0;
                return 0;
            }
            if (Math.Abs(tmpRI + 1) < 1e-8)
            {
                _ci = ci;
                _ri = tmpRI;
                _cr = -1;
                return -1;
            }
            _ci = ci;
            _ri = tmpRI;
            _cr = _ci / _ri;
            return ci / tmpRI;
        }
        /// <summary>
        /// Power iteration on the prepared matrix. Starting from all ones, the vector is multiplied
        /// by tmpA, the largest component becomes the eigenvalue estimate, and the vector is
        /// rescaled so that component is 1. This repeats until two successive estimates differ by
        /// less than precise, and the last rescaled vector, normalised to sum 1, gives the weights.
        /// </summary>
        private double CalWeightinessEMPower(double precise)
        {
            int counter;
            int nc;
            double[] tmpWeightiness;
            double lastTmpLambdaMax, newTmpLambdaMax;
            double[] newTmpWstteams;
            double[] lastTmpWstteams;
            double sum;
            double tmpRowSum;
            int lenofWeightiness;
            double[][] tmpA;
            int rowMissingCount, missingCount;
            double missingRatio, ci, tmpRI;

            // Same single-element shortcut as the sum method.
            if (_matrix4calc.GetLength(0) == 1)
            {
                _lambdaMax = 1;
                _weightinessScales[0] = 1;
                _ci = 0;
                _ri = 0;
                _cr = 0;
                return 0;
            }
            lenofWeightiness = _matrix4calc.GetLength(0);
            tmpWeightiness = new double[lenofWeightiness];
            newTmpWstteams = new double[lenofWeightiness];
            lastTmpWstteams = new double[lenofWeightiness];
            tmpA = new double[lenofWeightiness][];
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpA[counter] = new double[lenofWeightiness];
            }
            // Same missing-cell preparation as the sum and root methods.
            missingCount = 0;
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                rowMissingCount = 0;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    if (Math.Abs(_matrix4calc[counter][nc] + 1) < 1e-8)
                    {
                        rowMissingCount++;
                    }
                }
                missingCount += rowMissingCount;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    if (counter == nc)
                    {
                        tmpA[counter][nc] = rowMissingCount + 1;
                    }
                    else if (Math.Abs(_matrix4calc[counter][nc] + 1) < 1e-8)
                    {
                        tmpA[counter][nc] = 0;
                    }
                    else
                    {
                        tmpA[counter][nc] = _matrix4calc[counter][nc];
                    }
                }
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                newTmpWstteams[counter] = 1;
                lastTmpWstteams[counter] = 1;
            }
            // Seeding the estimate with 1 means the first loop check compares the first product's
            // largest component against 1.
            newTmpLambdaMax = 1;
            ///eigen vector and eigen value
            do
            {
                lastTmpLambdaMax = newTmpLambdaMax;
                for (counter = 0; counter < lenofWeightiness; counter++)
                {
                    tmpRowSum = 0;
                    for (nc = 0; nc < lenofWeightiness; nc++)
                    {
                        tmpRowSum += tmpA[counter][nc] * lastTmpWstteams[nc];
                    }
                    newTmpWstteams[counter] = tmpRowSum;
                }
                // Example [[1,3],[1/3,1]]: from (1,1) the product is (4, 4/3), so the estimate is
                // 4 and the vector becomes (1, 1/3). The next product is (2, 2/3) with estimate 2,
                // and the third pass repeats 2, so the loop stops with lambdaMax 2 and weights
                // 0.75 and 0.25.
                newTmpLambdaMax = newTmpWstteams[0];
                for (counter = 0; counter < lenofWeightiness; counter++)
                {
                    if (newTmpLambdaMax < newTmpWstteams[counter])
                    {
                        newTmpLambdaMax = newTmpWstteams[counter];
                    }
                }
                // Rescaling by the largest component keeps the vector's peak at 1, so the next
                // product's largest component estimates lambdaMax directly.
                for (counter = 0; counter < lenofWeightiness; counter++)
                {
                    lastTmpWstteams[counter] = newTmpWstteams[counter] / newTmpLambdaMax;
                }
            } while (Math.Abs(newTmpLambdaMax - lastTmpLambdaMax) >= precise);

            sum = 0;
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                sum += lastTmpWstteams[counter];
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpWeightiness[counter] = lastTmpWstteams[counter] / sum;
                _weightinessScales[counter] = tmpWeightiness[counter];
            }
            // Here lambdaMax is the last estimate itself, not a mean of ratios as in the sum and
            // root methods.
            _lambdaMax = newTmpLambdaMax;
            missingRatio = missingCount / (double)lenofWeightiness;
            // CI, RI and CR follow the same rules as in the other two methods.
            ci = (newTmpLambdaMax - lenofWeightiness) / (lenofWeightiness - 1 - missingRatio);
            tmpRI = GetRiByN(lenofWeightiness);
            if (Math.Abs(tmpRI - 0) < 1e-8)
            {
                _ci = ci;
                _ri = tmpRI;
                _cr = 0;
                return 0;
            }
            if (Math.Abs(tmpRI + 1) < 1e-8)
            {
                _ci = ci;
                _ri = tmpRI;
                _cr = -1;
                return -1;
            }
            _ci = ci;
            _ri = tmpRI;
            _cr = _ci / _ri;
            return ci / tmpRI;
        }

        public double CalWeightinessEMOri(EmMethod emType = EmMethod.Power, double emPrecise = 1e-8)
        {
            switch (emType)
            {
                case EmMethod.Root:
                    return CalWeightinessEMRootOri(false);
                case EmMethod.Sum:
                    return CalWeightinessEMSumOri();
                case EmMethod.Power:
                    return CalWeightinessEMPowerOri(emPrecise);
                // Unlisted EmMethod values fall to the sum method here, whereas CalWeightinessEM
                // falls to the power method.
                default:
                    return CalWeightinessEMSumOri();
            }
        }
        /// <summary>
        /// Same computation as CalWeightinessEMSum but on the original matrix, without the
        /// single-element early return, writing into the same shared result fields.
        /// </summary>
        private double CalWeightinessEMSumOri()
        {
            int counter;
            int nc;
            double[] tmpWeightiness;
            double[] tmpValues;
            double[] tmpColumnSum;
            double tmpSum;
            double tmpRowSum;
            double[][] tmpA;
            double[][] tmpAwDivWs;
            int lenofWeightiness;
            int rowMissingCount, missingCount;
            double lambdaMax, missingRatio, ci, tmpRI;

            // Weights are written into _weightinessScales, so the original matrix's size must not
            // exceed that array's length.
            tmpWeightiness = new double[_ori_matrix4calc.GetLength(0)];
            tmpValues = new double[_ori_matrix4calc.GetLength(0)];
            lenofWeightiness = _ori_matrix4calc.GetLength(0);
            tmpSum = 0;
            tmpA = new double[lenofWeightiness][];
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpA[counter] = new double[lenofWeightiness];
            }
            // The original matrix keeps any -1 markers from jm, so missing pairs are prepared here
            // exactly as for the working matrix.
            missingCount = 0;
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                rowMissingCount = 0;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    if (Math.Abs(_ori_matrix4calc[counter][nc] + 1) < 1e-8)
                    {
                        rowMissingCount++;
                    }
                }
                missingCount += rowMissingCount;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    if (counter == nc)
                    {
                        tmpA[counter][nc] = rowMissingCount + 1;
                    }
                    else if (Math.Abs(_ori_matrix4calc[counter][nc] + 1) < 1e-8)
                    {
                        tmpA[counter][nc] = 0;
                    }
                    else
                    {
                        tmpA[counter][nc] = _ori_matrix4calc[counter][nc];
                    }
                }
            }
            tmpColumnSum = new double[lenofWeightiness];
            tmpAwDivWs = new double[lenofWeightiness][];
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpAwDivWs[counter] = new double[lenofWeightiness];
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    tmpColumnSum[nc] += tmpA[counter][nc];
                }
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    tmpAwDivWs[counter][nc] = tmpA[counter][nc] / tmpColumnSum[nc];
                }
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    tmpWeightiness[counter] += tmpAwDivWs[counter][nc];
                }
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpSum += tmpWeightiness[counter];
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpWeightiness[counter] = tmpWeightiness[counter] / tmpSum;
                _weightinessScales[counter] = tmpWeightiness[counter];
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpRowSum = 0;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    tmpRowSum += tmpA[counter][nc] * tmpWeightiness[nc];
                }
                tmpValues[counter] = tmpRowSum / tmpWeightiness[counter];
            }
            lambdaMax = 0;
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                lambdaMax += tmpValues[counter];
            }
            lambdaMax = lambdaMax / lenofWeightiness;
            _lambdaMax = lambdaMax;
            // The missing-pair divisor is taken from the original matrix's markers.
            missingRatio = missingCount / (double)lenofWeightiness;
            ci = (lambdaMax - lenofWeightiness) / (lenofWeightiness - 1 - missingRatio);
            tmpRI = GetRiByN(lenofWeightiness);
            if (Math.Abs(tmpRI - 0) < 1e-8)
            {
                _ci = ci;
                _ri = tmpRI;
                _cr = 0;
                return 0;
            }
            if (Math.Abs(tmpRI + 1) < 1e-8)
            {
                _ci = ci;
                _ri = tmpRI;
                _cr = -1;
                return -1;
            }
            _ci = ci;
            _ri = tmpRI;
            _cr = _ci / _ri;
            return ci / tmpRI;
        }

        /// <summary>
        /// Same computation as CalWeightinessEMRoot but on the original matrix, without the
        /// single-element early return, writing into the shared result fields.
        /// </summary>
        private double CalWeightinessEMRootOri(bool isFakeCalc = false)
        {
            int counter;
            int nc;
            double[] tmpWeightiness;
            double[] tmpValues;
            double tmpSum;
            double tmpRowSum;
            double[][] tmpA;
            int lenofWeightiness;
            int rowMissingCount, missingCount;
            double lambdaMax, missingRatio, ci, tmpRI;

            tmpWeightiness = new double[_ori_matrix4calc.GetLength(0)];
            tmpValues = new double[_ori_matrix4calc.GetLength(0)];
            lenofWeightiness = _ori_matrix4calc.GetLength(0);
            tmpSum = 0;
            tmpA = new double[lenofWeightiness][];
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpA[counter] = new double[lenofWeightiness];
            }
            missingCount = 0;
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                rowMissingCount = 0;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    if (Math.Abs(_ori_matrix4calc[counter][nc] + 1) < 1e-8)
                    {
                        rowMissingCount++;
                    }
                }
                missingCount += rowMissingCount;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    if (counter == nc)
                    {
                        tmpA[counter][nc] = rowMissingCount + 1;
                    }
                    else if (Math.Abs(_ori_matrix4calc[counter][nc] + 1) < 1e-8)
                    {
                        tmpA[counter][nc] = 0;
                    }
                    else
                    {
                        tmpA[counter][nc] = _ori_matrix4calc[counter][nc];
                    }
                }
            }
            // Same geometric-mean weighting as the working-matrix root method.
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpWeightiness[counter] = GetRootWiByIndex(tmpA, counter);
                tmpSum += tmpWeightiness[counter];
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpWeightiness[counter] = tmpWeightiness[counter] / tmpSum;
                _weightinessScales[counter] = tmpWeightiness[counter];
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpRowSum = 0;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    tmpRowSum += tmpA[counter][nc] * tmpWeightiness[nc];
                }
                tmpValues[counter] = tmpRowSum / tmpWeightiness[counter];
            }
            lambdaMax = 0;
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                lambdaMax += tmpValues[counter];
            }
            lambdaMax = lambdaMax / lenofWeightiness;
            _lambdaMax = lambdaMax;
            missingRatio = missingCount / (double)lenofWeightiness;
            ci = (lambdaMax - lenofWeightiness) / (lenofWeightiness - 1 - missingRatio);
            tmpRI = GetRiByN(lenofWeightiness);
            if (Math.Abs(tmpRI - 0) < 1e-8)
            {
                _ci = ci;
                _ri = tmpRI;
                _cr = 0;
                return 0;
            }
            if (Math.Abs(tmpRI + 1) < 1e-8)
            {
                _ci = ci;
                _ri = tmpRI;
                _cr = -1;
                return -1;
            }
            _ci = ci;
            _ri = tmpRI;
            _cr = _ci / _ri;
            return ci / tmpRI;
        }

        /// <summary>
        /// Same power iteration as CalWeightinessEMPower but on the original matrix, without the
        /// single-element early return, writing into the shared result fields.
        /// </summary>
        private double CalWeightinessEMPowerOri(double precise)
        {
            int counter;
            int nc;
            double[] tmpWeightiness;
            double lastTmpLambdaMax, newTmpLambdaMax;
            double[] newTmpWstteams;
            double[] lastTmpWstteams;
            double sum;
            double tmpRowSum;
            int lenofWeightiness;
            double[][] tmpA;
            int rowMissingCount, missingCount;
            double missingRatio, ci, tmpRI;

            lenofWeightiness = _ori_matrix4calc.GetLength(0);
            tmpWeightiness = new double[lenofWeightiness];
            newTmpWstteams = new double[lenofWeightiness];
            lastTmpWstteams = new double[lenofWeightiness];
            tmpA = new double[lenofWeightiness][];
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpA[counter] = new double[lenofWeightiness];
            }
            missingCount = 0;
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                rowMissingCount = 0;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    if (Math.Abs(_ori_matrix4calc[counter][nc] + 1) < 1e-8)
                    {
                        rowMissingCount++;
                    }
                }
                missingCount += rowMissingCount;
                for (nc = 0; nc < lenofWeightiness; nc++)
                {
                    if (counter == nc)
                    {
                        tmpA[counter][nc] = rowMissingCount + 1;
                    }
                    else if (Math.Abs(_ori_matrix4calc[counter][nc] + 1) < 1e-8)
                    {
                        tmpA[counter][nc] = 0;
                    }
                    else
                    {
                        tmpA[counter][nc] = _ori_matrix4calc[counter][nc];
                    }
                }
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                newTmpWstteams[counter] = 1;
                lastTmpWstteams[counter] = 1;
            }
            newTmpLambdaMax = 1;
            // Loop and stopping rule match the working-matrix power method; precise bounds the
            // change in the estimate between passes.
            do
            {
                lastTmpLambdaMax = newTmpLambdaMax;
                for (counter = 0; counter < lenofWeightiness; counter++)
                {
                    tmpRowSum = 0;
                    for (nc = 0; nc < lenofWeightiness; nc++)
                    {
                        tmpRowSum += tmpA[counter][nc] * lastTmpWstteams[nc];
                    }
                    newTmpWstteams[counter] = tmpRowSum;
                }
                newTmpLambdaMax = newTmpWstteams[0];
                for (counter = 0; counter < lenofWeightiness; counter++)
                {
                    if (newTmpLambdaMax < newTmpWstteams[counter])
                    {
                        newTmpLambdaMax = newTmpWstteams[counter];
                    }
                }
                for (counter = 0; counter < lenofWeightiness; counter++)
                {
                    lastTmpWstteams[counter] = newTmpWstteams[counter] / newTmpLambdaMax;
                }
            } while (Math.Abs(newTmpLambdaMax - lastTmpLambdaMax) >= precise);

            sum = 0;
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                sum += lastTmpWstteams[counter];
            }
            for (counter = 0; counter < lenofWeightiness; counter++)
            {
                tmpWeightiness[counter] = lastTmpWstteams[counter] / sum;
                _weightinessScales[counter] = tmpWeightiness[counter];
            }
            // The last estimate becomes lambdaMax, as in the working-matrix power method.
            _lambdaMax = newTmpLambdaMax;
            missingRatio = missingCount / (double)lenofWeightiness;
            ci = (newTmpLambdaMax - lenofWeightiness) / (lenofWeightiness - 1 - missingRatio);
            tmpRI = GetRiByN(lenofWeightiness);
            if (Math.Abs(tmpRI - 0) < 1e-8)
            {
                _ci = ci;
                _ri = tmpRI;
                _cr = 0;
                return 0;
            }
            if (Math.Abs(tmpRI + 1) < 1e-8)
            {
                _ci = ci;
                _ri = tmpRI;
                _cr = -1;
                return -1;
            }
            _ci = ci;
            _ri = tmpRI;
            _cr = _ci / _ri;
            return ci / tmpRI;
        }

        public string UpperElementID { get => _upperElementID; set => _upperElementID = value; }
        public string OwnerClusterID { get => _ownerClusterID; set => _ownerClusterID = value; }

        /// <summary>
        /// Reads the stored weight at that position: -1 before any calculation, otherwise whatever
        /// the last calculation or setter wrote.
        /// </summary>
        public double GetWeightinessScaleByIndex(int index)
        {
            return _weightinessScales[index];
        }

        /// <summary>
        /// Read-only view of the same array WeightinessScales exposes.
        /// </summary>
        public double[] Weights { get => _weightinessScales; }

        /// <summary>
        /// Linear search over the first _lowerElementCount IDs using string equality. The first
        /// match wins among duplicate IDs, and an ID that matches nothing gives -1, the same value
        /// as a weight not yet calculated.
        /// </summary>
        public double GetWeightinessScaleByElementID(string elementId)
        {
            int counter;
            for (counter = 0; counter < _lowerElementCount; counter++)
            {
                if (_lowerElementIDs[counter] == elementId) break;
            }
            if (counter >= _lowerElementCount) return -1;
            return _weightinessScales[counter];
        }

        /// <summary>
        /// An ID that matches nothing is ignored without error. The weight is stored as given, and
        /// the others are not renormalised.
        /// </summary>
        public void SetWeightinessScaleByElementID(string elementId, double weight)
        {
            int counter;
            for (counter = 0; counter < _lowerElementCount; counter++)
            {
                if (_lowerElementIDs[counter] == elementId) break;
            }
            if (counter < _lowerElementCount)
            {
                _weightinessScales[counter] = weight;
            }
        }

        /// <summary>
        /// Writes directly, with no renormalisation of the other weights; the next calculation
        /// overwrites it.
        /// </summary>
        public void SetWeightinessScaleByIndex(int index, double weight)
        {
            _weightinessScales[index] = weight;
        }

        /// <summary>
        /// Index order matches the matrix rows and the weights.
        /// </summary>
        public string GetLowerElementIDByIndex(int index)
        {
            return _lowerElementIDs[index];
        }

        /// <summary>
        /// get the geometric mean of the positive items in a row
        /// </summary>
        private double GetRootWiByIndex(double[][] matrix, int index)
        {
            double tmpMulty;
            int counter = 0;
            tmpMulty = 1.0;
            for (counter = 0; counter < matrix.GetLength(0); counter++)
            {
                // The test skips any value below 1e-8, which covers the 0 placed for missing cells
                // and any negative entry.
                if (matrix[index][counter] - 0 < 1e-8)
                {
                    continue;
                }
                tmpMulty = tmpMulty * matrix[index][counter];
            }
            // The root uses the full dimension n, not the number of factors kept. Example: the row
            // [2, 0, 4] gives 8^(1/3) = 2.
            return Extract(tmpMulty, matrix.GetLength(0));
        }

        /// <summary>
        /// GetRootWiByIndex only multiplies factors of at least 1e-8, so the base is positive and
        /// Math.Pow returns the real n-th root.
        /// </summary>
        private double Extract(double a, int n)
        {
            return Math.Pow(a, 1.0 / n);
        }
        /// <summary>
        /// Only AdjustMatrix sets it; there is no setter.
        /// </summary>
        public MatrixAdjustAlgorithm AdjustAlgorithm { get => _adjustAlgorithm; }

        /// <summary>
        /// Returns true without any change when the matrix has a missing cell or is already below
        /// the 0.1 threshold. Auto mode with a positive boundValue chooses stepwise repair for
        /// ratios above the bound and the swarm method otherwise. With a bound of zero or less, it
        /// tries the swarm first and falls back to stepwise repair from the original matrix if the
        /// ratio is still above 0.1. A failed stepwise repair always restores the original matrix,
        /// recomputes its results and returns false.
        /// </summary>
        public bool AdjustMatrix(AdjustMethod adjustAlgorithm, double boundValue, PsoArgs paras, EmMethod matrixCalcMethod, double emPrecise)
        {
            bool ret = true;
            bool hasMissingItem = false;
            int row, col;
            double weightinessTmp;

            // The scan only looks for the -1 marker. A hit returns true before any calculation, so
            // the stored results stay as they were.
            for (row = 0; row < _matrix4calc.GetLength(0); row++)
            {
                for (col = 0; col < _matrix4calc.GetLength(0); col++)
                {
                    if (Math.Abs(_matrix4calc[row][col] + 1) < 1e-8)
                    {
                        hasMissingItem = true;
                        break;
                    }
                }
            }
            if (hasMissingItem) return ret;

            // This call also refreshes the stored results for the unrepaired matrix. A CR of -1,
            // returned when RI is -1, also passes the 0.1 check.
            weightinessTmp = this.CalWeightiness(matrixCalcMethod, emPrecise);
            if (weightinessTmp < 0.1) return true;

            switch (adjustAlgorithm)
            {
                case AdjustMethod.Auto:
                    if (boundValue > 0)
                    {
                        if (weightinessTmp > boundValue)
                        {
                            _adjustAlgorithm = MatrixAdjustAlgorithm.OptimalDirection;
                            if (!AdjustOptimalDirection(matrixCalcMethod, emPrecise))
                            {
                                // Values are copied back into the existing rows, so arrays
                                // obtained earlier through InnerMatrix still point at the working
                                // matrix.
                                for (row = 0; row < _ori_matrix4calc.Length; row++)
                                {
                                    for (col = 0; col < _ori_matrix4calc.Length; col++)
                                    {
                                        _matrix4calc[row][col] = _ori_matrix4calc[row][col];
                                    }
                                }
                                ret = false;
                                // Recomputed so the stored weights and ratios describe the
                                // restored matrix rather than the last attempted step.
                                this.CalWeightiness(matrixCalcMethod, emPrecise);
                            }
                        }
                        else
                        {
                            _adjustAlgorithm = MatrixAdjustAlgorithm.IntervalNumber;
                            // AdjustIntervalNumber returns true in every case, so ret stays true
                            // here whatever ratio results.
                            ret = AdjustIntervalNumber(paras);
                        }
                    }
                    else
                    {
                        _adjustAlgorithm = MatrixAdjustAlgorithm.IntervalNumber;
                        ret = AdjustIntervalNumber(paras);
                        // The ratio is re-measured after the swarm step. A value within 1e-8 above
                        // 0.1 is accepted here, whereas the entry check asks for strictly less
                        // than 0.1.
                        weightinessTmp = this.CalWeightiness(matrixCalcMethod, emPrecise);
                        if (weightinessTmp - 0.1 > 1e-8)
                        {
                            // The stepwise repair starts from the original values, not from the
                            // swarm result.
                            for (row = 0; row < _ori_matrix4calc.Length; row++)
                            {
                                for (col = 0; col < _ori_matrix4calc.Length; col++)
                                {
                                    _matrix4calc[row][col] = _ori_matrix4calc[row][col];
                                }
                            }
                            _adjustAlgorithm = MatrixAdjustAlgorithm.OptimalDirection;
                            if (!AdjustOptimalDirection(matrixCalcMethod, emPrecise))
                            {
                                for (row = 0; row < _ori_matrix4calc.Length; row++)
                                {
                                    for (col = 0; col < _ori_matrix4calc.Length; col++)
                                    {
                                        _matrix4calc[row][col] = _ori_matrix4calc[row][col];
                                    }
                                }
                                ret = false;
                                this.CalWeightiness(matrixCalcMethod, emPrecise);
                            }
                        }
                    }
                    break;
                case AdjustMethod.MinimumChange:
                    _adjustAlgorithm = MatrixAdjustAlgorithm.IntervalNumber;
                    ret = AdjustIntervalNumber(paras);
                    // The public results are recomputed so they describe the adjusted matrix.
                    this.CalWeightiness(matrixCalcMethod, emPrecise);
                    break;
                case AdjustMethod.OptimalDirection:
                    _adjustAlgorithm = MatrixAdjustAlgorithm.OptimalDirection;
                    if (!AdjustOptimalDirection(matrixCalcMethod, emPrecise))
                    {
                        for (row = 0; row < _ori_matrix4calc.Length; row++)
                        {
                            for (col = 0; col < _ori_matrix4calc.Length; col++)
                            {
                                _matrix4calc[row][col] = _ori_matrix4calc[row][col];
                            }
                        }
                        ret = false;
                        this.CalWeightiness(matrixCalcMethod, emPrecise);
                    }
                    break;
            }
            // False comes only from a failed stepwise repair. An AdjustMethod value with no case
            // leaves the matrix unchanged and returns true.
            return ret;
        }

        /// <summary>
        /// Copies the working matrix into a prepared form and hands it to PsoAhp.MatrixPsoAdjust
        /// with the RI table and the swarm settings from paras. Whatever values the call leaves in
        /// matrixToAdjust are written back into the working matrix. It reports true regardless of
        /// the resulting ratio, so callers that care must measure it again.
        /// </summary>
        private bool AdjustIntervalNumber(PsoArgs paras)
        {
            double[][] tmpValues;
            int x;
            int y;
            int missingCount;
            double valMax, valMin;
            int precision;
            int numberOfWeightiness;
            double[] ws;
            double[][] matrixToAdjust;

            #region initialize parameters
            valMax = 1;
            valMin = -1;
            precision = paras.AdjustPrecise;
            numberOfWeightiness = _matrix4calc.GetLength(0);
            tmpValues = new double[numberOfWeightiness][];
            for (x = 0; x < numberOfWeightiness; x++)
            {
                tmpValues[x] = new double[numberOfWeightiness];
            }
            // Same missing-cell preparation as the calculation methods. AdjustMatrix returns
            // before calling this when any cell is -1, so on that path this is a plain copy.
            for (x = 0; x < numberOfWeightiness; x++)
            {
                missingCount = 0;
                for (y = 0; y < numberOfWeightiness; y++)
                {
                    if (Math.Abs(_matrix4calc[x][y] + 1) < 1e-8)
                    {
                        missingCount++;
                    }
                }
                for (y = 0; y < numberOfWeightiness; y++)
                {
                    if (x == y)
                    {
                        tmpValues[x][y] = missingCount + 1;
                    }
                    else if (Math.Abs(_matrix4calc[x][y] + 1) < 1e-8)
                    {
                        tmpValues[x][y] = 0;
                    }
                    else
                    {
                        tmpValues[x][y] = _matrix4calc[x][y];
                    }
                }
            }
            ws = new double[numberOfWeightiness];
            matrixToAdjust = new double[numberOfWeightiness][];
            for (x = 0; x < numberOfWeightiness; x++)
            {
                matrixToAdjust[x] = new double[numberOfWeightiness];
            }
            for (x = 0; x < numberOfWeightiness; x++)
            {
                for (y = 0; y < numberOfWeightiness; y++)
                {
                    matrixToAdjust[x][y] = tmpValues[x][y];
                }
            }
            #endregion
            // valMax 1, valMin -1 and PsoScaleType.Reciprocal are fixed arguments; precision, C1,
            // C2 and the consistency limit come from paras.
            PsoAhp.MatrixPsoAdjust(numberOfWeightiness, matrixToAdjust, valMax, valMin, ws, precision, PsoScaleType.Reciprocal, paras.C1, paras.C2, paras.MaxConsistenceScale, _riList);
            // Writing into the existing rows keeps the working matrix's row arrays in place.
            for (x = 0; x < numberOfWeightiness; x++)
            {
                for (y = 0; y < numberOfWeightiness; y++)
                {
                    _matrix4calc[x][y] = matrixToAdjust[x][y];
                }
            }
            return true;
        }

        /// <summary>
        /// Greedy repair. Each round picks the upper cell whose replacement would lower the ratio
        /// most and moves it toward the estimated value, keeping the reciprocal cell in step. It
        /// stops with true as soon as the ratio is below 0.1.
        /// </summary>
        private bool AdjustOptimalDirection(EmMethod matrixCalcMethod, double emPrecise)
        {
            int x, y;
            double adjVal;
            double adjValEven, tmp_wsTmp_even, tmp_wsTmp;
            int adjustCounter;

            #region check parameters
            if (_matrix4calc == null) return false;
            #endregion

            adjustCounter = 0;
            // adjustCounter runs from 1 to 101 inside the loop, so at most 101 rounds are made
            // before giving up.
            while (adjustCounter <= 100)
            {
                adjustCounter++;
                GetMaxInfluenceItem(out x, out y, out adjVal, matrixCalcMethod, emPrecise);
                adjValEven = EvenAnd129Converter.GetEvenFrom129(adjVal);
                tmp_wsTmp_even = EvenAnd129Converter.GetEvenFrom129(_matrix4calc[x][y]);
                // The current value and the target are both mapped with
                // EvenAnd129Converter.GetEvenFrom129. If they are less than 2.0 apart on that
                // scale, the target is taken outright. Otherwise the current value moves exactly
                // 2.0 toward it and is mapped back, so no round goes further than that.
                if (Math.Abs(adjValEven - tmp_wsTmp_even) < 2.0)
                {
                    _matrix4calc[x][y] = adjVal;
                    _matrix4calc[y][x] = 1 / adjVal;
                }
                else
                {
                    if (adjValEven > tmp_wsTmp_even)
                    {
                        tmp_wsTmp_even = tmp_wsTmp_even + 2.0;
                    }
                    else
                    {
                        tmp_wsTmp_even = tmp_wsTmp_even - 2.0;
                    }
                    tmp_wsTmp = EvenAnd129Converter.Get129FromEven(tmp_wsTmp_even);
                    _matrix4calc[x][y] = tmp_wsTmp;
                    _matrix4calc[y][x] = 1 / tmp_wsTmp;
                }
                // CalWeightiness refreshes the stored results every round, so on a true return
                // they already describe the repaired matrix.
                if (CalWeightiness(matrixCalcMethod, emPrecise) < 0.1)
                {
                    return true;
                }
            }
            // The working matrix is left at its last step; callers in AdjustMatrix restore the
            // original when this returns false.
            return false;
        }

        /// <summary>
        /// Ranks the upper cells by how much replacing each with its CalAdjustValue estimate would
        /// lower the ratio. It returns the top three positions through the out pairs and the
        /// working matrix's current ratio as the result. One element gives all -1 and 0, two
        /// elements give all 0 and 0, and any negative cell, such as a missing -1, gives all -1 and
        /// -1.
        /// </summary>
        public double GetMaxInfluenceItemPostion(out int row1, out int col1, out int row2, out int col2, out int row3, out int col3, EmMethod matrixCalcMethod = EmMethod.Power, double emPrecise = 1e-8)
        {
            int i;
            int j;
            int n;
            double[][] matrix;
            double consistenceOfOriMatrix;

            i = _matrix4calc.GetLength(0);
            if (i == 1)
            {
                row1 = -1;
                col1 = -1;
                row2 = -1;
                col2 = -1;
                row3 = -1;
                col3 = -1;
                return 0;
            }
            if (i == 2)
            {
                row1 = 0;
                col1 = 0;
                row2 = 0;
                col2 = 0;
                row3 = 0;
                col3 = 0;
                return 0;
            }
            matrix = new double[i][];
            for (n = 0; n < i; n++)
            {
                for (j = 0; j < i; j++)
                {
                    if (_matrix4calc[n][j] < 0)
                    {
                        row1 = -1;
                        col1 = -1;
                        row2 = -1;
                        col2 = -1;
                        row3 = -1;
                        col3 = -1;
                        return -1;
                    }
                }
            }
            // Despite the name, this is the working matrix's ratio. It serves as the baseline for
            // the probes and as the return value.
            consistenceOfOriMatrix = this.CalWeightiness(matrixCalcMethod, emPrecise);
            for (n = 0; n < i; n++)
            {
                matrix[n] = new double[i];
            }
            for (n = 0; n < i; n++)
            {
                for (j = 0; j < i; j++)
                {
                    matrix[n][j] = 0;
                }
            }
            this.GetInfluenceDegreeMatrix(matrix, consistenceOfOriMatrix, matrixCalcMethod, emPrecise);
            // N is the number of upper-triangle cells, n(n-1)/2. It is 3 for n = 3 and grows with
            // n, so for every matrix reaching this point the list holds at least three entries.
            var N = i * (i - 1) / 2;
            var l = new List<PosAndValue>(N);
            for (n = 0; n < i; n++)
            {
                for (j = n + 1; j < i; j++)
                {
                    l.Add(new PosAndValue(matrix[n][j], n, j));
                }
            }
            // Order comes from PosAndValue's comparison; the last three entries are read as the
            // first, second and third picks.
            l.Sort();
            row1 = l[N - 1].Row;
            col1 = l[N - 1].Column;

            if (l.Count >= 2)
            {
                row2 = l[N - 2].Row;
                col2 = l[N - 2].Column;
            }
            else
            {
                row2 = -1;
                col2 = -1;
            }

            if (l.Count >= 3)
            {
                row3 = l[N - 3].Row;
                col3 = l[N - 3].Column;
            }
            else
            {
                row3 = -1;
                col3 = -1;
            }
            return consistenceOfOriMatrix;
        }

        /// <summary>
        /// Row count of the working matrix. It can differ from LowerElementCount if InnerMatrix is
        /// replaced.
        /// </summary>
        public int DimenseOfMatrix { get => _matrix4calc.GetLength(0); }

        /// <summary>
        /// Returns the cell whose CalAdjustValue estimate lowers the ratio most, according to
        /// GetInfluenceDegreeMatrix, together with that estimate. Only upper cells are probed, so a
        /// positive pick always has s &lt; t.
        /// </summary>
        private void GetMaxInfluenceItem(out int s, out int t, out double adjustValue, EmMethod matrixCalcMethod, double emPrecise)
        {
            int counter;
            int nc;
            int i;
            double[][] matrix;
            double max;
            int s_tmp;
            int t_tmp;

            double antpWeightinessBeforeAdjust;

            i = _matrix4calc.GetLength(0);
            matrix = new double[i][];
            s_tmp = 0;
            t_tmp = 0;
            max = 0;
            antpWeightinessBeforeAdjust = this.CalWeightiness(matrixCalcMethod, emPrecise);
            for (counter = 0; counter < i; counter++)
            {
                matrix[counter] = new double[i];
            }
            for (counter = 0; counter < i; counter++)
            {
                for (nc = 0; nc < i; nc++)
                {
                    matrix[counter][nc] = 0;
                }
            }
            this.GetInfluenceDegreeMatrix(matrix, antpWeightinessBeforeAdjust, matrixCalcMethod, emPrecise);
            for (counter = 0; counter < i; counter++)
            {
                for (nc = 0; nc < i; nc++)
                {
                    // The comparison is strict and max starts at 0, so ties keep the first cell in
                    // row-major order. If no cell lowers the ratio, the pick stays (0,0), and
                    // CalAdjustValue(0, 0, n) returns 1 because every term in both of its sums is
                    // m[0][i]/m[0][i].
                    if (matrix[counter][nc] > max)
                    {
                        max = matrix[counter][nc];
                        s_tmp = counter;
                        t_tmp = nc;
                    }
                }
            }
            s = s_tmp;
            t = t_tmp;
            adjustValue = CalAdjustValue(s_tmp, t_tmp, i);
        }

        /// <summary>
        /// For each upper cell, records in tmpMatrix the drop in ratio when that cell and its
        /// reciprocal take CalAdjustValue's estimate, or 0 when the ratio would rise. The lower
        /// triangle and diagonal keep whatever the caller put there.
        /// </summary>
        private void GetInfluenceDegreeMatrix(double[][] tmpMatrix, double consistenceOfOriMatrix, EmMethod matrixCalcMethod, double emPrecise)
        {
            int counter;
            int nc;
            int lenOfWeightiness;
            double oriItem;
            double oldValue;
            double sum;
            lenOfWeightiness = tmpMatrix.GetLength(0);
            for (counter = 0; counter < lenOfWeightiness; counter++)
            {
                for (nc = 0; nc < lenOfWeightiness; nc++)
                {
                    if (counter >= nc)
                    {
                        continue;
                    }
                    oriItem = _matrix4calc[counter][nc];
                    oldValue = _matrix4calc[nc][counter];
                    // The estimate comes from the working matrix with every earlier probe already
                    // undone, so each cell is judged against the same baseline.
                    _matrix4calc[counter][nc] = CalAdjustValue(counter, nc, lenOfWeightiness);
                    _matrix4calc[nc][counter] = 1 / _matrix4calc[counter][nc];
                    sum = CalWeightiness(matrixCalcMethod, emPrecise);
                    if (consistenceOfOriMatrix < sum)
                    {
                        tmpMatrix[counter][nc] = 0;
                    }
                    else
                    {
                        tmpMatrix[counter][nc] = consistenceOfOriMatrix - sum;
                    }
                    // Both cells are put back before the next probe, so the working matrix ends
                    // unchanged.
                    _matrix4calc[counter][nc] = oriItem;
                    _matrix4calc[nc][counter] = oldValue;
                }
            }
            // Each probe overwrote the stored weights and ratios, so this recomputes them for the
            // unchanged matrix.
            this.CalWeightiness(matrixCalcMethod, emPrecise);
        }

        /// <summary>
        /// Estimates cell [s][t] (s &lt; t) from every other element i. The indirect value
        /// a[s][i]·a[i][t] uses reciprocity where only the mirrored cell is at hand:
        /// a[s][i]/a[t][i] for i &gt; t and a[i][t]/a[i][s] for i &lt; s. fenzi sums these values,
        /// fenmu sums their reciprocals, and the result is √(fenzi/fenmu). Example n = 3, s = 0, t
        /// = 2: the only path is i = 1, so with a01 = 2 and a12 = 3 the result is √(6/(1/6)) = 6.
        /// </summary>
        private double CalAdjustValue(int s, int t, int n)
        {
            int i;
            double fenzi, fenmu;
            double ci_ceil;

            fenzi = 0;
            fenmu = 0;
            for (i = t + 1; i < n; i++)
            {
                fenzi += _matrix4calc[s][i] / _matrix4calc[t][i];
            }
            for (i = 0; i < s; i++)
            {
                fenzi += _matrix4calc[i][t] / _matrix4calc[i][s];
            }
            for (i = s + 1; i < t; i++)
            {
                fenzi += _matrix4calc[s][i] * _matrix4calc[i][t];
            }
            for (i = t + 1; i < n; i++)
            {
                fenmu += _matrix4calc[t][i] / _matrix4calc[s][i];
            }
            for (i = 0; i < s; i++)
            {
                fenmu += _matrix4calc[i][s] / _matrix4calc[i][t];
            }
            for (i = s + 1; i < t; i++)
            {
                fenmu += 1 / (_matrix4calc[s][i] * _matrix4calc[i][t]);
            }
            ci_ceil = Math.Sqrt(fenzi / fenmu);
            // Clamp to the 1/9 to 9 range: an estimate of 12 becomes 9, and one of 0.05 becomes
            // 1/9.
            if (ci_ceil > 9)
            {
                ci_ceil = 9;
            }
            else if (ci_ceil < 1.0 / 9.0)
            {
                ci_ceil = 1.0 / 9.0;
            }
            return ci_ceil;
        }


        /// <summary>
        /// Deep copy: both matrices, the weights and the IDs are copied element by element and the
        /// RI table is cloned, so the copy can be recalculated and repaired without touching this
        /// instance. Both matrices, the weights and the IDs must be non-null here.
        /// </summary>
        public JudgementMatrix4Calc Clone()
        {
            JudgementMatrix4Calc ret = new JudgementMatrix4Calc();
            int counter, nc;
            ret.RiList = RiUtil.RiList;
            ret.UpperElementID = _upperElementID;
            ret.OwnerClusterID = _ownerClusterID;

            #region circuit
            // Both matrices are treated as square, so the row count also sets each row's length.
            ret.InnerMatrix = new double[_matrix4calc.Length][];
            for (counter = 0; counter < _matrix4calc.Length; counter++)
            {
                ret.InnerMatrix[counter] = new double[_matrix4calc.Length];
                for (nc = 0; nc < _matrix4calc.Length; nc++)
                {
                    ret.InnerMatrix[counter][nc] = _matrix4calc[counter][nc];
                }
            }
            ret.OriMatrix = new double[_ori_matrix4calc.Length][];
            for (counter = 0; counter < _ori_matrix4calc.Length; counter++)
            {
                ret.OriMatrix[counter] = new double[_ori_matrix4calc.Length];
                for (nc = 0; nc < _ori_matrix4calc.Length; nc++)
                {
                    ret.OriMatrix[counter][nc] = _ori_matrix4calc[counter][nc];
                }
            }
            #endregion
            ret.WeightinessToGoal = WeightinessToGoal;
            ret.WeightinessScales = new double[_weightinessScales.Length];
            for (counter = 0; counter < _weightinessScales.Length; counter++)
            {
                ret.WeightinessScales[counter] = _weightinessScales[counter];
            }
            ret.LowerElementsId = new string[_lowerElementIDs.Length];
            for (counter = 0; counter < _lowerElementIDs.Length; counter++)
            {
                ret.LowerElementsId[counter] = _lowerElementIDs[counter];
            }
            // Scalar results are copied as they stand, including any -1 left from no calculation.
            ret.LowerElementCount = _lowerElementCount;
            ret.LambdaMax = _lambdaMax;
            ret.CI = _ci;
            ret.RI = _ri;
            ret.CR = _cr;
            // The copy ends up with a clone of this instance's table, or null when this instance
            // has none.
            if (_riList != null)
            {
                ret.RiList = (Ri)_riList.Clone();
            }
            else
            {
                ret.RiList = null;
            }
            return ret;
        }

        /// <summary>
        /// n阶矩阵的RI，取自本矩阵的RI表
        /// </summary>
        private double GetRiByN(int n)
        {
            // Every calculation that gets past a single-element shortcut reaches this, including
            // the Ori variants for one element, so _riList must be set first.
            return _riList.GetRiByNFromMem(n);
        }
    }
}
