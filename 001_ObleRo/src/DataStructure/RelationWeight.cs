/*
 * Holds one known weight used in a calculation, tagged with its own name, a node name and a
 * cluster name, along with a cluster index and the weight of that cluster. All six values are
 * plain mutable fields behind pass-through properties, with no validation.
 */
namespace ObleRo.DataStructure
{
    /// <summary>
    /// 保存了一个计算中作为已知权重的类，通常作为矩阵的向量使用。
    /// </summary>
    public class RelationWeight
    {
        private string text;
        private string nodeText;
        private string clusterText;
        /// <summary>
        /// The constructor does not set this, so it reads 0 until a caller assigns ClusterIndex.
        /// </summary>
        private int clusterIndex;
        private double weight;
        /// <summary>
        /// Also left at 0 by the constructor; only a caller can fill in the weight of the owning
        /// cluster.
        /// </summary>
        private double weightOfCluster;

        /// <summary>
        /// 每个权重有一个名字，该字段保存这个名字
        /// </summary>
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }
        public string NodeText
        {
            get { return nodeText; }
            set { nodeText = value; }
        }
        public string ClusterText
        {
            get { return clusterText; }
            set { clusterText = value; }
        }
        /// <summary>
        /// 构建一个矩阵向量，该元素与节点的关系由此字段标明
        /// </summary>
        public int ClusterIndex
        {
            get { return this.clusterIndex; }
            set { this.clusterIndex = value; }
        }
        /// <summary>
        /// 已知权重
        /// </summary>
        public double Weight
        {
            get { return this.weight; }
            set { this.weight = value; }
        }
        /// <summary>
        /// 该类所属的簇的权重
        /// </summary>
        public double WeightOfCluster
        {
            get { return this.weightOfCluster; }
            set { this.weightOfCluster = value; }
        }

        /// <summary>
        /// 初始化RelationWeight类的一个新实例
        /// </summary>
        /// <param name="text">每个权重的名称</param>
        /// <param name="nodeText">该权重的名称（与控件666接口）</param>
        /// <param name="clusterText">该权重对应的元素的所属簇的名称（与控件666接口）</param>
        /// <param name="weight">权重</param>
        public RelationWeight(string text,
            string nodeText,
            string clusterText,
            double weight)
        {
            // Four of the six fields are filled here, and ClusterIndex and WeightOfCluster keep
            // their default 0. None of the values are checked, so null names and any double,
            // including negative or NaN, are accepted.
            this.Weight = weight;
            this.NodeText = nodeText;
            this.Text = text;
            this.ClusterText = clusterText;
        }
    }
}
