/*
 * Holds one pairwise comparison between two elements, identified by id strings, together with its
 * judgement value, and moves it in and out of XML. Write and Read are a matching pair using the
 * attributes Elem1, Elem2 and Val. ReadAhp and ReadAhpDirect instead load a node whose Element1
 * and Element2 attributes are uids, which must be translated to ids through a supplied IdUidPair
 * list. ReadAhp turns an integer code into a value on the 1-to-9 scale, while ReadAhpDirect takes
 * its value from the UsedValue attribute.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ObleRo.DataStructure;
using ObleRo.Utilities;

namespace ObleRo.JudgementMatrix
{
    public class RelativeValue
    {
        public string Element1Id { get; set; }

        public string Element2Id { get; set; }

        public double Value { get; set; }

        public RelativeValue()
        {
        }

        /// <summary>
        /// When val is omitted the value is -1, the same number Get129ValueFromAhpRelativeValue
        /// returns for code -1 and for unknown codes.
        /// </summary>
        public RelativeValue(string element1Id, string element2Id, double val = -1)
        {
            Element1Id = element1Id;
            Element2Id = element2Id;
            Value = val;
        }

        public XmlElement Write(XmlDocument xmlDoc)
        {
            var relativeValueIndexNode = xmlDoc.CreateElement("RelativeValue");
            var att = xmlDoc.CreateAttribute("Elem1");
            att.Value = Element1Id;
            relativeValueIndexNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("Elem2");
            att.Value = Element2Id;
            relativeValueIndexNode.Attributes.Append(att);
            att = xmlDoc.CreateAttribute("Val");
            // Value is rounded to three decimals, so a reciprocal such as 1/3 is saved as 0.333
            // and Read brings back 0.333 rather than the exact fraction; formatting here and
            // parsing in Read both follow the current culture.
            att.Value = Value.ToString("0.000");
            relativeValueIndexNode.Attributes.Append(att);
            return relativeValueIndexNode;
        }

        public void Read(XmlElement dataNode)
        {
            Element1Id = dataNode.GetAttribute("Elem1");
            Element2Id = dataNode.GetAttribute("Elem2");
            Value = Convert.ToDouble(dataNode.GetAttribute("Val"));
        }

        public void ReadAhp(XmlElement dataNode, List<IdUidPair> idUidPairs)
        {
            var e1 = dataNode.GetAttribute("Element1");
            var e2 = dataNode.GetAttribute("Element2");

            var id1 = GetIdByAhpId(e1, idUidPairs);
            var id2 = GetIdByAhpId(e2, idUidPairs);

            // Both lookups finish before any property is set, so a node with an unknown uid throws
            // and leaves this object unchanged.
            if (id1 == null || id2 == null)
            {
                throw new Exception("Id and Uid don't match!");
            }

            // Convert.ToInt32 throws if the attribute is not an integer, and this also happens
            // before any property is assigned.
            var relativeVal = Get129ValueFromAhpRelativeValue(Convert.ToInt32(dataNode.GetAttribute("RelativeValue")));

            Element1Id = id1;
            Element2Id = id2;
            Value = relativeVal;
        }

        public void ReadAhpDirect(XmlElement dataNode, List<IdUidPair> idUidPairs)
        {
            var e1 = dataNode.GetAttribute("Element1");
            var e2 = dataNode.GetAttribute("Element2");

            var id1 = GetIdByAhpId(e1, idUidPairs);
            var id2 = GetIdByAhpId(e2, idUidPairs);

            if (id1 == null || id2 == null)
            {
                throw new Exception("Id and Uid don't match!");
            }

            var relativeVal = NumberConvertor.ToDouble(dataNode.GetAttribute("UsedValue"));

            Element1Id = id1;
            Element2Id = id2;
            Value = relativeVal;
        }

        /// <summary>
        /// Linear search for the first pair whose Uid equals ahpId; returns its Id, or null when
        /// none matches, which both callers turn into an exception.
        /// </summary>
        private string GetIdByAhpId(string ahpId, List<IdUidPair> idUidPairs)
        {
            foreach (var item in idUidPairs)
            {
                if (item.Uid.Equals(ahpId))
                {
                    return item.Id;
                }
            }

            return null;
        }

        /// <summary>
        /// Codes 0 to 9 and -1 map to themselves, codes -2 to -9 map to their reciprocals (for
        /// example -4 gives 0.25), and any other code gives -1.
        /// </summary>
        private static double Get129ValueFromAhpRelativeValue(int val)
        {
            switch (val)
            {
                case 9:
                    return 9;
                case 8:
                    return 8;
                case 7:
                    return 7;
                case 6:
                    return 6;
                case 5:
                    return 5;
                case 4:
                    return 4;
                case 3:
                    return 3;
                case 2:
                    return 2;
                case 1:
                    return 1;
                case 0:
                    return 0;
                case -1:
                    return -1;

                //ahp中1到9的倒数
                case -2:
                    return 1.0/2;
                case -3:
                    return 1.0/3;
                case -4:
                    return 1.0/4;
                case -5:
                    return 1.0/5;
                case -6:
                    return 1.0/6;
                case -7:
                    return 1.0/7;
                case -8:
                    return 1.0/8;
                case -9:
                    return 1.0/9;
                default:
                    return -1;
            }
        }
    }
}
