/*
 * Holds one expert's id, name, enabled flag, raw and normalised weight, modification time and
 * judgement matrices, and converts them to and from XML. Write emits an expert element whose
 * attributes Read parses back, keeping the stored id and expecting the matrices as the single
 * child. ReadAhp reads a different layout: it mints a fresh id and turns each child element into a
 * control matrix, passing the id pairs list along. Neither read method touches Weight, and
 * unparseable attributes fall back to defaults instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace ObleRo.DataStructure
{
    public class Expert
    {
        public Expert()
        {
        }

        /// <summary>
        /// Gives the expert a fresh GUID id and the current time; the weight argument becomes the
        /// raw weight, while the normalised Weight stays 0.
        /// </summary>
        public Expert(string name, bool enabled, double weight)
        {
            Id = Guid.NewGuid().ToString();
            Name = name;
            Enabled = enabled;
            WeightNotNormalized = weight;
            LastModifyDatetime = DateTime.Now;
        }

        public string Id { get; set; }
        public string Name { get; set; }
        public bool Enabled { get; set; }
        public double WeightNotNormalized { get; set; }
        /// <summary>
        /// Not written to or read from XML; only WeightNotNormalized survives a save and load.
        /// </summary>
        public double Weight { get; set; }  //归一化
        public DateTime LastModifyDatetime { get; set; }
        public JudgementMatrix.JudgementMatrices Matrices { get; set; }

        /// <summary>
        /// Returns an element created by xmlDoc but not appended anywhere, so the caller must
        /// attach it; the attribute names match those Read looks up.
        /// </summary>
        public XmlElement Write(XmlDocument xmlDoc)
        {
            XmlElement expertNode = xmlDoc.CreateElement("expert");
            XmlAttribute attribute;
            //Id
            attribute = xmlDoc.CreateAttribute("id");
            attribute.Value = Id;
            expertNode.Attributes.Append(attribute);
            //name
            attribute = xmlDoc.CreateAttribute("name");
            attribute.Value = Name;
            expertNode.Attributes.Append(attribute);
            //Enabled
            attribute = xmlDoc.CreateAttribute("enabled");
            attribute.Value = Enabled.ToString();
            expertNode.Attributes.Append(attribute);
            //weight
            attribute = xmlDoc.CreateAttribute("weight");
            // F4 keeps four decimals, so a raw weight of 0.123456 is saved as 0.1235 and comes
            // back slightly changed.
            attribute.Value = WeightNotNormalized.ToString("F4");
            expertNode.Attributes.Append(attribute);
            //LastModifyDatetime
            attribute = xmlDoc.CreateAttribute("lastModifyDatetime");
            // Written in the current culture's default format, which Read parses back with
            // Convert.ToDateTime under the same culture.
            attribute.Value = LastModifyDatetime.ToString();
            expertNode.Attributes.Append(attribute);
            //写入判断矩阵群
            XmlElement matricesNode = Matrices?.Write(xmlDoc);
            if (matricesNode != null) expertNode.AppendChild(matricesNode);
            return expertNode;
        }

        /// <summary>
        /// The stored id is discarded in favour of a new GUID, and the "id" attribute becomes the
        /// Name; each child is read through JudgementMatrix.ReadAhp with idUidPairs passed on.
        /// </summary>
        public void ReadAhp(XmlElement dataNode, List<IdUidPair> idUidPairs)
        {
            Id = Guid.NewGuid().ToString();
            string strName = dataNode.GetAttribute("id");
            Name = strName;
            string strEnabled = dataNode.GetAttribute("enabled");
            try
            {
                // A missing attribute gives an empty string, which Convert.ToBoolean rejects, so
                // the expert ends up enabled by default.
                Enabled = Convert.ToBoolean(strEnabled);
            }
            catch (Exception)
            {
                Enabled = true;
            }
            string strWeight = dataNode.GetAttribute("weight");
            try
            {
                WeightNotNormalized = Convert.ToDouble(strWeight);
                // Negative raw weights are clamped here, unlike in Read; "-2" becomes 0, and an
                // unparseable value also becomes 0.
                if (WeightNotNormalized < 0) WeightNotNormalized = 0;
            }
            catch (Exception)
            {
                WeightNotNormalized = 0;
            }
            string strLastModifyDatetime = dataNode.GetAttribute("lastModifyDatetime");
            try
            {
                LastModifyDatetime = Convert.ToDateTime(strLastModifyDatetime);
            }
            catch (Exception)
            {
                LastModifyDatetime = DateTime.Now;
            }
            if (dataNode.ChildNodes != null)
            {
                JudgementMatrix.JudgementMatrices jmMatrices = new JudgementMatrix.JudgementMatrices();
                // The container gets its own new GUID and one control matrix per child element,
                // kept in document order.
                jmMatrices.Uuid = Guid.NewGuid().ToString();
                jmMatrices.ControlMatrices = new List<JudgementMatrix.JudgementMatrix>(dataNode.ChildNodes.Count);
                foreach (XmlElement controlMatrixNode in dataNode.ChildNodes)
                {
                    JudgementMatrix.JudgementMatrix controlMatrix = new JudgementMatrix.JudgementMatrix();
                    controlMatrix.ReadAhp(controlMatrixNode, idUidPairs);
                    jmMatrices.ControlMatrices.Add(controlMatrix);
                }
                this.Matrices = jmMatrices;
            }
            else
            {
                this.Matrices = null;
            }
        }

        /// <summary>
        /// Restores what Write produced, keeping the stored id, with the same fallbacks as ReadAhp
        /// except that negative weights are kept as they are.
        /// </summary>
        public void Read(XmlElement dataNode)
        {
            string strId, strName, strEnabled, strWeight, strLastModifyDatetime;
            XmlElement ndMatrices;
            JudgementMatrix.JudgementMatrices matrices;

            strId = dataNode.GetAttribute("id");
            Id = strId;

            strName = dataNode.GetAttribute("name");
            Name = strName;

            strEnabled = dataNode.GetAttribute("enabled");
            try
            {
                Enabled = Convert.ToBoolean(strEnabled);
            }
            catch (Exception)
            {
                Enabled = true;
            }

            strWeight = dataNode.GetAttribute("weight");
            try
            {
                WeightNotNormalized = Convert.ToDouble(strWeight);
            }
            catch (Exception)
            {
                WeightNotNormalized = 0;
            }

            strLastModifyDatetime = dataNode.GetAttribute("lastModifyDatetime");
            try
            {
                LastModifyDatetime = Convert.ToDateTime(strLastModifyDatetime);
            }
            catch(Exception)
            {
                LastModifyDatetime = DateTime.Now;
            }

            // The matrices element must be the only child node; with no children, or with any
            // extra node such as an XML comment, Matrices is left null.
            if (dataNode.ChildNodes != null && dataNode.ChildNodes.Count == 1)
            {
                ndMatrices = (XmlElement)dataNode.ChildNodes[0];
                matrices = new JudgementMatrix.JudgementMatrices();
                matrices.Read(ndMatrices);
                this.Matrices = matrices;
            }
            else
            {
                this.Matrices = null;
            }
        }

        public Expert Clone()
        {
            // Passing Weight here is overwritten below by WeightNotNormalized; the copy's Weight
            // keeps the normalised value, copied on its own.
            Expert expert = new Expert(this.Name, this.Enabled, this.Weight);
            expert.Weight = this.Weight;
            // The copy keeps the same Id, so it stands for the same expert; a null Matrices stays
            // null.
            expert.Id = this.Id;
            expert.Matrices = this.Matrices?.Clone();
            expert.LastModifyDatetime = this.LastModifyDatetime;
            expert.WeightNotNormalized = this.WeightNotNormalized;
            return expert;
        }
    }
}
