/*
 * Computes a limit supermatrix for AHP networks from a square weighted supermatrix whose clusters
 * are given as row/column ranges in SubMatrixInfo. CalcAhpLimitMatrix validates the input, wraps
 * it in a BlockedSuperMatrix and, because the network type is set to the hierarchical case, passes
 * the blocked matrix, the raw matrix and the ranges to the hierarchical routine. That routine
 * fills each lower off-diagonal block with a chain product of adjacent blocks and then rescales
 * every column to sum to one. A power-iteration routine capped at 1000 rounds serves the cyclic
 * case, and a helper builds the inverse of (E - W).
 */
using System;
using System.Collections.Generic;
using ObleRo.DataStructure;
using ObleRo.JudgementMatrix.SuperMatrixRelated;



namespace ObleRo.Algorithm
{
    public  class AhpSuperMatrixCalculator
    {
        // 层次结构的超矩阵和簇独立网络的超矩阵的计算方法的差别：
        //  在同一簇中的，各个元素互相之间存在“影响”，但从簇的角度来看，各个簇之间没有影响（即本簇影响其他簇的元素权重向量为0）
        //  因此，从矩阵运算的角度来看，就是其它方簇与本簇之间关系的对应矩阵为零矩阵
        // 从矩阵代数的角度来看：层次结构可以由下至上分为多级，级次越高，重要性也就越强
        // 因此，这里入口必须了解输入矩阵的分级（主要是簇的分解）情况
        //  输入矩阵的簇分解信息用来确定每个簇在输入矩阵中的坐标（起始行列索引和结束行列索引）
        public static double[][] CalcAhpLimitMatrix(double[][] matrix, List<SubMatrixInfo> subMatrixInfo)
        {
            
            // Null, empty or non-square input (judged by the first row) yields null rather than an
            // exception.
            if(matrix == null || matrix.Length == 0 || matrix[0] == null || matrix[0].Length != matrix.Length)
            {
                return null;
            }

            // 首先将输入矩阵，按照其簇分解情况，转化为分块矩阵，该分块矩阵的每一行、每一列都代表一个簇
            // 这里简化处理，认为输入矩阵都是层次结构
            NetworkType networkType = NetworkType.InnerIndependenceHierarchical;
            int n = matrix.Length;
            double[][] limitMatrix = null;

            

            // 计算分块矩阵
            BlockedSuperMatrix bMatrix = new BlockedSuperMatrix(matrix, subMatrixInfo);

            // With networkType fixed above, the hierarchical case is the one taken; the cyclic
            // case ignores the cluster ranges and the Unknown case leaves the result null.
            switch (networkType)
            {
                    
                case NetworkType.InnerIndependenceHierarchical:
                 
                    limitMatrix = InnerIndependenceHierarchicalLimitMatrixCalc(bMatrix, matrix, subMatrixInfo);

                    break;
                    
                case NetworkType.InnerDependenceCyclic:
                    limitMatrix = InnerDependenceCyclicLimitMatrixCalc(matrix);
                    break;
                    
                case NetworkType.Unknown:
                    break;
                    
            }

            return limitMatrix;
                    
        }

        // 这里要考虑Ahp的一个基本要求，一个矩阵被分块之后，每1块必须是方阵
        private static double[][] InnerIndependenceHierarchicalLimitMatrixCalc(BlockedSuperMatrix bsm, double[][] matrix, List<SubMatrixInfo> subMatrixInfo)
        {
            if (bsm == null || bsm.Dimense == 0 ||
                    matrix == null || matrix.Length == 0 || matrix[0] == null || matrix[0].Length != matrix.Length)
            {
                return null;
            }

            // n counts clusters; N adds up the row counts of the blocks in block column 0, and it
            // must equal the full matrix size so that the clusters' rows make up the whole matrix.
            int n = bsm.Dimense;
            int N = 0;
            for (int i = 0; i < n; i++)
            {
                N += bsm[i, 0].Matrix.Length;
            }

            if (matrix.Length != N)
            {
                return null;
            }


           
            // Starts from MatrixClone of the input; blocks not overwritten below, including the
            // diagonal blocks and the first sub-diagonal, keep the values they had.
            double[][] limitMatrix = MatrixCalculator.MatrixClone(matrix); 

            // 计算极限超矩阵
            for (int i = 2; i < n; i++)
            {
                // For cluster i and each cluster j at least two levels earlier, block (i, j)
                // becomes the chain product B[i,i-1]·B[i-1,i-2]·…·B[j+1,j]; for example i = 3, j =
                // 0 gives B[3,2]·B[2,1]·B[1,0], and i = 3, j = 1 gives B[3,2]·B[2,1]. With fewer
                // than three clusters nothing is replaced.
                for (int j = 0; j < i - 1; j++)
                {
                    int mm = i - j - 1;
                    double[][] r = bsm[i, i - 1].Matrix;
                    for (int k = 0; k < mm; k++)
                    {
                        r = MatrixCalculator.Multi(r, bsm[i - k - 1, i - k -2].Matrix);
                    }

                    // A null or empty product aborts the whole calculation with null.
                    if (r == null || r.Length == 0 || r[0] == null || r[0].Length == 0)
                    {
                        return null;
                    }
                    int rowBegin = subMatrixInfo[i].BeginIndex;
                    int rowEnd = subMatrixInfo[i].EndIndex;
                    int colBegin = subMatrixInfo[j].BeginIndex;
                    int colEnd = subMatrixInfo[j].EndIndex;

                    // EndIndex is inclusive, so a range width is End - Begin + 1, and it must
                    // match the product's shape before the product is written into the copy.
                    if((rowEnd - rowBegin + 1) != r.Length || (colEnd - colBegin + 1) != r[0].Length )
                    {
                        return null;
                    }

                    for (int ii = 0; ii < r.Length; ii++)
                    {
                        for (int jj = 0; jj < r[0].Length; jj++)
                        {
                            limitMatrix[rowBegin + ii][colBegin + jj] = r[ii][jj];
                        }
                    }

                }
            }
            // 处理完之后，需要对每个左列向量进行归一化处理
            for (int i = 0; i < matrix.Length; i++)
            {
                // Normalizes each column to sum to one, e.g. a column of 2, 2, 0 becomes 0.5, 0.5,
                // 0; a column summing to practically zero is set to all zeros so there is no
                // division by zero.
                double sum = 0;
                for (int j = 0; j < matrix.Length; j++)
                {
                    sum += limitMatrix[j][i];
                }
                if (Math.Abs(sum - 0) < 1E-100)
                {
                    for (int j = 0; j < matrix.Length; j++)
                    {
                        limitMatrix[j][i] = 0;
                    }
                }
                else
                {
                    for (int j = 0; j < matrix.Length; j++)
                    {
                        limitMatrix[j][i] = limitMatrix[j][i] / sum;
                    }
                }
            }
            return limitMatrix;
        }

