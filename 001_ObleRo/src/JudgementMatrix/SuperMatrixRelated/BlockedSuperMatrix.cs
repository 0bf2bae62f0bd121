/*
 * Cuts a square matrix into a grid of blocks described by a list of SubMatrixInfo entries, each
 * giving a start index and a size used for both rows and columns. The constructor fills every
 * block once; afterwards the indexer reads or replaces whole blocks by grid position, and Dimense
 * reports the number of block rows.
 */
using System.Collections.Generic;
using ObleRo.DataStructure;
using ObleRo.Exceptions;

namespace ObleRo.JudgementMatrix.SuperMatrixRelated
{
    /// <summary>
    /// 未加权的超矩阵
    /// </summary>
    public class BlockedSuperMatrix
    {
        /// <summary>
        /// Square jagged grid with one row and one column of blocks per SubMatrixInfo entry.
        /// </summary>
        private SubMatrix[][] _subMatrices;

        public SubMatrix this[int row, int column]
        {
            get => _subMatrices[row][column];
            set => _subMatrices[row][column] = value;
        }

        public int Dimense
        {
            get
            {
                if (_subMatrices != null)
                {
                    return _subMatrices.Length;
                }
                else
                {
                    return 0;
                }
            }
        }

        public BlockedSuperMatrix(double[][] matrix, List<SubMatrixInfo> subMatrixInfo)
        {
            if (matrix == null || matrix.Length == 0 || matrix[0] == null || matrix[0].Length != matrix.Length || subMatrixInfo == null)
            {
                throw new BlockedSuperMatrixException("矩阵非法或者子矩阵信息非法!");
            }
            var la = subMatrixInfo.Count;
            _subMatrices = new SubMatrix[la][];
            for (var i = 0; i < la; ++i)
            {
                _subMatrices[i] = new SubMatrix[la];
            }
            for (var i = 0; i < la; ++i)
            {
                for (var j = 0; j < la; ++j)
                {
                    // Block (i, j) takes its rows from entry i and its columns from entry j: with
                    // entries (begin 0, size 2) and (begin 2, size 3) on a 5 by 5 matrix, block
                    // [0][1] is 2 by 3 and copies rows 0 to 1, columns 2 to 4.
                    var rowDimense = subMatrixInfo[i].SubMatrixDimense;
                    var colDimense = subMatrixInfo[j].SubMatrixDimense;
                    var beginIndex1 = subMatrixInfo[i].BeginIndex;
                    var beginIndex2 = subMatrixInfo[j].BeginIndex;
                    _subMatrices[i][j] = new SubMatrix(i, j, rowDimense, colDimense);
                    for (var m = 0; m < rowDimense; ++m)
                    {
                        for (var n = 0; n < colDimense; ++n)
                        {
                            // Values are copied, so later changes to the source matrix do not
                            // reach the blocks; an entry that reaches past the matrix bounds
                            // throws IndexOutOfRangeException.
                            _subMatrices[i][j][m, n] = matrix[beginIndex1 + m][beginIndex2 + n];
                        }
                    }
                }
            }
        }
    }
}
