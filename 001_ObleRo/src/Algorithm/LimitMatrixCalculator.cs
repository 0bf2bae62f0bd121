/*
 * Computes limit matrices of square weight matrices stored as jagged double arrays, and weights
 * read from those limits. CalcLimitMatrixStandard is the central routine. It raises the matrix to
 * a high power through MatrixCalculator and hands matrices whose high powers vanish to
 * CalcLimitMatrixHiearhcy. Otherwise it keeps multiplying until successive or repeating powers
 * match under DistanceOfColumns. CalcLimitMatrixSinks and CalcLimitMatrixNewHierarchy split a
 * matrix into 2×2 blocks by an index list, take block limits through CalcLimitMatrixStandard and
 * write the results back into an n×n matrix, while all methods are static and share no state.
 */
using ObleRo.DataStructure;
using ObleRo.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObleRo.Algorithm
{
    public class LimitMatrixCalculator
    {
        /// <summary>
        /// Selects how DistanceOfColumns rescales the two normalised matrices before comparing
        /// them.
        /// </summary>
        public enum ColumnScaleType
        {
            /// <summary>
            /// Divides every entry by the single largest entry of its matrix.
            /// </summary>
            All,

            /// <summary>
            /// Divides each entry by the largest entry of its own column, so columns that differ
            /// only by a positive factor compare as equal.
            /// </summary>
            Column
        }

        /// <summary>
        /// Returns null for a null, empty or non-square input, and also when the Power4Limit result
        /// for power n+1 has any nonzero entry. Otherwise it builds a running sum of products and
        /// normalises it when normalize is true.
        /// </summary>
        public static double[][] CalcLimitMatrixHiearhcy(double[][] matrix, bool normalize = true)
        {
            if (matrix == null || matrix.Length == 0 || matrix[0] == null)
            {
                return null;
            }
            if (matrix[0].Length != matrix.Length)
            {
                return null;
            }
            int n = matrix.Length;

            if (MatrixCalculator.NonZeroItemNumberOfMatrix(MatrixCalculator.Power4Limit(matrix, n + 1)) != 0)
            {
                return null;
            }

            // res starts as the matrix itself; clone holds the latest product and is multiplied by
            // matrix again each round.
            double[][] res = MatrixCalculator.MatrixClone(matrix);
            double[][] clone = MatrixCalculator.MatrixClone(matrix);
            double[][] next = MatrixCalculator.MatrixClone(matrix);

            // The loop runs n-2 times (not at all for n ≤ 2), so res ends as a sum of n-1 terms.
            // For n = 4 it adds SquareMulti(matrix, matrix) and then the product of that result
            // with matrix to the starting matrix.
            for (int i = 0; i < n - 2; i++)
            {
                next = MatrixCalculator.SquareMulti(clone, matrix);
                res = MatrixCalculator.SquareAdd(res, next);

                double[][] temp;
                // Swapping makes clone the newest product for the next round; next is reassigned
                // by SquareMulti before it is read, so its swapped-in value is never used.
                temp = clone;
                clone = next;
                next = temp;
            }
            return normalize ? MatrixCalculator.Normalize(res) : res;
        }

        /// <summary>
        /// Looks for a limit among high powers of matrix, either as convergence of successive
        /// powers or as a repeating cycle. isHiearhcy reports whether the hierarchy path was taken.
        /// cycleTimes is -1 for a single limit, the cycle length when powers repeat, or -1000 when
        /// neither is found. Throws InvalidateMatrixDataException for null, empty or non-square
        /// input.
        /// </summary>
        public static double[][] CalcLimitMatrixStandard(double[][] matrix, bool normalize, out bool isHiearhcy, out int cycleTimes)
        {
            if (matrix == null || matrix.Length == 0 || matrix[0] == null || matrix[0].Length == 0)
            {
                throw new InvalidateMatrixDataException("pp");
            }

            if (matrix.Length != matrix[0].Length)
            {
                throw new InvalidateMatrixDataException("pp");
            }

            int n = matrix.Length;

            // The probe power grows with n squared: for n = 3 it is 20·9 + 10 = 190.
            int limitPowerK = 20 * n * n + 10;
            double[][] matrixLimited = MatrixCalculator.Power4Limit(matrix, limitPowerK);
            // When the high power has no nonzero entries, a second probe at power n decides the
            // hierarchy case. If that probe is not all zero, matrixLimited keeps the power-n
            // result and the search below starts from it.
            if (MatrixCalculator.NonZeroItemNumberOfMatrix(matrixLimited) == 0)
            {
                limitPowerK = n;
                matrixLimited = MatrixCalculator.Power4Limit(matrix, limitPowerK);
                if (MatrixCalculator.NonZeroItemNumberOfMatrix(matrixLimited) == 0)
                {
                    isHiearhcy = true;
                    cycleTimes = -1;
                    return LimitMatrixCalculator.CalcLimitMatrixHiearhcy(matrix, normalize);
                }
            }

            isHiearhcy = false;

            // matrixList starts with the probed power, and each later entry is matrix times the
            // previous one.
            List<double[][]> matrixList = new List<double[][]>();
            matrixList.Add(matrixLimited);
            double[][] res = null;

            // For an irreducible matrix the powers settle to one limit, so only up to n-1 further
            // products are compared. Reaching the end without meeting the tolerance means the
            // powers cycle, so the period search below takes over.
            if (MatrixCalculator.IsMatrixIrreducible(matrix))
            {
                for (int i = 0; i < n - 1; i++)
                {
                    matrixList.Add(MatrixCalculator.SquareMulti(matrix, matrixList[matrixList.Count - 1]));

                    if (LimitMatrixCalculator.DistanceOfColumns(matrixList[matrixList.Count - 1], matrixList[matrixList.Count - 2], LimitMatrixCalculator.ColumnScaleType.Column) < 1e-12)
                    {
                        // Both normalisation steps run here whatever the normalize argument says.
                        res = MatrixCalculator.Normalize(matrixList[matrixList.Count - 1]);
                        res = MatrixCalculator.NormalizeAllColumn(res);
                        cycleTimes = -1;
                        return res;
                    }
                }
            }

            // powers copies matrixList so the cycle search begins where the irreducible loop
            // stopped. At the start of each round powers.Count equals i + 1, so powers[i] is the
            // newest power and the product lands at i + 1.
            List<double[][]> powers = new List<double[][]>(matrixList);
            // The bound of 1000 counts from the starting index, so fewer than 1000 products are
            // added when matrixList already holds several entries.
            for (int i = matrixList.Count - 1; i < 1000; i++)
            {
                powers.Add(MatrixCalculator.SquareMulti(matrix, powers[i]));

                if (LimitMatrixCalculator.DistanceOfColumns(powers[i], powers[i + 1], LimitMatrixCalculator.ColumnScaleType.Column) < 1e-12)
                {
                    res = MatrixCalculator.Normalize(powers[i + 1]);
                    res = MatrixCalculator.NormalizeAllColumn(res);
                    cycleTimes = -1;
                    return res;
                }

                double[][] last = powers[powers.Count - 1];
                int min = -1, max = -1;
                // Scans backwards from the power before the newest one for the nearest earlier
                // power matching it; the first hit fixes the cycle as powers[min] through
                // powers[max].
                for (int j = powers.Count - 2; j >= 0; j--)
                {
                    if (LimitMatrixCalculator.DistanceOfColumns(last, powers[j], LimitMatrixCalculator.ColumnScaleType.Column) < 1e-12)
                    {
                        min = j;
                        max = powers.Count - 2;
                        break;
                    }
                }

                if (min < 0 || max < 0)
                {
                    continue;
                }

                // The explicit zero fill makes the sum start at zero whatever InitMatrix's third
                // argument leaves in the entries.
                double[][] itermatrix = MatrixCalculator.InitMatrix(matrix.Length, matrix.Length, false);
                for (int j = 0; j < n; j++)
                {
                    for (int k = 0; k < n; k++)
                    {
                        itermatrix[j][k] = 0;
                    }
                }

                for (int j = min; j <= max; j++)
                {
                    itermatrix = MatrixCalculator.SquareAdd(itermatrix, powers[j]);
                }

                // If the newest power P5 matches P2, min is 2, max is 4 and length is 3, so the
                // result is (P2 + P3 + P4) / 3 and cycleTimes becomes 3.
                int length = max - min + 1;
                for (int j = 0; j < n; j++)
                {
                    for (int k = 0; k < n; k++)
                    {
                        itermatrix[j][k] = itermatrix[j][k] / length;
                    }
                }

                if (normalize)
                {
                    itermatrix = MatrixCalculator.Normalize(itermatrix);
                    itermatrix = MatrixCalculator.NormalizeAllColumn(itermatrix);
                }

                cycleTimes = length;
                return itermatrix;
            }

            // Reached only when the loop runs out. The matrix returned is the last entry of
            // matrixList, not of powers, and -1000 marks that neither convergence nor a cycle was
            // found.
            res = MatrixCalculator.Normalize(matrixList[matrixList.Count - 1]);
            res = MatrixCalculator.NormalizeAllColumn(res);
            cycleTimes = -1000;
            return res;
        }

        /// <summary>
        /// Reads a weight vector from a limit matrix. Returns null for a null, empty or non-square
        /// matrix, or for the hierarchy case without columns. Without hierarchy it copies one
        /// column; with hierarchy it sums the listed columns row by row and divides by the grand
        /// total.
        /// </summary>
        public static double[] CalcWeightsFromLimitMatrix(double[][] limitMatrix, bool isHiearhcy, List<int> columns)
        {
            if (limitMatrix == null || limitMatrix.Length == 0 || limitMatrix.Length != limitMatrix[0].Length)
            {
                return null;
            }

            if (isHiearhcy && (columns == null || columns.Count == 0))
            {
                return null;
            }

            double[] res = new double[limitMatrix.Length];
            if (!isHiearhcy)
            {
                int maxColumn = -1;
                // Starts at the last row and takes the first column whose entry exceeds 1e-100 in
                // magnitude, moving up a row when a row is all zero. That column is copied out as
                // the weights, and an all-zero matrix gives all-zero weights.
                for (int i = limitMatrix.Length - 1; i >= 0; i--)
                {
                    for (int j = 0; j < limitMatrix.Length; j++)
                    {
                        if (Math.Abs(limitMatrix[i][j]) > 1e-100)
                        {
                            maxColumn = j;
                            break;
                        }
                    }
                    if (maxColumn >= 0)
                    {
                        break;
                    }
                }
                if (maxColumn < 0)
                {
                    for (int i = 0; i < limitMatrix.Length; i++)
                    {
                        res[i] = 0;
                    }
                }
                else
                {
                    for (int i = 0; i < limitMatrix.Length; i++)
                    {
                        res[i] = limitMatrix[i][maxColumn];
                    }
                }
            }
            else
            {
                double[] sums = new double[limitMatrix.Length];
                double sum;
                for (int i = 0; i < sums.Length; i++)
                {
                    sums[i] = 0;
                }

                // A column listed twice is added twice. Example: row sums 1 and 3 give a total of
                // 4 and weights 0.25 and 0.75; a zero total gives NaN weights (0/0 in floating
                // point).
                for (int i = 0; i < limitMatrix.Length; i++)
                {
                    foreach (int column in columns)
                    {
                        sums[i] = sums[i] + limitMatrix[i][column];
                    }
                }

                sum = 0;
                for (int i = 0; i < sums.Length; i++)
                {
                    sum = sum + sums[i];
                }

                for (int i = 0; i < sums.Length; i++)
                {
                    res[i] = sums[i] / sum;
                }
            }

            return res;
        }

        /// <summary>
        /// Normalises both matrices with MatrixCalculator.Normalize, rescales them per scaleType,
        /// and returns the largest absolute entry-wise difference. Returns -1 when either matrix is
        /// null or empty or their row counts differ; column counts are not checked.
        /// </summary>
        public static double DistanceOfColumns(double[][] matrix1, double[][] matrix2, ColumnScaleType scaleType = ColumnScaleType.Column)
        {
            if (matrix1 == null || matrix1.Length == 0 || matrix1[0] == null || matrix1[0].Length == 0)
            {
                return -1;
            }

            if (matrix2 == null || matrix2.Length == 0 || matrix2[0] == null || matrix2[0].Length == 0)
            {
                return -1;
            }

            if (matrix1.Length != matrix2.Length)
            {
                return -1;
            }

            // z1 and z2 are working buffers shaped like matrix1, overwritten entry by entry below.
            double[][] z1 = MatrixCalculator.MatrixClone(matrix1);
            double[][] z2 = MatrixCalculator.MatrixClone(matrix1);
            double[][] normal1 = MatrixCalculator.Normalize(matrix1);
            double[][] normal2 = MatrixCalculator.Normalize(matrix2);

            if (scaleType == ColumnScaleType.All)
            {
                double x1 = MatrixCalculator.MaximumItem(normal1);
                double x2 = MatrixCalculator.MaximumItem(normal2);
                // A maximum below 1e-100 in magnitude is replaced by 1, so an all-zero matrix
                // stays unchanged instead of being divided by zero.
                if (Math.Abs(x1) < 1e-100)
                {
                    x1 = 1;
                }
                if (Math.Abs(x2) < 1e-100)
                {
                    x2 = 1;
                }

                for (int i = 0; i < normal1.Length; i++)
                {
                    for (int j = 0; j < normal1[0].Length; j++)
                    {
                        z1[i][j] = normal1[i][j] / x1;
                    }
                }

                for (int i = 0; i < normal2.Length; i++)
                {
                    for (int j = 0; j < normal2[0].Length; j++)
                    {
                        z2[i][j] = normal2[i][j] / x2;
                    }
                }
            }
            else
            {
                // Per-column maxima, with near-zero ones set to 1 as above. Example: columns (2,
                // 4) and (1, 2) both scale to (0.5, 1) and contribute a difference of 0.
                double[] x = MatrixCalculator.MaxmumOfEachColumn(normal1);
                double[] y = MatrixCalculator.MaxmumOfEachColumn(normal2);
                for (int i = 0; i < x.Length; i++)
                {
                    if (Math.Abs(x[i]) < 1e-100)
                    {
                        x[i] = 1;
                    }
                }
                for (int i = 0; i < y.Length; i++)
                {
                    if (Math.Abs(y[i]) < 1e-100)
                    {
                        y[i] = 1;
                    }
                }

                for (int j = 0; j < normal1[0].Length; j++)
                {
                    for (int i = 0; i < normal1.Length; i++)
                    {
                        z1[i][j] = normal1[i][j] / x[j];
                    }
                }

                for (int j = 0; j < normal2[0].Length; j++)
                {
                    for (int i = 0; i < normal2.Length; i++)
                    {
                        z2[i][j] = normal2[i][j] / y[j];
                    }
                }
            }

            double[][] z3 = MatrixCalculator.MatrixSubtract(z1, z2);
            for (int i = 0; i < z3.Length; i++)
            {
                for (int j = 0; j < z3[0].Length; j++)
                {
                    z3[i][j] = Math.Abs(z3[i][j]);
                }
            }

            return MatrixCalculator.MaximumItem(z3);
        }

        /// <summary>
        /// Applies GetZeroColumns with false to the power-n Power4Limit result;
        /// CalcLimitMatrixNewHierarchy uses this list as the rows and columns of its second block.
        /// Throws MatrixCalcException on null or empty input.
        /// </summary>
        private static List<int> GetHierarchyNodeColumns(double[][] matrix)
        {
            if (matrix == null || matrix.Length == 0 || matrix[0] == null)
            {
                throw new ObleRo.Exceptions.MatrixCalcException("");
            }
            var tempLimit = MatrixCalculator.Power4Limit(matrix, matrix.Length);

            return MatrixCalculator.GetZeroColumns(tempLimit, false);
        }

        /// <summary>
        /// Takes the limit of the block on the GetZeroColumns(matrix, true) indices, then gives the
        /// rows listed by GetZeroColumns(matrix, false) R times that limit in those columns. Throws
        /// InvalidateMatrixDataException for null, empty or non-square input and
        /// MatrixCalcException when the split does not give four blocks.
        /// </summary>
        public static double[][] CalcLimitMatrixSinks(NetworkType networkStructureType, double[][] matrix, bool normalizeLimitB = true)
        {
            if (matrix == null || matrix.Length == 0 || matrix[0] == null || matrix[0].Length == 0)
            {
                throw new InvalidateMatrixDataException("");
            }
            if (matrix.Length != matrix[0].Length)
            {
                throw new InvalidateMatrixDataException("");
            }

            int n = matrix.Length;
            List<int> newIndexs = MatrixCalculator.GetZeroColumns(matrix, true);
            List<int> zeroColumns = MatrixCalculator.GetZeroColumns(matrix, false);
            // When the index list covers all n columns there is nothing to split; the normalised
            // standard limit is returned and its hierarchy flag and cycle count are dropped.
            if (newIndexs.Count == n)
            {
                bool hier;
                int cyc;
                return LimitMatrixCalculator.CalcLimitMatrixStandard(matrix, true, out hier, out cyc);
            }

            List<double[][]> matrix1 = MatrixCalculator.SplitMatrixTo2X2BlockMatrix(matrix, newIndexs);
            if (matrix1 == null || matrix1.Count != 4)
            {
                throw new MatrixCalcException("");
            }
            double[][] a1 = matrix1[0];//C
            double[][] a2 = matrix1[2];//R

            // Passing false skips normalisation only on the cycle and hierarchy paths of
            // CalcLimitMatrixStandard; its converged paths normalise regardless.
            double[][] limitC = LimitMatrixCalculator.CalcLimitMatrixStandard(a1, false, out bool isHierarchy, out int cycleTimes);
            if (normalizeLimitB)
            {
                limitC = MatrixCalculator.Normalize(limitC);
            }

            double[][] bBlock = MatrixCalculator.Multi(a2, limitC);

            // Entries outside the two written regions keep whatever InitMatrix(n, n, true) put
            // there.
            double[][] b = MatrixCalculator.InitMatrix(n, n, true);
            for (int i = 0; i < newIndexs.Count; i++)
            {
                for (int j = 0; j < newIndexs.Count; j++)
                {
                    b[newIndexs[i]][newIndexs[j]] = limitC[i][j];
                }
            }

            // bBlock has one row per zeroColumns entry and one column per newIndexs entry.
            for (int i = 0; i < zeroColumns.Count; i++)
            {
                for (int j = 0; j < newIndexs.Count; j++)
                {
                    b[zeroColumns[i]][newIndexs[j]] = bBlock[i][j];
                }
            }

            if (!normalizeLimitB)
            {
                return MatrixCalculator.Normalize(b);
            }

            // Rescales each column so its newIndexs rows sum to 1 minus the sum of its zeroColumns
            // rows. Example: first-set entries 0.3 and 0.3 with a second-set entry 0.2 give
            // sumFirst 0.6 and sumSecond 0.2, so each becomes 0.3 / 0.6 × 0.8 = 0.4, and 0.4 + 0.4
            // + 0.2 = 1. With sumFirst near zero the entries are only multiplied by 1 - sumSecond.
            for (int i = 0; i < n; i++)
            {
                double sumSecond = 0;
                double sumFirst = 0;
                for (int j = 0; j < n; j++)
                {
                    if (zeroColumns.IndexOf(j) < 0)
                    {
                        continue;
                    }

                    sumSecond += b[j][i];
                }

                for (int j = 0; j < n; j++)
                {
                    if (newIndexs.IndexOf(j) < 0)
                    {
                        continue;
                    }

                    sumFirst += b[j][i];
                }

                for (int j = 0; j < n; j++)
                {
                    if (newIndexs.IndexOf(j) < 0)
                    {
                        continue;
                    }

                    if (Math.Abs(sumFirst) < 1e-100)
                    {
                        b[j][i] = b[j][i] * (1 - sumSecond);
                    }
                    else
                    {
                        b[j][i] = b[j][i] / sumFirst * (1 - sumSecond);
                    }
                }
            }

            return b;
        }

        /// <summary>
        /// Splits the matrix into the GetHierarchyNodeColumns indices and the rest, and takes
        /// standard limits of the C and S blocks. The lower-left block comes from R·limit(C) + S·R,
        /// and the n×n matrix is assembled and normalised. Throws InvalidateMatrixDataException for
        /// null, empty or non-square input and MatrixCalcException when the split does not give
        /// four blocks.
        /// </summary>
        public static double[][] CalcLimitMatrixNewHierarchy(NetworkType networkStructureType, double[][] matrix, bool doLimitBeforeReform = false)
        {
            if (matrix == null || matrix.Length == 0 || matrix[0] == null || matrix[0].Length == 0)
            {
                throw new InvalidateMatrixDataException("");
            }

            if (matrix.Length != matrix[0].Length)
            {
                throw new InvalidateMatrixDataException("");
            }

            int n = matrix.Length;
            List<int> zeroColumns = LimitMatrixCalculator.GetHierarchyNodeColumns(matrix);
            List<int> LeftDownZeroColumns = new List<int>();
            // LeftDownZeroColumns collects, in ascending order, every index from 0 to n-1 that is
            // not in zeroColumns.
            for (int i = 0; i < n; i++)
            {
                if (zeroColumns.IndexOf(i) >= 0)
                {
                    continue;
                }
                LeftDownZeroColumns.Add(i);
            }

            // With no hierarchy columns the standard limit is returned. With every column in the
            // hierarchy list the summing path is used instead, and it can return null.
            if (LeftDownZeroColumns.Count == n)
            {
                return LimitMatrixCalculator.CalcLimitMatrixStandard(matrix, true, out bool isHierarchy1, out int times1);
            }

            if (zeroColumns.Count == n)
            {
                return LimitMatrixCalculator.CalcLimitMatrixHiearhcy(matrix, true);
            }

            List<double[][]> matrix1 = MatrixCalculator.SplitMatrixTo2X2BlockMatrix(matrix, LeftDownZeroColumns);
            if (matrix1 == null || matrix1.Count != 4)
            {
                throw new MatrixCalcException("");
            }
            double[][] c = matrix1[0];
            double[][] r = matrix1[2];
            double[][] s = matrix1[3];

            var limitC = LimitMatrixCalculator.CalcLimitMatrixStandard(c, true, out bool isHierarchy2, out int times2);
            var limitS3 = LimitMatrixCalculator.CalcLimitMatrixStandard(s, true, out bool isHierarchy3, out int times3);
            var rAndLimitC = MatrixCalculator.Multi(r, limitC);
            var SRMulti = MatrixCalculator.Multi(s, r);
            var b1 = MatrixCalculator.Add(rAndLimitC, SRMulti);
            b1 = MatrixCalculator.Normalize(b1);

            // With doLimitBeforeReform false, b1 stays the single normalised R·limit(C) + S·R.
            if (doLimitBeforeReform)
            {
                // difference starts at 1 so the loop body runs at least once.
                double difference = 1;
                double[][] b1Normal = MatrixCalculator.MatrixClone(b1);
                double[][] z = null;
                // The loop iterates B = B·limit(C) + limit(S)·B, normalised each round, until the
                // column-scaled change falls to 1e-12, with a cap of 1000 rounds.
                for (int i = 0; difference > 1e-12 && i < 1000; i++)
                {
                    z = MatrixCalculator.Add(MatrixCalculator.Multi(b1Normal, limitC),
                        MatrixCalculator.Multi(limitS3, b1Normal));
                    difference = LimitMatrixCalculator.DistanceOfColumns(b1Normal, z, LimitMatrixCalculator.ColumnScaleType.Column);
                    b1Normal = MatrixCalculator.Normalize(z);
                }
                b1 = b1Normal;
            }

            // Three regions are filled: limit(C) on complement rows and columns, b1 on hierarchy
            // rows by complement columns, and the S block copied as is on hierarchy rows and
            // columns. Other entries keep InitMatrix's values.
            double[][] blockMatrix = MatrixCalculator.InitMatrix(n, n, true);

            for (int i = 0; i < LeftDownZeroColumns.Count; i++)
            {
                for (int j = 0; j < LeftDownZeroColumns.Count; j++)
                {
                    blockMatrix[LeftDownZeroColumns[i]][LeftDownZeroColumns[j]] = limitC[i][j];
                }
            }

            for (int i = 0; i < zeroColumns.Count; i++)
            {
                for (int j = 0; j < LeftDownZeroColumns.Count; j++)
                {
                    blockMatrix[zeroColumns[i]][LeftDownZeroColumns[j]] = b1[i][j];
                }

                for (int j = 0; j < zeroColumns.Count; j++)
                {
                    blockMatrix[zeroColumns[i]][zeroColumns[j]] = s[i][j];
                }
            }

            // Normalize runs on the whole assembled matrix; b1 is reused only to hold the return
            // value.
            b1 = MatrixCalculator.Normalize(blockMatrix);
            return b1;
        }
    }
}
