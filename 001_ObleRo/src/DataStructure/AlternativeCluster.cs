/*
 * Groups node ids under a named cluster of a network; the constructor keeps the passed list by
 * reference, so later changes to that list show through NodeIds.
 */
using System.Collections.Generic;

namespace ObleRo.DataStructure {
	public class AlternativeCluster {
		public string ClusterId { get; set; }
		public string ClusterName { get; set; }
		public string NetworkId { get; set; }
		public List<string> NodeIds { get; set; }

		public AlternativeCluster (string clusterId, string clusterName, string networkId, List<string> nodeIds) {
			ClusterId = clusterId;
			ClusterName = clusterName;
			NetworkId = networkId;
			NodeIds = nodeIds;
		}
	}
}
