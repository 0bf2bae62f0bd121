/*
 * Builds and queries an AHP model tree of AhpTreeNode objects, starting from a root element given
 * to the constructor. A dictionary keyed by element Id holds every node the tree has seen.
 * AddChild reuses the stored node when an Id is already present, so one node can hang under
 * several parents. All lookups and leaf or non-leaf listings scan that dictionary rather than
 * walking the parent-child links.
 */
using System.Collections.Generic;
using ObleRo.Exceptions;

namespace ObleRo.DataStructure
{
    /// <summary>
    /// AHP模型树类.
    /// </summary>
    public class AhpTree
    {
        /// <summary>
        /// Index of every node added so far, keyed by ModelElement.Id. Each Id maps to exactly one
        /// node instance.
        /// </summary>
        private Dictionary<string, AhpTreeNode> _nodes;
        private AhpTreeNode _rootNode;

        /// <summary>
        /// AHP模型树的根节点.
        /// </summary>
        public AhpTreeNode Root => _rootNode;

        /// <summary>
        /// 构造函数. 根据输入ModelElement生成一棵树
        /// </summary>
        /// <param name="element">AHP模型树根节点，一般是Goal</param>
        public AhpTree(ModelElement element)
        {
            _rootNode = new AhpTreeNode(element);
            _nodes = new Dictionary<string, AhpTreeNode>();
            // Registers the root so that later AddChild calls and Id lookups can find it like any
            // other node.
            _nodes.Add(_rootNode.Element.Id, _rootNode);
        }

        /// <summary>
        /// 在AHP树某节点上添加子节点.
        /// </summary>
        /// <param name="node">被添加节点，AHP树中存在节点，一般为parent节点</param>
        /// <param name="nodeToAdd">带添加节点.一般为child节点</param>
        /// <returns>AHP树添加的节点</returns>
        public AhpTreeNode AddChild(AhpTreeNode node, AhpTreeNode nodeToAdd)
        {
            if (node == null || nodeToAdd == null)
            {
                throw new DataStructureException("node为null的情况下，node的childNode不存在！");
            }

            // If a node with the same Id is already registered, that stored instance is linked
            // instead, and the passed nodeToAdd object is dropped. For example, adding "C1" under
            // A and then a new "C1" under B gives one node whose Parent list holds A and B.
            AhpTreeNode re = nodeToAdd;
            if (_nodes.ContainsKey(nodeToAdd.Element.Id))
            {
                re = _nodes[nodeToAdd.Element.Id];
            }

            // The link is recorded on both sides. Calling this again with the same pair appends
            // the pair again, because neither list is checked.
            re.Parent.Add(node);
            node.Children.Add(re);
            // This is only false when re came from the dictionary, so a node is registered on its
            // first link only.
            if (!_nodes.ContainsKey(re.Element.Id))
            {
                _nodes.Add(re.Element.Id, re);
            }

            return re;
        }

        ///<summary>
        /// 删除node节点,用于删除节点，但由于现在还没进行深度开发，因而删除节点的方法暂时不用
        ///</summary>
        public AhpTreeNode DeleteNode(ModelElement element)
        {
            return null;
        }

        /// <summary>
        /// 获取node的子节点.
        /// </summary>
        /// <param name="node">要获取子节点的节点</param>
        /// <returns>node的子节点</returns>
        public List<AhpTreeNode> GetChildren(AhpTreeNode node)
        {
            if (node == null) return null;
            return node.Children;
        }

        /// <summary>
        /// 获取节点集合nodes指定ID对应的节点.
        /// </summary>
        /// <param name="elementId">被查找节点的ID</param>
        /// <returns>被查找的节点</returns>
        public AhpTreeNode GetNodeById(string elementId)
        {
            // Returns null for an unknown Id instead of throwing.
            if (_nodes.ContainsKey(elementId)) return _nodes[elementId];
            return null;
        }

        /// <summary>
        /// 从一棵树中根据名字属性来确定唯一节点.
        /// </summary>
        /// <param name="text">节点名称</param>
        /// <returns>找到的节点</returns>
        public AhpTreeNode GetNodeByMainText(string text)
        {
            AhpTreeNode node = null;
            // Returns the first match in dictionary enumeration order, or null. When several nodes
            // share a MainText, which one is returned depends on that order.
            foreach (var pair in _nodes)
            {
                if (pair.Value.Element.MainText.Equals(text))
                {
                    node = pair.Value;
                    break;
                }
            }

            return node;
        }

        /// <summary>
        /// 从一棵树中根据名字属性来确定唯一节点.
        /// </summary>
        /// <param name="text">节点名称</param>
        /// <returns>找到的节点</returns>
        public AhpTreeNode GetNodeByShortText(string text)
        {
            AhpTreeNode node = null;
            foreach (var pair in _nodes)
            {
                // Same first-match rule as GetNodeByMainText, applied to ShortText.
                if (pair.Value.Element.ShortText.Equals(text))
                {
                    node = pair.Value;
                    break;
                }
            }

            return node;
        }

        /// <summary>
        /// 获取AHP树的所有节点.
        /// </summary>
        /// <returns>AHP树的节点集合</returns>
        public List<AhpTreeNode> GetAllNode()
        {
            // A new list is built on each call, so callers can change it without touching the
            // tree. The order is the dictionary's enumeration order.
            List<AhpTreeNode> nodes = new List<AhpTreeNode>(_nodes.Count);
            foreach (KeyValuePair<string, AhpTreeNode> pair in _nodes)
            {
                nodes.Add(pair.Value);
            }

            return nodes;
        }

        /// <summary>
        /// 获取AHP树的所有非叶节点.
        /// </summary>
        /// <returns>AHP树的非叶节点集合</returns>
        public List<AhpTreeNode> GetAllNoLeafNode()
        {
            List<AhpTreeNode> noLeafNodes = new List<AhpTreeNode>();
            foreach (KeyValuePair<string, AhpTreeNode> pair in _nodes)
            {
                // The split uses each node's own IsLeaf flag, so the leaf and non-leaf lists
                // together cover every registered node.
                if (!pair.Value.IsLeaf)
                {
                    noLeafNodes.Add(pair.Value);
                }
            }

            return noLeafNodes;
        }

        /// <summary>
        /// 获取AHP树的所有叶节点.
        /// </summary>
        /// <returns>AHP树的叶节点集合</returns>
        public List<AhpTreeNode> GetAllLeafNode()
        {
            List<AhpTreeNode> leafNodes = new List<AhpTreeNode>();
            foreach (KeyValuePair<string, AhpTreeNode> pair in _nodes)
            {
                if (pair.Value.IsLeaf)
                {
                    leafNodes.Add(pair.Value);
                }
            }

            return leafNodes;
        }

        /// <summary>
        /// 判断节点是否是叶节点.
        /// </summary>
        /// <param name="id">节点ID</param>
        /// <returns>true:是叶节点;false:非叶节点</returns>
        public bool IsLeafNodeById(string id)
        {
            // Rebuilds the full leaf list and scans it linearly, so each call costs a pass over
            // all nodes. An Id that is not in the tree yields false.
            var list = GetAllLeafNode();
            var isLeaf = false;
            foreach (var node in list)
            {
                if (id.Equals(node.Element.Id))
                {
                    isLeaf = true;
                    break;
                }
            }
            return isLeaf;
        }
    }
}
