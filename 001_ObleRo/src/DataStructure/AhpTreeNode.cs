using System;
using System.Collections.Generic;

namespace ObleRo.DataStructure
{
    /// <summary>
    /// AHP tree node
    /// </summary>
    public class AhpTreeNode : IComparable<AhpTreeNode>
    {
        /// <summary>
        /// element data
        /// </summary>
        ModelElement _element;

        /// <summary>
        /// parent
        /// </summary>
        List<AhpTreeNode> _parent;

        /// <summary>
        /// children
        /// </summary>
        List<AhpTreeNode> _children;

        /// <summary>
        /// property of element data 
        /// </summary>
        public ModelElement Element { get => _element; set => _element = value; }

        /// <summary>
        /// parent
        /// </summary>
        public List<AhpTreeNode> Parent { get => _parent; set => _parent = value; }

        /// <summary>
        /// children
        /// </summary>
        public List<AhpTreeNode> Children { get => _children; set => _children = value; }

        /// <summary>
        /// is root 
        /// </summary>
        public bool IsRoot
        {
            get
            {
                // A node with a null parent list, or with no parents, counts as a root, so several
                // roots can exist in one tree.
                return _parent == null || _parent.Count == 0;
            }
        }

        /// <summary>
        /// is leaf
        /// </summary>
        public bool IsLeaf
        {
            get
            {
                // This has no null check, so a null Children list set from outside makes IsLeaf
                // throw.
                return _children.Count == 0;
            }
        }

        #region methods
        /// <summary>
        /// constructor
        /// </summary>
        public AhpTreeNode()
        {
            _element = null;
            _parent = new List<AhpTreeNode>();
            _children = new List<AhpTreeNode>();
        }

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="element">element</param>
        public AhpTreeNode(ModelElement element)
        {
            // Both lists are created before the element is assigned, so a node built from an
            // element is a root and a leaf until it is linked.
            _parent = new List<AhpTreeNode>();
            _children = new List<AhpTreeNode>();
            _element = element;
        }

        /// <summary>
        /// comparer
        /// </summary>
        /// <param name="other">other</param>
        /// <returns></returns>
        public int CompareTo(AhpTreeNode other)
        {
            // Ordering is delegated to the element, so Element must be set on both nodes or this
            // throws; other must not be null.
            return this.Element.CompareTo(other.Element);
        }
        #endregion
    }
}
