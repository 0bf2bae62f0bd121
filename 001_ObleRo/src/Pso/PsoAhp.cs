/*
 * Repairs or completes an AHP pairwise-comparison matrix with a particle swarm search, then
 * derives the weight vector and the consistency ratio by a column-normalisation approximation of
 * the principal eigenvector. Both public methods choose the cells to optimise and record them as
 * row/column pairs in one shared PsoAhpAdjustFillData. They then configure an InParaPso with a
 * fitness delegate, run Pso, and write the best particle back into the caller's matrix, setting
 * each mirror cell to the reciprocal. Adjustment treats each coordinate as an offset added to an
 * existing cell and scores the size of the changes plus a penalty while the ratio is 0.1 or more;
 * filling treats coordinates as absolute values for cells marked 9999.0 or more and scores the
 * ratio alone. Every fitness call applies a candidate to a fresh copy, so the input matrix changes
 * only after the search ends.
 */
using System;
using ObleRo.DataStructure;

namespace ObleRo.Pso
{
    /// <summary>
    /// 用Pso解决AHP的特殊优化问题
    /// </summary>
    public class PsoAhp
    {
        /// <summary>
        /// 用Pso解决AHP的判断矩阵调整问题
        /// </summary>
        /// <param name="dimense">矩阵维数</param>
        /// <param name="matrix_in">矩阵数据(输入兼输出)</param>
        /// <param name="val_max">成对比较值上限</param>
        /// <param name="val_min">成对比较值下限</param>
        /// <param name="weights">权重向量(输出)</param>
        /// <param name="precision">优化精度：1.低精度 2.一般精度 3.高精度</param>
        /// <param name="scale_type">判断矩阵成对比较值的标度类型</param>
        /// <param name="pso_c1">pso系数c1</param>
        /// <param name="pso_c2">pso系数c2</param>
        /// <param name="break_condition">pso目标函数突变条件</param>
        /// <param name="ris">平均随机一致性指标</param>
        /// <returns>调整后判断矩阵的一致性比例,小于0.1时所做调整才能有效</returns>
        public static double MatrixPsoAdjust(int dimense, double[][] matrix_in, double val_max, double val_min
            , double[]weights, int precision, PsoScaleType scale_type, double pso_c1, double pso_c2
            , double break_condition, Ri ris)
        {
            // Each coordinate is an additive change to one cell, bounded by val_min and val_max;
            // speed is capped at a tenth of that span, so bounds of -2 and 2 give a maximum step
            // of 0.4.
            InParaPso pra = new InParaPso();
            pra.ValMax = val_max;
            pra.ValMin = val_min;
            pra.SpdMax = (val_max - val_min) / 10.0;

            pra.C1 = pso_c1;
            pra.C2 = pso_c2;

            // With the minimal-change score, the swarm prefers small, even changes that still
            // bring the consistency ratio below 0.1.
            pra.FitnessFun = new FitnessFuncDelegate(FitnessAhpAdjustMinChange);
            pra.MaxNoImproveStop = true;

            // The break value is stored but switched off, so the run ends on the generation count
            // or the no-improvement count.
            pra.UseBreakCondition = false;
            pra.BreakCondition = break_condition;

            // The data object holds a reference to matrix_in, not a copy, and every fitness call
            // reads it.
            PsoAhpAdjustFillData fitnessData = new PsoAhpAdjustFillData();
            fitnessData.MatrixData = matrix_in;

            fitnessData.InnerPrecision = precision;

            fitnessData.InnerPsoC1 = pso_c1;
            fitnessData.InnerPsoC2 = pso_c2;

            int x;
            int y;
            int iPosCur = 0;
            // For the reciprocal scale, every cell above 1 in the whole matrix is counted; in a
            // reciprocal matrix each off-diagonal pair other than 1 has one such cell, and pairs
            // equal to 1 are not optimised. The other two scale types optimise every
            // upper-triangle pair, n(n-1)/2 of them, for example 6 for a 4×4 matrix.
            if (scale_type == PsoScaleType.Reciprocal)
            {
                for (x = 0; x < dimense; x++)
                    for (y = 0; y < dimense; y++)
                        if (matrix_in[x][y] > 1.0)
                            iPosCur++;
            }
            else if (scale_type == PsoScaleType.Complementation || scale_type == PsoScaleType.EqualsNotOne)
                iPosCur = dimense * (dimense - 1) / 2;

            fitnessData.Position = new PositionOfMatrix[iPosCur];
            for (x = 0; x < iPosCur; x++)
                fitnessData.Position[x] = new PositionOfMatrix();

            pra.Dimense = iPosCur;

            // Swarm size is 20 and generations 25 per variable per precision level, each capped at
            // 1000; 6 variables at precision 2 give 240 particles and 300 generations, and
            // MaxNoImprove is set to the same generation count.
            pra.PopNumber =AdjustGetPopNumber(pra.Dimense, precision);
            pra.MaxGen = AdjustGetMaxGen(pra.Dimense, precision);
            pra.MaxNoImprove = pra.MaxGen;

            fitnessData.DimenseMatrix = dimense;
            fitnessData.DimenseOptimize = pra.Dimense;

            iPosCur = 0;
            // A position always names the cell holding the value above 1, with row and column
            // swapped when the upper cell is below 1, so the offset is added to the larger side
            // and its mirror becomes its reciprocal.
            if (scale_type == PsoScaleType.Reciprocal)
            {
                for (x = 0; x < dimense; x++)
                    for (y = x + 1; y < dimense; y++)
                    {
                        if (matrix_in[x][y] > 1.0)
                        {
                            fitnessData.Position[iPosCur].Row = x;
                            fitnessData.Position[iPosCur].Column = y;
                            iPosCur++;
                        }
                        else if (matrix_in[x][y] < 1.0)
                        {
                            fitnessData.Position[iPosCur].Row = y;
                            fitnessData.Position[iPosCur].Column = x;
                            iPosCur++;
                        }
                    }
            }
            else if (scale_type == PsoScaleType.Complementation || scale_type == PsoScaleType.EqualsNotOne)
            {
                // All upper-triangle cells are recorded in row-major order, matching the count
                // n(n-1)/2 above.
                for (x = 0; x < dimense; x++)
                   for (y = x + 1; y < dimense; y++)
                    {
                        fitnessData.Position[iPosCur].Row = x;
                        fitnessData.Position[iPosCur].Column = y;
                        iPosCur++;
                    }
            }

            pra.FitnessData = fitnessData;

            Pso pso = new Pso(pra, ris);
            pso.Start();
            // BestParticle holds one offset per recorded position, in the same order as Position.
            OutParaPso rs = pso.Result as OutParaPso;

            // The mirror cell is recomputed as the reciprocal of the new value after the offset is
            // added, for every scale type.
            for(y = 0; y < pra.Dimense; y++)
            {
                matrix_in[fitnessData.Position[y].Row][fitnessData.Position[y].Column]
                    += rs.BestParticle[y];
                matrix_in[fitnessData.Position[y].Column][fitnessData.Position[y].Row]
                    = 1.0 / matrix_in[fitnessData.Position[y].Row][fitnessData.Position[y].Column];
            }

            // Weights are written into the caller's array from the adjusted matrix, so it needs at
            // least dimense entries.
            double d = AhpCalcEm(fitnessData.DimenseMatrix, fitnessData.MatrixData
                , weights, ris);
            // Only the data object's reference is cleared; matrix_in keeps the changes.
            fitnessData.MatrixData = null;
            return d;
        }

