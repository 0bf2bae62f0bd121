/*
 * Holds one network: its clusters, nodes and connections, plus the Id of the control criterion it
 * belongs to. The collections are get-only and start empty, so callers fill them in place.
 * CompareTo orders networks by SortIndex, so sorting a list of networks arranges them in ascending
 * SortIndex.
 */
using System;
using System.Collections.Generic;
using ObleRo.Exceptions;

namespace ObleRo.DataStructure
{
    /// <summary>
    /// ANP网络类
    /// </summary>
    public class VelsabexNetwork : IComparable<VelsabexNetwork>
    {
       
        /// <summary>
        /// 构造函数
        /// </summary>
        public VelsabexNetwork()
        {
            // Both constructors set the same empty lists and the Unknown type. The only difference
            // is whether a control criterion Id is attached.
            CtrlCriterionId = null;
            Clusters = new List<ModelElement>();
            Nodes = new List<ModelElement>();
            Connections = new List<ModelConnection>();
            StructureType = NetworkType.Unknown;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="ctrlCriterionId">控制准则的ID</param>
        public VelsabexNetwork(string ctrlCriterionId)
        {
            CtrlCriterionId = ctrlCriterionId;
            Clusters = new List<ModelElement>();
            Nodes = new List<ModelElement>();
            Connections = new List<ModelConnection>();
            StructureType = NetworkType.Unknown;
        }

        /// <summary>
        /// 控制准则ID
        /// </summary>
        public string CtrlCriterionId { get; set; }

        /// <summary>
        /// ANP网络的排序号
        /// </summary>
        public int SortIndex { get; set; }

        /// <summary>
        /// ANP网络中的子网的集合
        /// </summary>
        public List<ModelElement> Clusters { get; }

        /// <summary>
        /// ANP网络中的节点的集合
        /// </summary>
        public List<ModelElement> Nodes { get; }

        /// <summary>
        /// ANP网络中的连接的集合
        /// </summary>
        public List<ModelConnection> Connections { get; }

        /// <summary>
        /// ANP网络的类型
        /// </summary>
        public NetworkType StructureType { get; set; }

        /// <inheritdoc />
        public int CompareTo(VelsabexNetwork other)
        {
            // Gives ascending order by SortIndex, for example 3 against 5 returns -1. Equal
            // indices return 0, so their relative order after a sort is not fixed.
            if (SortIndex > other.SortIndex)
            {
                return 1;
            }

            if (SortIndex == other.SortIndex)
            {
                return 0;
            }

            return -1;
        }
    }
}
