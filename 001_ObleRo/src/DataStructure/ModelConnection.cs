/*
 * Holds one connection between two model elements, identified by the Ids of its source and target,
 * and can turn it into XML or copy it. Write builds a "ModelConnection" element with five
 * attributes from the current property values and uses the given document only to create nodes, so
 * the caller must append the returned element itself. Clone copies every property into a new
 * instance.
 */
using System.Xml;

namespace ObleRo.DataStructure
{
    public class ModelConnection
    {
        public string Id { get; set; }
        public int TypeNumber { get; set; }
        public string Text { get; set; }
        public string SourceElementId { get; set; }
        public string TargetElementId { get; set; }

        /// <summary>
        /// This method writes the ModelConnection to an xml-XmlDocument
        /// </summary>
        /// <param name="xmlDoc"> Parameter, that is called, is the xml Fileformat containing the connection</param>
        public XmlElement Write(XmlDocument xmlDoc)
        {
            var xmlnode = xmlDoc.CreateElement("ModelConnection");
            // One variable is reused for all five attributes; each CreateAttribute call makes a
            // new node, so appending the next one leaves the earlier ones in place.
            var attribute = xmlDoc.CreateAttribute("Id");
            attribute.Value = Id;
            xmlnode.Attributes.Append(attribute);
            attribute = xmlDoc.CreateAttribute("TypeNumber");
            // TypeNumber is the only property that is not a string, so it is turned into text
            // before it is stored.
            attribute.Value = TypeNumber.ToString();
            xmlnode.Attributes.Append(attribute);
            attribute = xmlDoc.CreateAttribute("Text");
            attribute.Value = Text;
            xmlnode.Attributes.Append(attribute);
            attribute = xmlDoc.CreateAttribute("SourceElementId");
            attribute.Value = SourceElementId;
            xmlnode.Attributes.Append(attribute);
            attribute = xmlDoc.CreateAttribute("TargetElementId");
            attribute.Value = TargetElementId;
            xmlnode.Attributes.Append(attribute);
            return xmlnode;
        }

        public ModelConnection Clone()
        {
            // The copy keeps the same Id, so a lookup by Id cannot tell the original and the copy
            // apart.
            var clonedConnection = new ModelConnection();
            clonedConnection.Id = Id;
            clonedConnection.TypeNumber = TypeNumber;
            clonedConnection.Text = Text;
            clonedConnection.SourceElementId = SourceElementId;
            clonedConnection.TargetElementId = TargetElementId;
            return clonedConnection;
        }
    }


}