        /// <summary>
        /// 判断矩阵填空pso(逆序系统等)
        /// </summary>
        /// <param name="dimense">矩阵维数</param>
        /// <param name="matrix_in">矩阵数据(输入兼输出)</param>
        /// <param name="val_max">成对比较值上限</param>
        /// <param name="val_min">成对比较值下限</param>
        /// <param name="weights">权重向量(输出)</param>
        /// <param name="precision">优化精度：1.低精度 2.一般精度 3.高精度</param>
        /// <param name="pso_c1">pso系数c1</param>
        /// <param name="pso_c2">pso系数c2</param>
        /// <param name="break_condition">pso目标函数突变条件</param>
        /// <param name="ris">平均随机一致性指标</param>
        /// <returns>填空后判断矩阵的一致性比例</returns>
        public static double MatrixPsoFill(int dimense, double[][] matrix_in, double val_max, double val_min
            , double[] weights, int precision, double pso_c1, double pso_c2
            , double break_condition, Ri ris)
        {
            // Unlike the adjustment routine, coordinates here are absolute cell values between
            // val_min and val_max, and the break condition is enabled.
            InParaPso pra = new InParaPso();
            pra.ValMax = val_max;
            pra.ValMin = val_min;
            pra.SpdMax = (val_max - val_min) / 10.0;

            pra.C1 = pso_c1;
            pra.C2 = pso_c2;

            pra.FitnessFun = new FitnessFuncDelegate(FitnessAhpFill);
            pra.MaxNoImproveStop = true;

            pra.UseBreakCondition = true;
            pra.BreakCondition = break_condition;

            PsoAhpAdjustFillData fitnessData = new PsoAhpAdjustFillData();
            fitnessData.MatrixData = matrix_in;

            fitnessData.InnerPrecision = precision;

            fitnessData.InnerPsoC1 = pso_c1;
            fitnessData.InnerPsoC2 = pso_c2;

            int x;
            int y;
            int iPosCur = 0;
            // Only the upper triangle is scanned for cells of 9999.0 or more, which mark blanks;
            // lower cells are overwritten with reciprocals at the end.
            for (x = 0; x < dimense; x++)
                for (y = x + 1; y < dimense; y++)
                    if (matrix_in[x][y] >= 9999.0)
                        iPosCur++;

            fitnessData.Position = new PositionOfMatrix[iPosCur];
            pra.Dimense = iPosCur;
            fitnessData.DimenseMatrix = dimense;
            fitnessData.DimenseOptimize = pra.Dimense;

            // Sizes have no cap: 20·k·p particles and 50·k·p generations for k blanks at precision
            // p, so 3 blanks at precision 2 give 120 particles and 300 generations.
            pra.PopNumber = FillGetPopNumber(pra.Dimense, precision);
            pra.MaxGen = FillGetMaxGen(pra.Dimense, precision);
            pra.MaxNoImprove = pra.MaxGen;

            iPosCur = 0;
            for (x = 0; x < dimense; x++)
                for (y = x + 1; y < dimense; y++)
                {       
                    if (matrix_in[x][y] < 9999.0)
                        continue;

                    // Both loops use the same upper-triangle test, so Position gets one entry for
                    // each counted blank.
                    fitnessData.Position[iPosCur] = new PositionOfMatrix();
                    fitnessData.Position[iPosCur].Row = x;
                    fitnessData.Position[iPosCur].Column = y;
                    iPosCur++;
                }

            pra.FitnessData = fitnessData;

            Pso pso = new Pso(pra, ris);
            pso.Start();
            OutParaPso rs = pso.Result as OutParaPso;

            // Each blank gets the best value, and its mirror gets that value's reciprocal.
            for(x = 0; x < pra.Dimense; x++)
            {
                matrix_in[fitnessData.Position[x].Row][fitnessData.Position[x].Column]
                    = rs.BestParticle[x];
                matrix_in[fitnessData.Position[x].Column][fitnessData.Position[x].Row]
                    = 1.0 / rs.BestParticle[x];
            }

            double  d = AhpCalcEm(fitnessData.DimenseMatrix, fitnessData.MatrixData
                , weights, ris);
            fitnessData.MatrixData = null;
            return d;
        }

