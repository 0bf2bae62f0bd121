/*
 * Bundles an element's text with its node and cluster text, an alternative flag and its
 * per-network relation items; the constructor keeps the passed list by reference, and a null list
 * stays null.
 */
using System.Collections.Generic;

namespace ObleRo.DataStructure {
	public class ElementRelation {
		public string Text { get; set; }
		public string NodeText { get; set; }
		public string ClusterText { get; set; }
		public bool IsAlternative { get; set; }
		public List<RelationItemOfNetwork> RelationItemsOfNetwork { get; set; }

		public ElementRelation (string text, string nodeText, string clusterText, bool isAlternative, List<RelationItemOfNetwork> relationItemsOfNetwork) {
			Text = text;
			NodeText = nodeText;
			ClusterText = clusterText;
			IsAlternative = isAlternative;
			RelationItemsOfNetwork = relationItemsOfNetwork;
		}
	}
}
