/*
 * Static helpers for square and rectangular matrices held as jagged arrays. They cover products,
 * integer powers, addition and subtraction, deep copies, column normalization, maxima, zero-column
 * detection, block splitting, determinant-based inversion and a reachability test for
 * irreducibility. Powers start from a MatrixClone copy and call SquareMulti repeatedly.
 * InverseMatrix checks Determinant and then divides the output of AdjointMatrix.
 * IsMatrixIrreducible chains GenAdjacencyMatrix, GenReachabilityMatrix (built on Power and
 * MatrixRelationSum) and an all-ones scan. No state is shared between calls, and bad shapes are
 * reported per method by returning null, -1 or an empty array, or by throwing MatrixCalcException.
 */
using System;
using System.Collections.Generic;

namespace ObleRo.Algorithm
{
    /// <summary>
    /// 矩陣的相關運算
    /// </summary>	
    public class MatrixCalculator
    {
        #region 操作矩陣次方值

        /// <summary>
        /// 指數次方計算
        /// </summary>
        /// <param name="matrix">矩陣</param>
        /// <param name="power">次方大小</param>
        /// <returns>回傳指數次方矩陣</returns>
        public static int[][] Power(int[][] matrix, int power)
        {
            // The result starts as a copy so the loop can replace it without touching the caller's
            // array. Each pass multiplies by the original once, so power p costs p-1 products. For
            // example, power 3 goes copy A, then A·A, then A²·A. A power of 1, 0 or any negative
            // value returns the copy unchanged.
            int[][] resultMatrix = null; //結果矩陣

            //前置作業：先置換至結果矩陣
            resultMatrix = MatrixClone(matrix);

            //計算矩陣次方
            for (var i = 1; i < power; i++)
            {
                // The int SquareMulti sizes everything from the row count, so the input must be n
                // x n. Entries are int sums, which wrap on overflow unless the build enables
                // checked arithmetic.
                resultMatrix = SquareMulti(resultMatrix, matrix);
            }

            return resultMatrix;
        }
        /// <summary>
        /// 矩陣指數次方計算
        /// </summary>
        /// <param name="matrix">矩陣</param>
        /// <param name="power">次方大小</param>
        /// <returns>回傳指數次方矩陣</returns>
        public static double[][] Power(double[][] matrix, int power)
        {
            // Same loop as the int overload. It goes through AValueOfMatrixMultiSquare, so the
            // input has to be square.
            double[][] resultMatrix = null; //結果矩陣

            // MatrixClone yields null for a null or empty matrix or any null row, and with power 1
            // or less that null is returned as is.
            resultMatrix = MatrixClone(matrix);
            //計算矩陣次方
            for (var i = 1; i < power; i++)
            {
                resultMatrix = SquareMulti(resultMatrix, matrix);
            }

            return resultMatrix;
        }