        /// <summary>
        /// 判断矩阵单个适应度计算(类似FitnessFuncDelegate)
        /// </summary>
        /// <param name="dimense">矩阵维数</param>
        /// <param name="vals">各变量值</param>
        /// <param name="data">额外数据</param>
        /// <param name="ris">平均随机一致性指标</param>
        /// <returns>适应度(越小越好)</returns>
        private static double FitnessAhpAdjustMinChange(int dimense, object vals, object data, object ris)
        {
            // Score is the mean absolute change plus the population standard deviation of the
            // absolute changes, plus ten times CR when CR is 0.1 or more; values [0.5, -1.5] give
            // mean 1.0 and deviation 0.5, so 1.5, or 2.7 with a CR of 0.12. dimense is used as the
            // length of vals, and a CR of -1 adds no penalty.
            double[] values = (double[])vals;
            int i;

            double dAbs;
            double dSum = 0.0;
            for (i = 0; i < dimense; i++)
            {
                // Signs are dropped, so raising or lowering a cell by the same amount costs the
                // same.
                if (values[i] >= 0.0)
                    dAbs = values[i];
                else
                    dAbs = -1.0 * values[i];

                dSum += dAbs;
            }
            double dMean = dSum / dimense;

            dSum = 0.0;
            for (i = 0; i < dimense; i++)
            {
                if (values[i] >= 0.0)
                    dAbs = values[i];
                else
                    dAbs = -1.0 * values[i];

                dSum += (dAbs - dMean) * (dAbs - dMean);
            }
            double dStd = Math.Sqrt(dSum / dimense);

            // CR is measured on a copy with these offsets applied, so the shared matrix stays
            // unchanged during the search.
            double dCr = FitnessAhpAdjustMinCi(dimense, vals, data, ris);
            double dVal = 0.0;
            if (dCr >= 0.1)
                dVal = 10.0 * dCr;

            return dMean + dStd + dVal;
        }

