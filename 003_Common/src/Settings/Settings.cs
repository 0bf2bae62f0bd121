using System;
using System.Xml;

namespace Common.Settings
{
    /// <summary>
    /// Wraps one XML settings file whose root element is "settings". Keys are direct child elements
    /// of that root, and every change is written to disk at once.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// config setting filename
        /// </summary>
        private readonly string settingFilePathname;
        private readonly XmlDocument xmlDoc;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="filePathname">config filename</param>
        /// <exception cref="Exception">throw if load file not successfully</exception>
        public Settings(string filePathname)
        {
            settingFilePathname = filePathname;
            xmlDoc = new XmlDocument();
            // With no resolver, the file's DTD or external references are not fetched while
            // loading.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(settingFilePathname);
            }
            catch (Exception)
            {
                // A missing file, a bad path and malformed XML all produce this one message. The
                // original exception is not attached.
                throw new Exception("Error. Could not load configuration file");
            }
        }

        /// <summary>
        /// method to get value for key.
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>value of key</returns>
        /// <exception cref="Exception">throw if get value fail</exception>
        public string GetValueByKey(string key)
        {
            try
            {
                // The indexers return the first child element with that name, or null. A missing
                // root or key ends up in the catch below as a null dereference.
                return (xmlDoc["settings"][key].InnerText.Trim());
            }
            catch (Exception)
            {
                throw new Exception("Error. Could not load configuration by key= " + key + " file");
            }
        }

        /// <summary>
        /// method get value by key and attribution.
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="attribution">attribution</param>
        /// <returns>attribution value</returns>
        /// <exception cref="Exception">throw if get value fail</exception>
        public string GetValueByKeyAndAttribution(string key, string attribution)
        {
            try
            {
                // A missing key and a missing attribute both produce the same exception.
                return xmlDoc["settings"][key].Attributes[attribution].InnerText.Trim();
            }
            catch (Exception)
            {
                throw new Exception("Error. Could not load configuration by key= " + key + ", attribution= " + attribution + " file");
            }
        }

        /// <summary>
        /// method to set value for key
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="val">value</param>
        /// <exception cref="Exception">throw if set value fail</exception>
        public void SetValueByKey(string key, string val)
        {
            try
            {
                // Setting InnerText replaces everything inside the element, including nested
                // elements, with one text node. A null val throws here and is reported below.
                xmlDoc["settings"][key].InnerText = val.Trim();
                // The whole document is saved on every call, so a failed save leaves the in-memory
                // document and the file different.
                xmlDoc.Save(settingFilePathname);
            }
            catch (Exception)
            {
                throw new Exception("Error. Could not set configuration by key = " + key + ", val= " + val);
            }
        }

        /// <summary>
        /// method to get child node list
        /// </summary>
        /// <param name="key">key</param>
        /// <returns>list of child node</returns>
        /// <exception cref="Exception">throw if get child node fail</exception>
        public XmlNodeList GetChildNodeOfKeyNode(string key)
        {
            try
            {
                // The list is live and includes text and comment nodes, not only elements.
                return (xmlDoc["settings"][key].ChildNodes);
            }
            catch (Exception)
            {
                throw new Exception("Error. Could not load configuration by key= " + key);
            }
        }

        /// <summary>
        /// method to remove child element node
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="attributionName">attribution name filter</param>
        /// <param name="attributionValue">attribution value filter</param>
        public void RemoveChildNode(string key, string attributionName, string attributionValue)
        {
            try
            {
                var parentNode = xmlDoc["settings"][key];
                XmlNode aNode = null;
                for (int i = 0; i < parentNode.ChildNodes.Count; i++)
                {
                    try
                    {
                        // Only the stored value is trimmed, and the match is case-sensitive. Nodes
                        // with no attributes, or without this one, throw and are skipped.
                        if (parentNode.ChildNodes[i].Attributes[attributionName].InnerText.Trim().Equals(attributionValue))
                        {
                            aNode = parentNode.ChildNodes[i];
                            // Only the first matching child is removed.
                            break;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                // Nothing is saved when no child matched, and the caller is not told either way.
                if (aNode != null)
                {
                    parentNode.RemoveChild(aNode);
                    xmlDoc.Save(settingFilePathname);
                }
            }
            catch (Exception)
            {
                throw new Exception("Error. Could not remove configuration child node by key= " + key);
            }
        }

        /// <summary>
        /// method to remove child element node in specific key
        /// </summary>
        /// <param name="key">key</param>
        public void RemoveChildNode(string key)
        {
            try
            {
                // RemoveAll also drops the key element's own attributes, not just its children.
                xmlDoc["settings"][key].RemoveAll();
                xmlDoc.Save(settingFilePathname);
            }
            catch (Exception)
            {
                throw new Exception("Error. Could not remove configuration child nodes by key= " + key);
            }
        }

        /// <summary>
        /// method to insert child element node in specific key
        /// </summary>
        /// <param name="key">key</param>
        /// <param name="childNodeName">child node name</param>
        /// <param name="attributionNames">attribution names</param>
        /// <param name="attributionValues">attribution values</param>
        public void InsertChildNode(string key, string childNodeName, string[] attributionNames, string[] attributionValues)
        {
            // Arrays of different lengths add nothing, and the caller is not told.
            if (attributionNames.Length != attributionValues.Length)
            {
                return;
            }
            try
            {
                var parentNode = xmlDoc["settings"][key];
                // The element is created from the same document so it can be appended to it.
                var childNode = xmlDoc.CreateElement(childNodeName);
                for (var i = 0; i < attributionValues.Length; i++)
                {
                    childNode.SetAttribute(attributionNames[i], attributionValues[i]);
                }
                parentNode.AppendChild(childNode);
                xmlDoc.Save(settingFilePathname);
            }
            catch (Exception)
            {
                throw new Exception("Error. Could not insert configuration child node by key= " + key);
            }
        }
    }
}
