/*
 * Pairs an element id with a numeric value and converts it to and from an XmlElement named
 * AbsolutValue, storing both as attributes; Read expects the layout that Write produces.
 */
using System;
using System.Linq;
using System.Xml;

namespace ObleRo.JudgementMatrix
{
    public class AbsolutValue
    {

        public string ElementId
        {
            get; set;
        }

        public double Value
        {
            get; set;
        }

        public AbsolutValue()
        {
            this.ElementId = null;
            this.Value = 0;
        }

        /// <summary>
        /// Without a value argument, Value becomes -1, unlike the parameterless constructor, which
        /// sets 0.
        /// </summary>
        public AbsolutValue(string elementId, double val = -1)
        {
            this.ElementId = elementId;
            this.Value = val;
        }

        /// <summary>
        /// Only creates the element; the caller must append the returned node into the document
        /// itself.
        /// </summary>
        public XmlElement Write(XmlDocument xmlDoc)
        {
            XmlElement data = xmlDoc.CreateElement("AbsolutValue");

            XmlAttribute dataAttribute;
            dataAttribute = xmlDoc.CreateAttribute("ElementId");
            dataAttribute.Value = this.ElementId;
            data.Attributes.Append(dataAttribute);

            dataAttribute = xmlDoc.CreateAttribute("Value");
            // "R" keeps every digit under the current culture, so the value reads back unchanged.
            dataAttribute.Value = this.Value.ToString("R");
            data.Attributes.Append(dataAttribute);

            return (data);
        }

        public void Read(XmlElement dataNode)
        {
            this.ElementId = dataNode.GetAttribute("ElementId");
            this.Value = Convert.ToDouble(dataNode.GetAttribute("Value"));
        }
    }
}
