namespace ObleRo.DataStructure
{
    /// <summary>
    /// 网络的类型
    /// </summary>
    public enum NetworkType
    {
        /// <summary>
        /// 簇内节点彼此独立
        /// </summary>
        InnerIndependenceHierarchical,
        /// <summary>
        /// 簇内节点彼此依赖
        /// </summary>
        InnerDependenceHierarchical,
        /// <summary>
        /// 簇内节点彼此独立
        /// </summary>
        InnerIndependenceCyclic,
        /// <summary>
        /// 簇内节点彼此依赖
        /// </summary>
        InnerDependenceCyclic,
        /// <summary>
        /// 未知
        /// </summary>
        Unknown
    }
}