        /// <summary>
        /// Same count of products as Power, but the original matrix is the left factor each time.
        /// Because A commutes with its own powers, A·A^k equals A^k·A mathematically, though
        /// floating rounding may differ.
        /// </summary>
        public static double[][] SuperMatrixPower(double[][] matrix, int power)
        {
            //存放次方計算結果
            double[][] resultMatrix = null;
            //第一次相等
            resultMatrix = MatrixClone(matrix);
            //當次方數大於一時，依次方數執行相乘
            for (int i = 1; i < power; i++)
            {
                resultMatrix = SquareMulti(matrix, resultMatrix);
            }
            return resultMatrix;
        }
        #endregion
        #region 矩陣相乘
        /// <summary>
        /// 計算兩矩陣相乘的結果
        /// </summary>
        /// <param name="matrix1">矩陣1</param>
        /// <param name="matrix2">矩陣2</param>
        /// <returns>回傳相乘後矩陣(如果參數不合法則拋出例外)</returns>
        public static double[][] Multi(double[][] matrix1, double[][] matrix2)
        {
            // Shapes are read from the first row of each operand, so every row of a matrix is
            // expected to have the length of its first row.
            int column1Len = matrix1[0].Length;//矩陣1的行數  
            int row2Len = matrix2.Length;//矩陣2的列數
            int row1Len = matrix1.Length;//矩陣1的列數  
            int column2Len = matrix2[0].Length;//矩陣2的行數
            double[][] resultMatrix = null;//結果矩陣

            //檢查傳入參數
            if (column1Len != row2Len)
            {

                // The inner dimensions must agree before anything is allocated. A 2x3 by 3x4
                // passes and yields a 2x4 result, while a 2x3 by 2x3 throws here.
                throw new Exceptions.MatrixCalcException(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(10156));
            }
            //檢查通過	  
            //1. 初始化結果矩陣大小	
            resultMatrix = new double[row1Len][];
            for (var i = 0; i < row1Len; i++)
            {
                resultMatrix[i] = new double[column2Len];
            }

            //2. 計算矩陣乘法
            for (var i = 0; i < row1Len; i++)
            {
                for (var j = 0; j < column2Len; j++)
                {
                    // Each cell is the dot product of row i of matrix1 and column j of matrix2,
                    // taken over matrix1[0].Length terms, which the check above made equal to
                    // matrix2's row count.
                    resultMatrix[i][j] = AValueOfMatrixMultiDouble(matrix1, matrix2, i, j);
                }
            }

            return resultMatrix;
        }
        /// <summary>
        /// 計算兩個相乘的矩陣，求整數矩陣相乘的解
        /// </summary>
        /// <param name="matrix1">矩陣1</param>
        /// <param name="matrix2">矩陣2</param>
        /// <returns>回傳兩個矩陣相乘的結果</returns>
        public static int[][] SquareMulti(int[][] matrix1, int[][] matrix2)
        {

            // Both the result size and the summation length come from matrix1.Length alone. Every
            // row of both operands needs at least that many entries, and matrix2 needs at least
            // that many rows, or indexing throws.
            int resultLen = matrix1.Length;
            int[][] resultMatrix = null;

            resultMatrix = new int[resultLen][];
            for (var i = 0; i < resultLen; i++)
            {
                resultMatrix[i] = new int[resultLen];
            }

            for (var i = 0; i < resultLen; i++)
            {
                for (var j = 0; j < resultLen; j++)
                {
                    // For [[1,2],[3,4]] times itself, cell (0,1) is 1·2 + 2·4 = 10.
                    resultMatrix[i][j] = AValueOfMatrixMulti(matrix1, matrix2, i, j);
                }
            }
            return resultMatrix;
        }
        /// <summary>
        /// 計算矩陣相乘的解
        /// </summary>
        /// <param name="matrix1">矩陣1</param>
        /// <param name="matrix2">矩陣2</param>
        /// <returns>回傳矩陣相乘結果</returns>
        public static double[][] SquareMulti(double[][] matrix1, double[][] matrix2)
        {

            // Double counterpart of the int overload, with the same n x n sizing taken from
            // matrix1.Length.
            int resultLen = matrix1.Length;
            double[][] resultMatrix = null;

            resultMatrix = new double[resultLen][];
            for (var i = 0; i < resultLen; i++)
            {
                resultMatrix[i] = new double[resultLen];
            }

            for (var i = 0; i < resultLen; i++)
            {
                for (var j = 0; j < resultLen; j++)
                {
                    resultMatrix[i][j] = AValueOfMatrixMultiSquare(matrix1, matrix2, i, j);
                }
            }
            return resultMatrix;
        }
        /// <summary>
        /// 計算矩陣相乘後，row跟col指定位置的值
        /// </summary>
        /// <param name="matrix1">矩陣1</param>
        /// <param name="matrix2">矩陣2</param>
        /// <param name="row">欲計算值的列座標</param>
        /// <param name="col">欲計算值的行座標</param>
        /// <returns>回傳整數型態的位置值</returns>
        private static int AValueOfMatrixMulti(int[][] matrix1, int[][] matrix2, int row, int col)
        {
            // The inner length is the row count of matrix1, which matches its column count only
            // for a square matrix.
            var limit = matrix1.Length;
            // The running sum starts at zero, so a 0 x 0 operand never reaches this method because
            // the caller's loops do not run.
            var value = 0;

            for (var i = 0; i < limit; i++)
            {
                value += matrix1[row][i] * matrix2[i][col];
            }
            return value;
        }
        /// <summary>
        /// 計算矩陣相乘後，row跟col指定位置的值(僅適用於方陣)
        /// </summary>
        /// <param name="matrix1">矩陣1</param>
        /// <param name="matrix2">矩陣2</param>
        /// <param name="row">欲計算值的列座標</param>
        /// <param name="col">欲計算值的行座標</param>
        /// <returns>回傳雙精度型態的位置值</returns>
        private static double AValueOfMatrixMultiSquare(double[][] matrix1, double[][] matrix2, int row, int col)
        {
            // This relies on matrix1 being square. The sum runs over matrix1.Length terms, not
            // matrix1[row].Length.
            var limit = matrix1.Length;
            var value = 0.0;

            for (var i = 0; i < limit; i++)
            {
                value += matrix1[row][i] * matrix2[i][col];
            }
            return value;
        }
        /// <summary>
        /// 計算矩陣相乘後，row跟col指定位置的值
        /// </summary>
        /// <param name="matrix1">矩陣1</param>
        /// <param name="matrix2">矩陣2</param>
        /// <param name="row">欲計算值的列座標</param>
        /// <param name="col">欲計算值的行座標</param>
        /// <returns>回傳雙精度型態的位置值</returns>
        private static double AValueOfMatrixMultiDouble(double[][] matrix1, double[][] matrix2, int row, int col)
        {
            // Unlike the square variants, the term count comes from the first row's length, which
            // lets Multi handle rectangular operands such as 2x3 by 3x4.
            var limit = matrix1[0].Length;
            var multiplyResult = 0.0;
            for (var i = 0; i < limit; i++)
            {
                multiplyResult += matrix1[row][i] * matrix2[i][col];
            }
            return multiplyResult;
        }
        #endregion
        #region 單位矩陣相關
        /// <summary>
        /// 判斷是否為單位矩陣
        /// </summary>
        /// <param name="matrix">欲判斷的矩陣</param>
        /// <returns>true代表合法單位矩陣，false代表不合法</returns>
        public static bool IsIdentityMatrix(double[][] matrix)
        {
            //宣告回傳結果
            var result = false;
            //檢查矩陣是否為null
            if (matrix == null)
            {
                // A null matrix or an empty first row is rejected here rather than indexed below.
                return false;
            }
            else if ((matrix.Length == 0) || (matrix[0] == null) || (matrix[0].Length == 0))
            {
                return false;
            }
            result = false;
            //檢查準則1：單位矩陣主對角為1
            for (var i = 0; i < matrix.Length; i++)
            {
                // The 1e-100 tolerance is so small that in practice only an exact 1.0 passes.
                // Reading matrix[i][i] needs each row to have at least matrix.Length entries, or
                // it throws.
                if (Math.Abs(matrix[i][i] - 1.0) > 1e-100)
                {
                    return false;
                }
            }
            //檢查準則2：非主對角線為0
            for (var i = 0; i < matrix.Length; i++)
            {
                // Only the first matrix.Length columns are checked, so entries past that point in
                // a wider row never affect the result.
                for (var j = 0; j < matrix.Length; j++)
                {
                    if (i != j)
                    {
                        if (Math.Abs(matrix[i][j]) > 1e-100)
                        {
                            return false;
                        }
                    }
                }
            }

            //回傳結果
            result = true;
            return result;
        }
        #endregion
        #region 矩陣處理
        /// <summary>
        /// 將矩陣以布林方式進行三次方運算
        /// </summary>
        /// <param name="tarMatrix">欲開三次方的矩陣(目標的矩陣)，運算後置換為結果矩陣</param>
        public static void MatrixPower3(ref int[][] tarMatrix)
        {
            // Builds the 0/1 pattern of tarMatrix cubed. With a 0/1 or nonnegative input, cell
            // (i,j) ends as 1 exactly when some walk of three steps from i to j uses only nonzero
            // entries.
            var matSize = tarMatrix.Length;
            int[][] matrix1 = null;

            matrix1 = new int[matSize][];
            for (var i = 0; i < matSize; i++)
            {
                matrix1[i] = new int[matSize];
            }
            int[][] matrix2 = null;

            matrix2 = new int[matSize][];
            for (var i = 0; i < matSize; i++)
            {
                matrix2[i] = new int[matSize];
            }
            var buffer = 0;
            //第一次矩陣相乘
            for (var i = 0; i < matSize; i++)
            {
                for (var j = 0; j < matSize; j++)
                {
                    // The buffer is reset per cell because it is shared across all cells of both
                    // passes.
                    buffer = 0;

                    for (var k = 0; k < matSize; k++)
                    {
                        buffer += tarMatrix[i][k] *
                                  tarMatrix[k][j];
                    }

                    // Clamping to 0/1 keeps the second pass working on a pattern rather than on
                    // growing walk counts. Entries that cancel to zero, which is possible with
                    // negative input, clamp to 0.
                    if (buffer == 0)
                    {
                        matrix1[i][j] = 0;
                    }
                    else
                    {
                        matrix1[i][j] = 1;
                    }
                }
            }
            //第二次矩陣相乘
            for (var i = 0; i < matSize; i++)
            {
                for (var j = 0; j < matSize; j++)
                {
                    buffer = 0;

                    for (var k = 0; k < matSize; k++)
                    {
                        // matrix1 holds the pattern of length-2 walks, and multiplying it by the
                        // original extends each walk by one step.
                        buffer += matrix1[i][k] *
                                  tarMatrix[k][j];
                    }

                    if (buffer == 0)
                    {
                        matrix2[i][j] = 0;
                    }
                    else
                    {
                        matrix2[i][j] = 1;
                    }
                }
            }
            // Only the caller's reference is replaced. The arrays the caller passed in are left
            // unchanged.
            tarMatrix = matrix2;
        }
        #endregion
        #region 矩陣的複製
        /// <summary>
        /// 矩陣的複製
        /// </summary>
        /// <param name="matrix">欲複製的矩陣</param>
        /// <returns>回傳相同的矩陣</returns>
        public static double[][] MatrixClone(double[][] matrix)
        {
            // Makes a deep copy that keeps each row's own length, so jagged input is copied as is.
            double[][] resultMatrix = null;

            if (matrix == null)
            {
                return null;
            }
            else if (matrix.Length == 0)
            {
                return null;
            }
            else if (matrix[0] == null)
            {
                return null;
            }


            resultMatrix = new double[matrix.Length][];
            for (var i = 0; i < matrix.Length; i++)
            {
                // A null row anywhere, even after the first, discards the partly built copy and
                // gives null.
                if (matrix[i] == null)
                {
                    return null;
                }
                resultMatrix[i] = new double[matrix[i].Length];
            }
            for (var i = 0; i < matrix.Length; i++)
            {
                for (var j = 0; j < matrix[i].Length; j++)
                {
                    resultMatrix[i][j] = matrix[i][j];
                }
            }
            return resultMatrix;
        }
        /// <summary>
        /// 初始化矩陣(row x col)
        /// </summary>
        /// <param name="row">矩陣的列數</param>
        /// <param name="column">矩陣的行數</param>
        /// <param name="initToZero">是否將所有項目設定為0</param>
        /// <returns>回傳初始化的結果</returns>
        public static double[][] InitMatrix(int row, int column, bool initToZero = false)
        {
            // New double arrays in C# already hold zeros, so initToZero only repeats what the
            // allocation did. Callers get a zero matrix either way.
            double[][] resultMatrix = null;

            resultMatrix = new double[row][];
            for (var i = 0; i < row; i++)
            {
                resultMatrix[i] = new double[column];
            }
            if (initToZero)
            {
                for (var i = 0; i < row; i++)
                {
                    for (var j = 0; j < column; j++)
                    {
                        resultMatrix[i][j] = 0;
                    }
                }
            }
            return resultMatrix;
        }
        /// <summary>
        /// 矩陣的複製(整數矩陣)
        /// </summary>
        /// <param name="matrix">欲複製的矩陣</param>
        /// <returns>回傳相同的矩陣</returns>
        public static int[][] MatrixClone(int[][] matrix)
        {
            // Integer counterpart of the double MatrixClone, with the same null rules and per-row
            // lengths.
            int[][] resultMatrix = null;
            if (matrix == null)
            {
                return null;
            }
            else if (matrix.Length == 0)
            {
                return null;
            }
            else if (matrix[0] == null)
            {
                return null;
            }
            resultMatrix = new int[matrix.Length][];
            for (var i = 0; i < matrix.Length; i++)
            {
                if (matrix[i] == null)
                {
                    return null;
                }
                resultMatrix[i] = new int[matrix[i].Length];
            }
            for (var i = 0; i < matrix.Length; i++)
            {
                for (var j = 0; j < matrix[i].Length; j++)
                {
                    resultMatrix[i][j] = matrix[i][j];
                }
            }
            return resultMatrix;
        }
        #endregion
        #region 常態化
        /// <summary>
        /// 矩陣常態化
        /// </summary>
        /// <param name="matrix">欲常態化的矩陣</param>
        /// <returns>回傳常態化過的矩陣</returns>
        public static double[][] Normalize(double[][] matrix)
        {
            //回傳值
            double[][] resultMatrix = null;
            // Divides each column by its own sum, so every column with a nonzero sum adds up to 1.
            // For example, a column [1,3] becomes [0.25,0.75]. The column count comes from the
            // first row.
            double total = 0.0;

            if (matrix == null)
            {
                return null;
            }
            else if (matrix.Length == 0 || matrix[0] == null)
            {
                return null;
            }

            //題目規定要常態化的矩陣
            resultMatrix = InitMatrix(matrix.Length, matrix[0].Length);
            for (var j = 0; j < matrix[0].Length; j++)
            {
                total = 0.0;

                for (var i = 0; i < matrix.Length; i++)
                {
                    total = total + matrix[i][j];
                }

                // A column whose sum is (near) zero is written as zeros instead of being divided,
                // which would give NaN or infinity. This includes a column whose mixed signs
                // cancel, such as [2,-2].
                if (Math.Abs(total) < 1e-100)
                {
                    for (var i = 0; i < matrix.Length; i++)
                    {
                        resultMatrix[i][j] = 0.0;
                    }
                    continue;
                }

                for (var i = 0; i < matrix.Length; i++)
                {
                    resultMatrix[i][j] = matrix[i][j] / total;
                }

            }

            return resultMatrix;
        }
        /// <summary>
        /// 計算各列在非零欄上的總和並常態化，再將結果填入所有非零欄
        /// </summary>
        /// <param name="matrix">欲常態化的矩陣</param>
        /// <returns>回傳常態化後的矩陣</returns>
        public static double[][] NormalizeAllColumn(double[][] matrix)
        {
            // Despite working per row, the output gives each row's share of the grand total over
            // the nonzero columns, repeated across all of those columns. For example,
            // [[1,0,3],[1,0,1]] has nonzero columns {0,2}, row sums 4 and 2, and total 6, giving
            // [[0.667,0,0.667],[0.333,0,0.333]].
            if (matrix == null || matrix.Length == 0 || matrix[0] == null)
            {
                return null;
            }

            double[][] ans = InitMatrix(matrix.Length, matrix[0].Length, false);
            List<int> nonZeroColumns;
            double[] rowSum;
            double[] normalizedSum;
            double total;

            //取得非零欄的索引值
            nonZeroColumns = GetZeroColumns(matrix, true);

            //如果所有欄皆為零，則回傳零矩陣
            if (nonZeroColumns.Count == 0)
            {
                // Every column is zero here, so every row sum would be zero anyway, and the zero
                // matrix is returned early.
                for (int i = 0; i < matrix.Length; i++)
                {
                    for (int j = 0; j < matrix[0].Length; j++)
                    {
                        ans[i][j] = 0.0;
                    }
                }
                return ans;
            }

            rowSum = new double[matrix.Length];
            normalizedSum = new double[matrix.Length];

            //計算每一列在非零欄上的總和
            for (int i = 0; i < matrix.Length; i++)
            {
                rowSum[i] = 0;
                for (int j = 0; j < matrix[i].Length; j++)
                {
                    // List.IndexOf is a linear search, so this pass costs rows × columns ×
                    // nonzero-column count.
                    if (nonZeroColumns.IndexOf(j) >= 0)
                    {
                        rowSum[i] = rowSum[i] + matrix[i][j];
                    }
                }
            }

            for (int i = 0; i < matrix.Length; i++)
            {
                normalizedSum[i] = rowSum[i];
            }

            total = 0.0;
            for (int i = 0; i < normalizedSum.Length; i++)
            {
                total += normalizedSum[i];
            }

            //常態化計算
            for (int i = 0; i < normalizedSum.Length; i++)
            {
                // The total can be zero with nonzero entries when negative values cancel, and then
                // every share is set to 0.
                if (Math.Abs(total) < 1E-100)
                {
                    normalizedSum[i] = 0.0;
                }
                else
                {
                    normalizedSum[i] = normalizedSum[i] / total;
                }
            }

            //將常態化結果填入非零欄，零欄則設定成0
            for (int i = 0; i < matrix.Length; i++)
            {
                for (int j = 0; j < matrix[i].Length; j++)
                {
                    if (nonZeroColumns.IndexOf(j) < 0)
                    {
                        ans[i][j] = 0.0;
                    }
                    else
                    {
                        // When the total is nonzero, each nonzero column of the result sums to 1
                        // across the rows.
                        ans[i][j] = normalizedSum[i];
                    }
                }
            }
            return ans;
        }
        #endregion
        #region 其他
        /// <summary>
        /// 以重複平方的方式計算矩陣的高次方
        /// </summary>
        /// <param name="matrix">欲矩陣次方的矩陣</param>
        /// <param name="power">矩陣次方</param>
        /// <returns>回傳計算後的矩陣</returns>
        public static double[][] Power4Limit(double[][] matrix, int power)
        {
            //初始态矩阵
            double[][] result = MatrixClone(matrix);

            //临时矩阵存储
            double[][] temp = MatrixClone(matrix);
            // The loop squares repeatedly, and each pass doubles the exponent. It runs
            // floor(log2(power)) + 1 times for power ≥ 1, so power 4 squares three times and
            // returns A⁸, while power 0 or less returns the plain copy.
            double[][] swap;

            int next = 1;

            while (next <= power)
            {
                // SquareMulti allocates a fresh array, so whatever temp held before is simply
                // dropped. The swap leaves the previous result in temp until the next pass
                // overwrites it.
                temp = SquareMulti(result, result);

                //交換result和temp矩陣
                swap = result;
                result = temp;
                temp = swap;

                next *= 2;
            }
            return result;
        }
        /// <summary>
        /// 傳回「非0」項目的次數
        /// </summary>
        /// <param name="matrix">欲計算的矩陣</param>
        /// <returns>傳回大於0的次數，如果小於0，則有錯誤</returns>
        public static int NonZeroItemNumberOfMatrix(double[][] matrix)
        {
            // Returns -1 for null or empty input so that callers can tell an error from a count of
            // 0.
            if (matrix == null)
            {
                return -1;
            }
            else if (matrix.Length == 0 || matrix[0] == null)
            {
                return -1;
            }

            int count = 0;
            for (int i = 0; i < matrix.Length; i++)
            {
                for (int j = 0; j < matrix[0].Length; j++)
                {
                    // Only columns up to the first row's length are scanned in each row. NaN
                    // compares false, so a NaN entry is counted here as neither nonzero nor, in
                    // ZeroItemNumberOfMatrix, as zero.
                    if (Math.Abs(matrix[i][j]) > 1e-100)
                    {
                        count++;
                    }
                }
            }
            return count;
        }
        /// <summary>
        /// 傳回「為0」項目的次數
        /// </summary>
        /// <param name="matrix">欲計算的矩陣</param>
        /// <returns>傳回大於0的次數，如果小於0，則有錯誤</returns>
        public static int ZeroItemNumberOfMatrix(double[][] matrix)
        {
            if (matrix == null)
            {
                return -1;
            }
            else if (matrix.Length == 0 || matrix[0] == null)
            {
                return -1;
            }

            // The count is strictly below 1e-100 in magnitude, so for a matrix without NaN the
            // zero and nonzero counts add up to rows × first-row length.
            int zeroCount = 0;
            for (int i = 0; i < matrix.Length; i++)
            {
                for (int j = 0; j < matrix[0].Length; j++)
                {
                    if (Math.Abs(matrix[i][j]) < 1e-100)
                    {
                        zeroCount++;
                    }
                }
            }
            return zeroCount;
        }
        #endregion

