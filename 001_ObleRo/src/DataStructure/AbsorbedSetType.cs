namespace ObleRo.DataStructure
{
    /// <summary>
    /// 吸收集的集合类型
    /// </summary>
    public enum AbsorbedSetType
    {
        /// <summary>
        /// 簇集合
        /// </summary>
        Cluster=0,
        /// <summary>
        /// 节点集合
        /// </summary>
        Node=1,
    }
}
