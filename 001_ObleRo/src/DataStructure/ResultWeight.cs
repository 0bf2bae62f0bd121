/*
 * Pairs an element ID with its computed weight, and optionally with the cluster it belongs to,
 * given as the cluster's name, index and weight. SuperMatricesOfNetwork keeps a list of these as
 * FinalWeights and looks them up by ElementId.
 */
namespace ObleRo.DataStructure
{
    /// <summary>
    /// 保存权重和其所属ID的类型
    /// </summary>
    public class ResultWeight
    {
        private string elementId;
        private double weight;
        private double weightOfCluster;
        private string clusterText;
        private int clusterIndex;

        /// <summary>
        /// ID属性
        /// </summary>
        public string ElementId
        {
            get { return this.elementId; }
            set { this.elementId = value; }
        }
        /// <summary>
        /// 权重属性
        /// </summary>
        public double Weight
        {
            get { return this.weight; }
            set { this.weight = value; }
        }
        /// <summary>
        /// 所属簇权重属性
        /// </summary>
        public double WeightOfCluster
        {
            get { return this.weightOfCluster; }
            set { this.weightOfCluster = value; }
        }
        /// <summary>
        /// 簇的名称属性
        /// </summary>
        public string ClusterText
        {
            get { return this.clusterText; }
            set { this.clusterText = value; }
        }
        /// <summary>
        /// 簇的Index属性
        /// </summary>
        public int ClusterIndex
        {
            get { return this.clusterIndex; }
            set { this.clusterIndex = value; }
        }

        /// <summary>
        /// Only the ID and weight are set here. ClusterText stays null, and ClusterIndex and
        /// WeightOfCluster stay 0, until a caller assigns them through their properties.
        /// </summary>
        public ResultWeight(
            string elementId,
            double weight)
        {
            this.ElementId = elementId;
            this.Weight = weight;
        }
    }
}