        // 簇独立网络的超矩阵由于簇（分块）之间的关系不是层次结构，因此不能直接应用幂次乘的方式计算
        // 这里计算 (E - W) 的逆矩阵
        private static double[][] InnerDependenceHierarchicalRightItemCalc(double[][] matrix)
        {
            if(matrix == null || matrix.Length == 0 || matrix[0] == null || matrix[0].Length == 0)
            {
                return null;
            }
            // Builds the identity E and then E - W entry by entry, using the row count as the
            // column count, so the input is treated as square; the result is whatever
            // InverseMatrix returns for E - W.
            double[][] E = new double[matrix.Length][];
            double[][] EMinusW = new double[matrix.Length][];
            for (int i = 0; i < matrix.Length; i++)
            {
                EMinusW[i] = new double[matrix.Length];  
                E[i] = new double[matrix.Length];
                for (int j = 0; j < matrix.Length; j++)
                {
                    if (i == j)
                    {
                        E[i][j] = 1;  
                    }
                    else
                    {
                        E[i][j] = 0;
                    }
                    EMinusW[i][j] = E[i][j] - matrix[i][j];
                }
            }
            return MatrixCalculator.InverseMatrix(EMinusW);

        }

       
       


        // 实现依赖反馈循环网络的超矩阵的极限超矩阵计算
        private static double[][] InnerDependenceCyclicLimitMatrixCalc(double[][] matrix)
        {
            // Caps the iteration at 1000 rounds and does not request the all-zero diagonal
            // adjustment.
            int times = 1000;
            return MatrixPowerToLimit(matrix, ref times);
        }


        // 矩阵不断自乘，直到相邻两次结果的第一列相同，得到极限矩阵
        // 超过multiTimes次仍未收敛则返回null，multiTimes返回实际的迭代次数
        private static double[][] MatrixPowerToLimit(double[][] matrix, ref int multiTimes, bool processDiagonal = false)
        {
            // times counts non-converged rounds; on success multiTimes reports that count, and on
            // failure it reports one more than the cap.
            int times = 0;
            double[][] n = MatrixCalculator.MatrixClone(matrix);
            bool allZero = true;

            // 如果矩阵元素全部为0，则将对角元素置为1
            if (processDiagonal)
            {
                // Stops scanning at the first entry away from zero; only an all-zero matrix gets
                // ones on its diagonal.
                for (int i = 0; i < n.Length; i++)
                {
                    for (int j = 0; j < n.Length; j++)
                    {
                        if (Math.Abs(n[i][j] - 0) > 1E-100)
                        {
                            allZero = false;
                            break;
                        }
                    }
                    if (!allZero)
                    {
                        break;
                    }
                }
                if (allZero)
                {
                    for (int i = 0; i < n.Length; i++)
                    {
                        n[i][i] = 1;
                    }
                }
            }

            double[][] r = null;
            double[][] s = MatrixCalculator.MatrixClone(n);
            while (true)
            {
                // Each round keeps the previous iterate in r and replaces s with SquareMulti(s,
                // n).
                r = MatrixCalculator.MatrixClone(s);
                s = MatrixCalculator.SquareMulti(s, n);

                bool converged = true;
                for (int i = 0; i < r.Length; i++)
                {
                    // Only the first column is compared, and with a 1E-100 tolerance this is in
                    // effect exact equality of doubles, so entries that approach their limit
                    // slowly can run to the cap.
                    if (Math.Abs(r[i][0] - s[i][0]) > 1E-100)
                    {
                        converged = false;
                        break;
                    }
                }

                if (converged == true)
                {
                    multiTimes = times;
                    return MatrixCalculator.MatrixClone(s);
                }

                // With multiTimes = 1000, the thousandth failure leaves times at 1000 and the loop
                // goes on; the next failure makes it 1001 and returns null.
                times++;
                if (times > multiTimes)
                {
                    multiTimes = times;
                    return null;
                }
            }
        }

        
	}
}