        /// <summary>
        /// 將兩矩陣相加
        /// </summary>
        /// <param name="matrix1">欲相加的矩陣1</param>
        /// <param name="matrix2">欲相加的矩陣2</param>
        /// <returns>回傳相加後的結果矩陣</returns>
        public static double[][] Add(double[][] matrix1, double[][] matrix2)
        {
            // Any null, empty or differently shaped operand gives null rather than an exception.
            // Shapes are compared only through the first row, so a shorter later row would throw
            // while indexing.
            double[][] resultMatrix = null;
            if ((matrix1 == null) || (matrix2 == null))
            {
                return null;
            }
            else if ((matrix1.Length == 0) || (matrix2.Length == 0))
            {
                return null;
            }
            else if ((matrix1[0] == null) || (matrix2[0] == null))
            {
                return null;
            }
            else if ((matrix1[0].Length == 0) || (matrix2[0].Length == 0))
            {
                return null;
            }
            else if ((matrix1.Length != matrix2.Length) || (matrix1[0].Length != matrix2[0].Length))
            {
                return null;
            }

            resultMatrix = InitMatrix(matrix1.Length, matrix1[0].Length, false);

            for (var i = 0; i < matrix1.Length; i++)
            {
                for (var j = 0; j < matrix1[0].Length; j++)
                {
                    resultMatrix[i][j] = matrix1[i][j] + matrix2[i][j];
                }
            }

            return resultMatrix;
        }
        /// <summary>
        /// 將兩矩陣相加(方陣相加)
        /// </summary>
        /// <param name="matrix1">欲相加的矩陣1</param>
        /// <param name="matrix2">欲相加的矩陣2</param>
        /// <returns>回傳相加後的結果矩陣</returns>
        public static double[][] SquareAdd(double[][] matrix1, double[][] matrix2)
        {
            // Only the row counts are compared. The inner loop runs over matrix1.Length columns,
            // so for n x n operands the result is the plain sum, while a wider first row leaves
            // its extra columns at 0.
            double[][] resultMatrix = null;
            if ((matrix1 == null) || (matrix2 == null))
            {
                return null;
            }
            else if ((matrix1.Length == 0) || (matrix2.Length == 0))
            {
                return null;
            }
            else if ((matrix1[0] == null) || (matrix2[0] == null))
            {
                return null;
            }
            else if ((matrix1[0].Length == 0) || (matrix2[0].Length == 0))
            {
                return null;
            }
            else if (matrix1.Length != matrix2.Length)
            {
                return null;
            }

            resultMatrix = InitMatrix(matrix1.Length, matrix1[0].Length, false);

            for (var i = 0; i < matrix1.Length; i++)
            {
                for (var j = 0; j < matrix1.Length; j++)
                {
                    resultMatrix[i][j] = matrix1[i][j] + matrix2[i][j];
                }
            }

            return resultMatrix;
        }

