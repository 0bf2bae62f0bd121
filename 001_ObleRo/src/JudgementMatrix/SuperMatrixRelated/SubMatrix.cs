/*
 * Stores one block of a blocked matrix as a jagged array whose size is fixed at construction,
 * while Row and Column record the block's position in the grid rather than its size.
 */
namespace ObleRo.JudgementMatrix.SuperMatrixRelated
{
    public class SubMatrix
    {
        private readonly double[][] _matrix;

        /// <summary>
        /// 子矩阵在大矩阵中的行数
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// 子矩阵在大矩阵中的列数!
        /// </summary>
        public int Column { get; set; }

        /// <summary>
        /// Returns the internal array itself, so writes through it change this block.
        /// </summary>
        public double[][] Matrix
        {
            get { return _matrix; }
        }

        public SubMatrix(int row, int column, int rowDimense, int colDimense)
        {
            Row = row;
            Column = column;
            _matrix = new double[rowDimense][];
            for (var i = 0; i < rowDimense; ++i)
            {
                // New rows start filled with zeros until the caller sets entries through the
                // indexer.
                _matrix[i] = new double[colDimense];
            }
        }

        public double this[int row, int column]
        {
            get => _matrix[row][column];
            set => _matrix[row][column] = value;
        }
    }
}