        /// <summary>
        /// 一致性调整——一致性指标测试值
        /// </summary>
        /// <param name="dimense">矩阵维度</param>
        /// <param name="vals">自变量数组</param>
        /// <param name="data">额外数据</param>
        /// <param name="ris">平均随机一致性指标</param>
        /// <returns>一致性比例</returns>
        static private double FitnessAhpAdjustMinCi(int dimense, object vals, object data, object ris)
        {
            // Each candidate must start from the original values; applying offsets in place would
            // add them up across particles and generations.
            PsoAhpAdjustFillData fitnessData = (PsoAhpAdjustFillData)data;
            double[][] matrix_out = new double[fitnessData.MatrixData.Length][];
            int i;
            int j;

            for(i = 0; i < fitnessData.MatrixData.Length; i++)
            {
                matrix_out[i] = new double[fitnessData.MatrixData.Length];
                for(j = 0; j < fitnessData.MatrixData.Length; j++)
                    matrix_out[i][j] = fitnessData.MatrixData[i][j];
            }

            // Offsets are applied as in the final write-back of MatrixPsoAdjust, so the scored
            // matrix matches the returned one.
            for (i = 0; i < fitnessData.DimenseOptimize; i++)
            {
                matrix_out[fitnessData.Position[i].Row][fitnessData.Position[i].Column]
                    = matrix_out[fitnessData.Position[i].Row][fitnessData.Position[i].Column]
                    + ((double[])vals)[i];
                matrix_out[fitnessData.Position[i].Column][fitnessData.Position[i].Row]
                    = 1.0 / matrix_out[fitnessData.Position[i].Row][fitnessData.Position[i].Column];
            }

            // Null weights make AhpCalcEm compute only the consistency ratio.
            return AhpCalcEm(fitnessData.DimenseMatrix, matrix_out, null, ris);
        }

        /// <summary>
        /// 判断矩阵单个适应度计算(类似FitnessFuncDelegate)
        /// </summary>
        /// <param name="dimense">矩阵维数</param>
        /// <param name="vals">各变量值</param>
        /// <param name="data">额外数据</param>
        /// <param name="ris">平均随机一致性指标</param>
        /// <returns>适应度(越小越好)</returns>
        static private double FitnessAhpFill(int dimense, object vals, object data, object ris)
        {
            // Uses the same copy-then-apply scheme, but candidate values replace the blank cells,
            // and every 9999.0 marker is overwritten because Position lists each blank. The
            // fitness is the consistency ratio alone, with no change term.
            PsoAhpAdjustFillData fitnessData = (PsoAhpAdjustFillData)data;
            double[][] matrix_out = new double[fitnessData.DimenseMatrix][];

            int i;
            int j;

            for (i = 0; i < fitnessData.DimenseMatrix; i++)
            {
                matrix_out[i] = new double[fitnessData.DimenseMatrix];
                for (j = 0; j < fitnessData.DimenseMatrix; j++)
                    matrix_out[i][j] = fitnessData.MatrixData[i][j];
            }

            for (i = 0; i < fitnessData.DimenseOptimize; i++)
            {
                matrix_out[fitnessData.Position[i].Row][fitnessData.Position[i].Column]
                    = ((double[])vals)[i];
                matrix_out[fitnessData.Position[i].Column][fitnessData.Position[i].Row]
                    = 1.0 / ((double[])vals)[i];
            }

            return AhpCalcEm(fitnessData.DimenseMatrix, matrix_out, null, ris);
        }

        /// <summary>
        /// 取得内部迭代的Pso的中粒子数调整型矩阵用
        /// </summary>
        /// <param name="dimense">矩阵维数</param>
        /// <param name="precision">优化精度：1.低精度 2.一般精度 3.高精度</param>
        /// <returns>Pso的中粒子数</returns>
        private static int AdjustGetPopNumber(int dimense, int precision)
        {
            // Precision is clamped to 1..5, so 0 acts as 1 and 7 as 5; 3 variables at precision 7
            // give 300 particles, and 10 variables at precision 5 hit the 1000 cap.
            int iType = precision;
            if (precision < 1)
                iType = 1;
            if (precision > 5)
                iType = 5;

            int iRs = 20 * dimense * iType;
            if (iRs > 1000)
                iRs = 1000;

            return iRs;
        }

        /// <summary>
        /// 取得内部迭代的Pso的最大执行次数调整型矩阵用
        /// </summary>
        /// <param name="dimense">矩阵维数</param>
        /// <param name="precision">优化精度：1.低精度 2.一般精度 3.高精度</param>
        /// <returns>Pso最大执行次数</returns>
        private static int AdjustGetMaxGen(int dimense, int precision)
        {
            // Generation count uses 25 per variable per level with the same 1000 cap; 4 variables
            // at precision 3 give 300.
            int iType = precision;
            if (precision < 1)
                iType = 1;
            if (precision > 5)
                iType = 5;

            int iRs = 25 * dimense * iType;
            if (iRs > 1000)
                iRs = 1000;

            return iRs;
        }