        /// <summary>
        /// 將兩個矩陣相減
        /// </summary>
        /// <param name="matrix1">被減矩陣</param>
        /// <param name="matrix2">減矩陣</param>
        /// <returns>回傳兩矩陣相減的結果</returns>
        public static double[][] MatrixSubtract(double[][] matrix1, double[][] matrix2)
        {
            // Computes matrix1 minus matrix2 cell by cell under the same null and shape rules as
            // Add. For example, [[5,3]] minus [[2,4]] gives [[3,-1]].
            double[][] resultMatrix = null;

            if ((matrix1 == null) || (matrix2 == null))
            {
                return null;
            }
            else if ((matrix1.Length == 0) || (matrix2.Length == 0))
            {
                return null;
            }
            else if ((matrix1[0] == null) || (matrix2[0] == null))
            {
                return null;
            }
            else if ((matrix1[0].Length == 0) || (matrix2[0].Length == 0))
            {
                return null;
            }
            else if ((matrix1.Length != matrix2.Length) || (matrix1[0].Length != matrix2[0].Length))
            {
                return null;
            }
            resultMatrix = InitMatrix(matrix1.Length, matrix1[0].Length);
            for (var i = 0; i < matrix1.Length; i++)
            {
                for (var j = 0; j < matrix1[0].Length; j++)
                {
                    resultMatrix[i][j] = matrix1[i][j] - matrix2[i][j];
                }
            }
            return resultMatrix;
        }

