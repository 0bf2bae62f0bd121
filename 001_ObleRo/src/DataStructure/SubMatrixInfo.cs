/*
 * Records where one cluster's block sits in the supermatrix: a cluster ID plus inclusive begin and
 * end row indices, from which the block's dimension is derived.
 */
namespace ObleRo.DataStructure
{
    /// <summary>
    /// 保存某个簇层的名称，以及其自己的子矩阵的起始索引与截至索引的类型
    /// </summary>
    public class SubMatrixInfo
    {
        private string clusterId;
        private int beginIndex;
        private int endIndex;

        /// <summary>
        /// 获取簇层的ID
        /// </summary>
        public string ClusterId
        {
            get { return this.clusterId; }
            set { this.clusterId = value; }
        }
        /// <summary>
        /// 获取簇层所属的子矩阵在超矩阵中的行起始索引
        /// </summary>
        public int BeginIndex
        {
            get { return this.beginIndex; }
            set { this.beginIndex = value; }
        }
        /// <summary>
        /// 获取簇层所属的子矩阵在超矩阵中的行结束索引
        /// </summary>
        public int EndIndex
        {
            get { return this.endIndex; }
            set { this.endIndex = value; }
        }
        /// <summary>
        /// 获取簇层子矩阵的维度
        /// </summary>
        public int SubMatrixDimense
        {
            // Both bounds are inclusive, so BeginIndex 3 and EndIndex 5 give 5 - 3 + 1 = 3 rows,
            // and equal bounds give 1.
            get { return this.EndIndex - this.BeginIndex + 1; }
        }
    }
}