        /// <summary>
        /// 取得内部迭代的Pso的中粒子数判断矩阵填空用
        /// </summary>
        /// <param name="dimense">矩阵维数</param>
        /// <param name="precision">优化精度：1.低精度 2.一般精度 3.高精度</param>
        /// <returns>Pso的中粒子数</returns>
        private static int FillGetPopNumber(int dimense, int precision)
        {
            // No cap applies here, so 15 blanks at precision 5 give 1500 particles.
            int iType = precision;
            if (precision < 1)
                iType = 1;
            if (precision > 5)
                iType = 5;

            return 20 * dimense * iType;
        }


        /// <summary>
        /// 取得内部迭代的Pso的最大执行次数判断矩阵填空用
        /// </summary>
        /// <param name="dimense">矩阵维数</param>
        /// <param name="precision">优化精度：1.低精度 2.一般精度 3.高精度</param>
        /// <returns>Pso最大执行次数</returns>
        private static int FillGetMaxGen(int dimense, int precision)
        {
            // Generation count is 50 per blank per level, so 2 blanks at precision 1 give 100.
            int iType = precision;
            if (precision < 1)
                iType = 1;
            if (precision > 5)
                iType = 5;

            return 50 * dimense * iType;
        }

        /// <summary>
        /// 用特征根法计算权重及一致性比例
        /// </summary>
        /// <param name="dimense">矩阵维度</param>
        /// <param name="matrix">判断矩阵(二维double数组)</param>
        /// <param name="weights">求取的权重向量(一维double数组,要求长度同判断矩阵维度)（传null表示不需要计算权重）</param>
        /// <param name="ris">平均随机一致性指标</param>
        /// <returns>一致性比例(随机一致性指标为0时返回0,为-1时返回-1)</returns>
        static private double AhpCalcEm(int dimense, object matrix, object weights, object ris)
        {
            // Columns are divided by their sums and rows summed; each normalised column sums to 1,
            // so rowSum totals dimense and the weights are rowSum/n. λmax is the mean of
            // (A·rowSum)_i / rowSum_i, where the scale cancels. For [[1,2],[0.5,1]], the column
            // sums are 1.5 and 3, rowSum is [4/3, 2/3], the weights are [2/3, 1/3], both ratios
            // are 2, and CI is 0.
            double[][] mat = (double[][])matrix;
            double[] rowSum = new double[dimense];
            double[] lambdas = new double[dimense];
            double[] colSum = new double[dimense];
            double[][] normalized = new double[dimense][];
            double sum;
            double lambda;
            double ci;
            double riVal;
            int i;
            int j;

            for (i = 0; i < dimense; i++)
                normalized[i] = new double[dimense];

            for (j = 0; j < dimense; j++)
                colSum[j] = 0.0;

            for (i = 0; i < dimense; i++)
                for (j = 0; j < dimense; j++)
                    colSum[j] += mat[i][j];

            for (i = 0; i < dimense; i++)
                for (j = 0; j < dimense; j++)
                    normalized[i][j] = mat[i][j] / colSum[j];

            for (i = 0; i < dimense; i++)
                rowSum[i] = 0.0;

            for (i = 0; i < dimense; i++)
                for (j = 0; j < dimense; j++)
                    rowSum[i] += normalized[i][j];

            sum = 0.0;
            for (i = 0; i < dimense; i++)
                sum += rowSum[i];

            // Weights are written before the RI check, so the caller receives them even when 0 or
            // -1 is returned.
            if (weights != null)
                for (i = 0; i < dimense; i++)
                    ((double[])weights)[i] = rowSum[i] / sum;

            for (i = 0; i < dimense; i++)
            {
                sum = 0.0;
                for (j = 0; j < dimense; j++)
                    sum += mat[i][j] * rowSum[j];
                lambdas[i] = sum / rowSum[i];
            }

            lambda = 0.0;
            for (i = 0; i < dimense; i++)
                lambda += lambdas[i];
            lambda /= dimense;

            // CI is zero for a perfectly consistent matrix and grows as λ rises above n.
            ci = (lambda - dimense) / (dimense - 1);

            // RI is looked up by dimension, and the values 0 and -1 are returned as they are
            // instead of being used as divisors.
            riVal = ((Ri)ris).GetRiByNFromMem(dimense);
            if (riVal == 0.0)
                return 0.0;
            if (riVal == -1.0)
                return -1.0;

            return ci / riVal;
        }
    }
}