        /// <summary>
        /// 取得矩陣中最大的項目
        /// </summary>
        /// <param name="matrix">欲取得的矩陣</param>
        /// <returns>回傳該矩陣最大的項目</returns>
        public static double MaximumItem(double[][] matrix)
        {
            // Unlike the helpers that use matrix[0].Length, the scan covers each row's full
            // length. An empty first row throws when matrix[0][0] is read.
            if (matrix == null || matrix.Length == 0 || matrix[0] == null)
            {
                throw new Exceptions.MatrixCalcException(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5988));
            }

            double max = matrix[0][0];
            for (int i = 0; i < matrix.Length; i++)
            {
                for (int j = 0; j < matrix[i].Length; j++)
                {
                    // NaN never wins the comparison, so a NaN entry is skipped unless it is the
                    // seed matrix[0][0], which then stays as the result.
                    if (matrix[i][j] > max)
                    {
                        max = matrix[i][j];
                    }
                }
            }

            return max;
        }


        /// <summary>
        /// Seeds each column with row 0 and compares the remaining rows. For example, [[1,5],[4,2]]
        /// gives [4,5]. The column count comes from the first row.
        /// </summary>
        public static double[] MaxmumOfEachColumn(double[][] matrix)
        {
            if (matrix == null || matrix.Length == 0 || matrix[0] == null)
            {
                throw new Exceptions.MatrixCalcException(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5988));
            }

