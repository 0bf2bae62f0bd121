/*
 * Holds one network's judgement matrices together with its id and a sort position, and orders
 * instances by that position. Write turns the id, sort index and matrices into a "network" element
 * holding a "matrices" child, and Read rebuilds the same three values from such an element. Each
 * matrix does its own XML work and its own cloning, and this class only loops over them.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using ObleRo.DataStructure;

namespace ObleRo.JudgementMatrix
{
    /// <summary>
    /// Sorting a list of these with the default comparer puts them in ascending SortIndex order.
    /// </summary>
    public class JudgementMatricesOfANetwork: IComparable
    {
        private string _networkId;
        private int _sortIndex;
        private List<JudgementMatrix> _matrices;

        private Ri _riList;

        

        public JudgementMatricesOfANetwork()
        {
            // Starting with an empty list keeps Write and Clone from meeting a null list unless
            // the setter assigns one.
            _matrices = new List<JudgementMatrix>();
        }

        public string NetworkId
        {
            get
            {
                return _networkId;
            }
            set
            {
                _networkId = value;
            }
        }

        public int SortIndex
        {
            get
            {
                return _sortIndex;
            }

            set
            {
                _sortIndex = value;
            }
        }

        public List<JudgementMatrix> Matrices
        {
            get
            {
                return _matrices;
            }

            set
            {
                _matrices = value;
            }
        }

        public Ri RiList
        {
            get
            {
                return _riList;
            }

            set
            {
                _riList = value;
            }
        }

        public int CompareTo(Object other)
        {
            // Anything that is not this type, null included, compares as equal (0).
            if (other is JudgementMatricesOfANetwork)
            {
                JudgementMatricesOfANetwork o = (JudgementMatricesOfANetwork)other;
                // For example, SortIndex 3 against 5 gives -1, and 5 against 3 gives 1.
                if (this.SortIndex > o.SortIndex)
                    return 1;
                else if (this.SortIndex == o.SortIndex)
                    return 0;
                else
                    return -1;
            }
            return 0;
        }

	
	#region 分析过程数据操作


        /// <summary>
        /// 输出判断矩阵集合XML格式的数据。
        /// </summary>
        /// <param name="xmlDoc">XML文件对象。</param>
        /// <returns>指向一个子节点的指针。</returns>
        public XmlElement Write(XmlDocument xmlDoc)
        {
            // The new element belongs to xmlDoc but is not attached to it; the caller must append
            // it.
            XmlElement dataNode= xmlDoc.CreateElement("network");
            XmlAttribute attribute;
            
            attribute = xmlDoc.CreateAttribute("id");
            attribute.Value=this.NetworkId;
            dataNode.Attributes.Append(attribute);

            attribute = xmlDoc.CreateAttribute("sortIndex");
            attribute.Value =this.SortIndex.ToString();
            dataNode.Attributes.Append(attribute);

            XmlElement node= xmlDoc.CreateElement("matrices");
            // A null or empty list still writes an empty "matrices" element, which Read turns back
            // into an empty list.
            if (this.Matrices != null && this.Matrices.Count > 0)
            {
                for (int i = 0; i < this.Matrices.Count; i++)
                {
                    XmlElement item = this.Matrices[i].Write(xmlDoc);
                    node.AppendChild(item);
                }
            }

            dataNode.AppendChild(node);

            return dataNode;
        }

        /// <summary>
        /// 读取XML格式的数据。
        /// </summary>
        /// <param name="dataNode">XML格式的子节点指针。</param>
        public void Read(XmlElement dataNode)
        {
            string id = dataNode.GetAttribute("id");
            // A missing attribute reads as an empty string, and Convert.ToInt32 throws a
            // FormatException on it.
            int sortIndex = Convert.ToInt32(dataNode.GetAttribute("sortIndex"));

            List<JudgementMatrix> list = new List<JudgementMatrix>();
            // This takes the first "matrices" child. Every child node is cast to XmlElement, so a
            // text or comment node inside it throws.
            System.Collections.IEnumerator ienum = dataNode["matrices"].GetEnumerator();
            while (ienum.MoveNext())
            {
                XmlElement item = (XmlElement)ienum.Current;
                JudgementMatrix mt = new JudgementMatrix();
                mt.Read(item);

                list.Add(mt);
            }

            // The fields are set only after every matrix has been read, so an exception during
            // parsing leaves this object unchanged.
            this.NetworkId = id;
            this.Matrices = list;
            this.SortIndex = sortIndex;
        }

        #endregion

        #region 克隆
        /// <summary>
        /// 克隆所有的判断矩阵。
        /// </summary>
        /// <returns>判断矩阵集合类的克隆。</returns>
        public JudgementMatricesOfANetwork Clone()
        {
            JudgementMatricesOfANetwork parent = new JudgementMatricesOfANetwork();

            parent.NetworkId = this.NetworkId;
            parent.SortIndex = this.SortIndex;

            // Each matrix is cloned into a new list, so the copy and the original share no list or
            // matrix object.
            parent.Matrices = new List<JudgementMatrix>();
            foreach (JudgementMatrix mt in this.Matrices)
            {
                parent.Matrices.Add(mt.Clone());
            }
            return parent;
        }

        #endregion
    }
}