            double[] resultArray = new double[matrix[0].Length];
            double temp;
            for (int i = 0; i < matrix[0].Length; i++)
            {
                temp = matrix[0][i];
                for (int j = 1; j < matrix.Length; j++)
                {
                    if (matrix[j][i] > temp)
                    {
                        temp = matrix[j][i];
                    }
                }
                resultArray[i] = temp;
            }
            return resultArray;
        }



        /// <summary>
        /// Seeds each row with its first entry and scans up to the first row's length. For example,
        /// [[1,5],[4,2]] gives [5,4].
        /// </summary>
        public static double[] MaxmumOfEachRow(double[][] matrix)
        {
            if (matrix == null || matrix.Length == 0 || matrix[0] == null)
            {
                throw new Exceptions.MatrixCalcException(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5988));
            }

            double[] resultArray = new double[matrix.Length];
            double temp;
            for (int i = 0; i < matrix.Length; i++)
            {
                temp = matrix[i][0];
                for (int j = 1; j < matrix[0].Length; j++)
                {
                    if (matrix[i][j] > temp)
                    {
                        temp = matrix[i][j];
                    }
                }
                resultArray[i] = temp;
            }
            return resultArray;
        }

        /// <summary>
        /// 取得全為0的行索引值
        /// </summary>
        /// <param name="matrix">欲取得零行索引值的矩陣</param>
        /// <param name="isNonZero">true代表改為回傳不全為0的行索引值</param>
        public static List<int> GetZeroColumns(double[][] matrix, bool isNonZero = false)
        {
            // Splits the column indices of the first row's width into two ascending lists, so each
            // index lands in exactly one. For example, [[0,2],[0,0]] gives zero columns [0] and
            // nonzero columns [1].
            if (matrix == null || matrix.Length == 0 || matrix[0] == null)
            {
                throw new Exceptions.MatrixCalcException(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(5988));
            }
            List<int> result = new List<int>();
            List<int> nonZero = new List<int>();
            bool isZero = true;

            for (int j = 0; j < matrix[0].Length; j++)
            {
                isZero = true;
                for (int i = 0; i < matrix.Length; i++)
                {
                    // A column counts as zero only if every entry is within 1e-100 of zero. The
                    // scan has no early exit, which leaves the result unchanged.
                    if (Math.Abs(matrix[i][j]) > 1E-100)
                    {
                        isZero = false;
                    }
                }
                if (isZero)
                {
                    result.Add(j);
                }
                else
                {
                    nonZero.Add(j);
                }
            }
            if (isNonZero)
            {
                return nonZero;
            }
            return result;
        }

        /// <summary>
        /// 將矩陣拆解成2X2的矩陣
        /// </summary>
        /// <param name="matrix">欲拆解的矩陣</param>
        /// <param name="upperLeftIndices">左上塊矩陣所使用的索引值</param>
        /// <returns>依序回傳左上、右上、左下、右下塊矩陣</returns>
        public static List<double[][]> SplitMatrixTo2X2BlockMatrix(double[][] matrix, List<int> upperLeftIndices)
        {
            // Partitions the row and column indices into upperLeftIndices and its complement. The
            // complement is built in ascending order over 0..matrix.Length-1, while
            // upperLeftIndices is used in the order given. The input is assumed square, and
            // out-of-range indices throw while indexing.
            if (matrix == null || matrix.Length == 0 || matrix[0] == null || matrix[0].Length == 0)
            {
                return null;
            }

            List<double[][]> result = new List<double[][]>();
            List<int> lowerRightIndices = new List<int>();

            // For a 3x3 matrix and upperLeftIndices [2], the complement is [0,1]. Upper-left is
            // then 1x1 [m[2][2]] and upper-right is 1x2 [m[2][0], m[2][1]].
            for (int i = 0; i < matrix.Length; i++)
            {
                //表示i為左下或右下角的索引值
                if (upperLeftIndices.IndexOf(i) < 0)
                {
                    lowerRightIndices.Add(i);
                }
            }

            // A duplicate in upperLeftIndices is not removed, so its row and column appear twice
            // in the blocks.
            int upperLeftLen = upperLeftIndices.Count;
            int lowerRightLen = lowerRightIndices.Count;

            double[][] upperLeftMatrix = InitMatrix(upperLeftLen, upperLeftLen, false);
            double[][] upperRightMatrix = InitMatrix(upperLeftLen, lowerRightLen, false);
            double[][] lowerLeftMatrix = InitMatrix(lowerRightLen, upperLeftLen, false);
            double[][] lowerRightMatrix = InitMatrix(lowerRightLen, lowerRightLen, false);

            //左上與右上塊矩陣
            for (int i = 0; i < upperLeftLen; i++)
            {
                int row = upperLeftIndices[i];
                for (int j = 0; j < upperLeftLen; j++)
                {
                    int col = upperLeftIndices[j];

                    upperLeftMatrix[i][j] = matrix[row][col];
                }
                for (int j = 0; j < lowerRightLen; j++)
                {
                    int col = lowerRightIndices[j];
                    upperRightMatrix[i][j] = matrix[row][col];
                }
            }

            //左下與右下塊矩陣
            for (int i = 0; i < lowerRightLen; i++)
            {
                int row = lowerRightIndices[i];
                for (int j = 0; j < upperLeftLen; j++)
                {
                    int col = upperLeftIndices[j];

                    lowerLeftMatrix[i][j] = matrix[row][col];
                }
                for (int j = 0; j < lowerRightLen; j++)
                {
                    int col = lowerRightIndices[j];

                    lowerRightMatrix[i][j] = matrix[row][col];
                }
            }
            // Callers rely on this order: upper-left, upper-right, lower-left, lower-right.
            result.Add(upperLeftMatrix);
            result.Add(upperRightMatrix);
            result.Add(lowerLeftMatrix);
            result.Add(lowerRightMatrix);
            return result;
        }

        #region 矩陣反矩陣求解
        /// <summary>
        /// 矩陣反矩陣求解
        /// </summary>
        /// <param name="matrix">欲求解的矩陣</param>
        /// <returns>如果有解，則傳回矩陣反矩陣的解。如果矩陣為null或空，則傳回0長的矩陣；無法反矩陣時拋出例外</returns>
        public static double[][] InverseMatrix(double[][] matrix)
        {
            // Uses the classical adjugate method, inverse = adj(A) / det(A), so its cost is driven
            // by the recursive Determinant calls. For [[4,7],[2,6]] the determinant is 10, the
            // adjugate is [[6,-7],[-2,4]], and the result is [[0.6,-0.7],[-0.2,0.4]].
            double[][] resultMatrix = null;

            int len;
            double adjunct;

            if (matrix == null)
            {
                // Null and empty input give a zero-length array rather than null or an exception.
                return new double[0][];
            }
            else if (matrix.Length == 0)
            {
                return new double[0][];
            }

            len = matrix.Length;
            for (var i = 0; i < matrix.Length; i++)
            {
                // Every row must be as long as the row count, so any non-square shape throws
                // before any arithmetic.
                if (matrix[i].Length != len)
                {
                    throw new Exceptions.MatrixCalcException(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(10374));
                }
            }

            //1x1矩陣直接取倒數
            if (matrix.Length == 1)
            {
                // The 1x1 case is handled here because AdjointMatrix would build a 0x0 minor,
                // which Determinant evaluates to 0. That would make the adjugate entry 0 instead
                // of 1.
                if (Math.Abs(matrix[0][0]) < 1E-100)
                {
                    throw new Exceptions.MatrixCalcException(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(10448));
                }

                resultMatrix = new double[1][];
                resultMatrix[0] = new double[1];
                resultMatrix[0][0] = 1 / matrix[0][0];
                return resultMatrix;
            }

            // adjunct receives the determinant and is used both for the singularity test and as
            // the divisor below.
            adjunct = Determinant(matrix);

            //為反矩陣做檢查：如果無互斥向量，那麼其Det(Determination)=0，所以
            //不可被求解
            if (Math.Abs(adjunct) < 1E-100)
            {
                throw new Exceptions.MatrixCalcException(btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(10448));
            }

            // AdjointMatrix returns a new array, so dividing it in place leaves the caller's
            // matrix untouched.
            resultMatrix = AdjointMatrix(matrix);
            for (var r = 0; r < matrix.Length; r++)
            {
                for (var c = 0; c < matrix.Length; c++)
                {
                    resultMatrix[r][c] = resultMatrix[r][c] / adjunct;
                }
            }
            return resultMatrix;
        }
        /// <summary>
        /// 求解矩陣的行列式
        /// </summary>
        /// <param name="matrix">欲求解的矩陣</param>
        /// <returns>回傳矩陣行列式</returns>
        public static double Determinant(double[][] matrix)
        {
            // Evaluates by Laplace expansion along row 0, recursing to the 2x2 closed form, so the
            // cost grows factorially with size. Squareness is not checked here.
            if (matrix.Length == 2)
            {
                return matrix[0][0] * matrix[1][1] - matrix[0][1] * matrix[1][0];
            }
            if (matrix.Length == 0)
            {
                return 0;
            }
            if (matrix.Length == 1)
            {
                return matrix[0][0];
            }
            double sum = 0.0;
            double sign = 1.0;

            for (var i = 0; i < matrix.Length; i++)
            {
                // Builds the minor that drops row 0 and column i, with a fresh (n-1)x(n-1) array
                // allocated for each i.
                var predet = new double[matrix.Length - 1][];
                for (var j = 0; j < matrix.Length - 1; j++)
                {
                    predet[j] = new double[matrix.Length - 1];
                }

                for (var j = 0; j < matrix.Length - 1; j++)
                {
                    for (var k = 0; k < matrix.Length - 1; k++)
                    {
                    	// Indices at or past the removed column shift right by one. For n = 3 and
                    	// i = 1, k = 0 reads column 0 and k = 1 reads column 2.
                    	predet[j][k] = matrix[j + 1][k >= i ? k + 1 : k];
                    }
                }

                sum += matrix[0][i] * sign * Determinant(predet);
                // The signs alternate +, -, +, … along row 0, which gives the cofactor sign
                // (-1)^(0+i).
                sign *= -1.0;
            }

            return sum;


        }

        /// <summary>
        /// 矩陣的余因子矩陣求解
        /// </summary>
        /// <param name="matrix">欲求解的矩陣</param>
        /// <returns>回傳其矩陣的余因子矩陣</returns>
        public static double[][] AdjointMatrix(double[][] matrix)
        {
            //定義輸出
            double[][] output = new double[matrix.Length][];
            // Row lengths are copied from the input, so the input is expected to be square.
            for (var i = 0; i < matrix.Length; i++)
            {
                output[i] = new double[matrix[i].Length];
            }

            double[][] basetargetMat;

            for (var i = 0; i < output.Length; i++)
            {
                for (var j = 0; j < output.Length; j++)
                {

                    basetargetMat = new double[output.Length - 1][];
                    for (var k = 0; k < output.Length - 1; k++)
                    {
                        basetargetMat[k] = new double[output[k].Length - 1];
                    }

                    for (var x = 0; x < output.Length - 1; x++)
                    {
                        for (var y = 0; y < output.Length - 1; y++)
                        {
                            // Skips row i and column j, so the minor is the determinant left after
                            // deleting that row and column.
                            basetargetMat[x][y] = matrix[(x < i ? x : x + 1)][(y < j ? y : y + 1)];
                        }
                    }
                    // Writing to [j][i] rather than [i][j] transposes the cofactors, which turns
                    // the cofactor matrix into the adjugate. For [[a,b],[c,d]], i = 1 and j = 0
                    // give the minor [[b]], and output[0][1] becomes -b, so the result is
                    // [[d,-b],[-c,a]].
                    output[j][i] = ((i + j) % 2 == 0 ? 1 : -1) * Determinant(basetargetMat);
                }
            }

            return output;

        }
        #endregion
        #region 判斷矩陣是否為不可化簡

        #region 產生相關比較矩陣
        /// <summary>
        /// 產生鄰接矩陣(依據矩陣計算出任兩個因素之間的相關性)
        /// </summary>
        /// <param name="m4Check">合并的矩阵</param>
        /// <returns>返回元素相互影响程度的0-1矩阵</returns>
        private static int[][] GenAdjacencyMatrix(double[][] m4Check)
        {
            // An entry becomes 1 only when it is strictly positive, while zero and negative
            // weights both become 0. The size comes from the row count, and the input is assumed
            // square.
            var matSize = m4Check.Length;
            int[][] tarMatrix = null;


            tarMatrix = new int[matSize][];
            for (var i = 0; i < matSize; i++)
            {
                tarMatrix[i] = new int[matSize];
            }

            //根據規則進行計算
            for (var i = 0; i < matSize; i++)
            {
                for (var j = 0; j < matSize; j++)
                {
                    if (m4Check[i][j] > 0)
                    {
                        tarMatrix[i][j] = 1;
                    }
                    else
                    {
                        tarMatrix[i][j] = 0;
                    }
                }
            }

            //回傳值
            return tarMatrix;
        }
        /// <summary>
        /// 產生可達矩陣
        /// </summary>
        /// <param name="matrixAdjacency">鄰接關係矩陣</param>
        /// <returns>回傳可達矩陣</returns>
        private static int[][] GenReachabilityMatrix(int[][] matrixAdjacency)
        {
            // ORs the 0/1 patterns of A¹ through Aⁿ. Cell (i,j) ends as 1 when some walk of 1 to n
            // steps from i to j exists along positive entries. The raw int powers count walks and
            // grow quickly, and only whether each is nonzero is used afterwards.
            var matSize = matrixAdjacency.Length;


            int[][] matM = null;

            //儲存各次方矩陣的集合
            List<int[][]> matblock = null;

            //建立集合，儲存的數量和原始矩陣大小相符
            matblock = new List<int[][]>(matSize);

            int[][] matrixSquareResult = null;

            matM = MatrixClone(matrixAdjacency);

            //第1次方即為鄰接矩陣本身
            matrixSquareResult = MatrixClone(matrixAdjacency);
            // matblock[0] holds A¹, so index s holds A^(s+1).
            matblock.Add(matrixSquareResult);

            //計算第2次方到第matSize次方的矩陣
            for (var k = 2; k <= matSize; k++)
            {
                // Each power is recomputed from scratch by Power, which adds up to about n²/2
                // matrix products over the loop.
                matrixSquareResult = Power(matrixAdjacency, k);

                matblock.Add(matrixSquareResult);
            }

            //將各次方矩陣與鄰接矩陣進行布林相加後得到可達矩陣
            for (var s = 1; s < matSize; s++)
            {
                // Starting at 1 skips matblock[0], because matM already holds A¹. For n = 3 this
                // folds in A² and A³.
                matM = MatrixRelationSum(matM, matblock[s]);
            }

            //加總計算完後的矩陣
            return matM;

        }
        /// <summary>
        /// 矩陣相加
        /// </summary>
        /// <param name="matrixResult">相加初始矩陣</param>
        /// <param name="mi">相加矩陣</param>
        /// <returns>回傳矩陣相加結果</returns>
        private static int[][] MatrixRelationSum(int[][] matrixResult, int[][] mi)
        {
            // Both matrices are taken as square and of equal size. `matrixResult` is overwritten
            // and also returned.
            var limit = matrixResult.Length;
            //進行相加
            for (var count = 0; count < limit; count++)
            {
                for (var count2 = 0; count2 < limit; count2++)
                {
                    // Any nonzero value in either matrix becomes 1, so a negative or wrapped count
                    // still marks the cell as reachable.
                    if (matrixResult[count][count2] != 0)
                    {
                        matrixResult[count][count2] = 1;
                    }
                    else if (mi[count][count2] != 0)
                    {
                        matrixResult[count][count2] = 1;
                    }
                    else
                    {
                        matrixResult[count][count2] = 0;
                    }
                }
            }
            return matrixResult;
        }

        #endregion

        /// <summary>
        /// 判斷矩陣是否為不可化簡矩陣
        /// </summary>
        /// <param name="matrix">欲判斷的矩陣</param>
        /// <returns>true代表可達矩陣全為1，即不可化簡</returns>
        public static bool IsMatrixIrreducible(double[][] matrix)
        {
            // Returns true only if every node reaches every node, itself included, through
            // positive entries. For example, [[0,1],[1,0]] gives true because A² is the identity
            // and the OR is all ones. [[1,1],[0,1]] gives false because cell (1,0) stays 0 in
            // every power.
            int[][] matrixadja;

            bool isIdentity;

            matrixadja = GenReachabilityMatrix(GenAdjacencyMatrix(matrix));
            isIdentity = true;
            // For a 1x1 input no powers are folded in, so [[5]] gives true and [[0]] gives false.
            int size = matrixadja.Length;
            
            for (var row = 0; row < size; row++)
            {
                for (var col = 0; col < size; col++)
                {
                    
                    // The first cell that is not 1 ends the scan with false, and no further cells
                    // are checked.
                    if ((matrixadja[row][col] != 1))
                    {
                        isIdentity = false;
                        return isIdentity;
                    }
                }
            }
            return isIdentity;
        }
        #endregion
    }
}
