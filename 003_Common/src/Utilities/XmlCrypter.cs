/*
 * Writes and reads encrypted XML files: a plain string is AES-encrypted with a caller-supplied key
 * and IV, and the MD5 of the ciphertext is stored beside it. Both sit under a root element that
 * also carries a header string naming the file category. EncryptXmlStringAndSave and
 * GetDecryptedStringFromXml handle a single string with an optional gallery marker.
 * EncryptXmlStringsAndSave and GetDecryptedStringsFromXml add a version id, model type, separately
 * encrypted network diagrams, judgement scale, optional formula, alternative clusters and experts;
 * both writers can also attach a picture. A reader finds each part by element name and needs the
 * same root name, header, key and IV as its writer.
 */
using ObleRo.Exceptions;
using ObleRo.Utilities;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Xml;
using ObleRo.JudgementMatrix;
using ObleRo.Common;
using Common.Velsabex;
using ObleRo.DataStructure;
using ObleRo.DataStructures;
using ObleRo.Exceptions.Phrases;

namespace Common.Utilities
{
    /// <summary>
    /// Every member is static and builds its own crypter and document, so no state is shared
    /// between calls.
    /// </summary>
    public class XmlCrypter
    {
        /// <summary>
        /// Encrypts one string, optionally tagged with a gallery marker, and saves it under a root
        /// holding the header, the MD5 of the ciphertext and the ciphertext. An attached-picture
        /// element is added when picSize is positive and picBase64 is non-null.
        /// GetDecryptedStringFromXml reads the file back given the same root name, header, key, IV
        /// and gallery flags.
        /// </summary>
        public static void EncryptXmlStringAndSave(string xmlString, string fileHeaderString, string rootElementName, string key, byte[] iv, string saveFilename, 
            long picSize = -1, string picBase64 = null, bool isGallery = false, bool isUserGallery = false)
        {
            string encryptedXmlString;

            // A fresh crypter per call; the reader must build one from the same key and IV to get
            // the input back.
            AesCrypter aesCrypter = new AesCrypter(key, iv);

            // The system gallery marker is the default and isUserGallery swaps in the user marker,
            // but either marker is appended only when isGallery is true, so isUserGallery alone
            // changes nothing.
            string galleryString = PresetFileHeaderString.GALLERY;
            if (isUserGallery)
                galleryString = PresetFileHeaderString.USER_GALLERY;

            // Encrypt
            encryptedXmlString = aesCrypter.Encrypt((isGallery ? xmlString + galleryString : xmlString).Trim());

            // Generate verify hash code
            string md5VerifyCode = Md5Crypter.MD5OfStringUTF8(encryptedXmlString);

            // Construct XML file
            string savedXmlString = "<" + rootElementName + ">"
                + "<" + XmlElementText.FILE_HEADER_STRING + ">" + fileHeaderString + "</" + XmlElementText.FILE_HEADER_STRING + ">"
                + "</" + rootElementName + ">";

            var xDoc = new XmlDocument();
            // The skeleton is built by concatenation and then parsed, so rootElementName must be a
            // legal element name and fileHeaderString must hold no markup characters; LoadXml runs
            // outside both try blocks, so a parse failure arrives as the raw XmlException.
            xDoc.LoadXml(savedXmlString);

            // Any failure while adding nodes is rethrown as a plain Exception whose message is the
            // original message followed by the writing-error phrase; only that text is kept.
            try
            {
                // Add MD5 value node.
                XmlNode rootNode = xDoc[rootElementName];
                // The reader looks the hash and ciphertext nodes up by element name, so their
                // order under the root is not relied on.
                XmlElement subNode = xDoc.CreateElement(XmlElementText.FILE_VERIFY_CODE);
                subNode.InnerText = md5VerifyCode;
                rootNode.AppendChild(subNode);
                // Add encrypted string node;
                subNode = xDoc.CreateElement(XmlElementText.XML_ENCRYPTED_STRING);
                // On load the trimmed text of this node is hashed and compared with the hash node,
                // so a changed hash or ciphertext fails the check.
                subNode.InnerText = encryptedXmlString;
                rootNode.AppendChild(subNode);
                // The defaults -1 and null skip the attachment, as does a picSize of 0 even with
                // data; neither reader in this class reads it back.
                if (picSize > 0 && picBase64 != null)
                {
                    // Add attached file node.
                    XmlElement attachNode = xDoc.CreateElement(XmlElementText.ATTACHED_INFO);
                    // Add file size node.
                    subNode = xDoc.CreateElement(XmlElementText.ATTACHED_FILE_SIZE);
                    subNode.InnerText = picSize.ToString();
                    attachNode.AppendChild(subNode);
                    // Add file data node.
                    subNode = xDoc.CreateElement(XmlElementText.ATTACHED_FILE_DATA);
                    subNode.InnerText = picBase64;
                    attachNode.AppendChild(subNode);
                    // Size and data are nested in one attachment element, added as the last child
                    // of the root.
                    rootNode.AppendChild(attachNode);
                }

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + ErrorPhraseText.FILE_WRITING_ERROR);
            }

            // Saving is wrapped separately so a file-system failure carries the saving phrase
            // instead of the writing phrase; XmlDocument.Save overwrites an existing file at that
            // path.
            try
            {
                // Save file.
                xDoc.Save(saveFilename);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + ErrorPhraseText.FILE_SAVING_ERROR);
            }
        }

        /// <summary>
        /// Writes a project file: the main string is encrypted and hashed as in the single-string
        /// writer, then version id, model type, networks, scale, formula, alternatives, experts and
        /// any attachment are added under the root. networks may be null only when modelType is
        /// NO_TYPE, and experts must be non-null, since both are iterated.
        /// </summary>
        public static void EncryptXmlStringsAndSave(string versionId, ProjectType modelType, string xmlString, List<VelsabexNetworkDiagram> networks, List<Expert> experts, PairwiseScale pairwiseScale, CtrlCriteriaIntegerFormula formula, List<AlternativeCluster>alternatives, string fileHeaderString, string rootElementName, string key, byte[] iv, string saveFilename,
            long picSize = -1, string picBase64 = null)
        {
            // The same crypter encrypts the main string and every diagram, so one key and IV
            // unlock the whole file.
            AesCrypter aesCrypter = new AesCrypter(key, iv);

            // Encrypt
            string encXmlString = aesCrypter.Encrypt(xmlString.Trim());

            // Generate verify hash code
            string md5VerifyCode = Md5Crypter.MD5OfStringUTF8(encXmlString);

            // Construct XML file
            string savedXmlString = "<" + rootElementName + ">"
                + "<" + XmlElementText.FILE_HEADER_STRING + ">" + fileHeaderString + "</" + XmlElementText.FILE_HEADER_STRING + ">"
                + "</" + rootElementName + ">";

            var xDoc = new XmlDocument();
            // Same rule as the single-string writer: root name and header are parsed as raw XML
            // outside the try blocks.
            xDoc.LoadXml(savedXmlString);

            try
            {
                XmlNode rootNode = xDoc[rootElementName];
                // docNode is just another name for rootNode; children appended through either end
                // up under the same root.
                XmlNode docNode = rootNode;
                XmlElement subNode;
                // A null versionId gets a new GUID, so every saved file carries an id; passing an
                // existing id keeps it across saves.
                string strVersionID = versionId != null ? versionId : Guid.NewGuid().ToString();

                subNode = xDoc.CreateElement(XmlElementText.FILE_VERSION_ID);
                subNode.InnerText = strVersionID;
                docNode.AppendChild(subNode);

                subNode = xDoc.CreateElement(XmlElementText.FILE_MODEL_TYPE);
                // The enum name is stored as text; the reader compares it with the
                // FILE_MODEL_TYPE_VALUE_ constants and reads anything else as KPI_ONLY.
                subNode.InnerText = modelType.ToString();
                docNode.AppendChild(subNode);

                // Add MD5 value node.
                subNode = xDoc.CreateElement(XmlElementText.MODEL_VERIFY_CODE);
                // This hash covers only the main encrypted string; each network carries its own
                // hash attribute.
                subNode.InnerText = md5VerifyCode;
                docNode.AppendChild(subNode);

                subNode = xDoc.CreateElement(XmlElementText.MODEL_ENCRYPTED_STRING);
                subNode.InnerText = encXmlString;
                docNode.AppendChild(subNode);

                // The networks container is created before the type check and appended after it,
                // so it is written even when empty; the reader throws if this element is missing.
                subNode = xDoc.CreateElement(XmlElementText.NETWORK_ENCRYPTED_STRING);

                if (modelType != ProjectType.NO_TYPE)
                {
                    // Write networks
                    foreach (var network in networks)
                    {
                        XmlElement xmlNetwork = xDoc.CreateElement(XmlElementText.NETWORK_ENCRYPTED_STRING_ITEM);

                        // Each diagram is encrypted and hashed on its own, so the reader can
                        // verify and decrypt them one by one.
                        string encNetworkString = aesCrypter.Encrypt(network.DiagramData);
                        string networkVerifyCode = Md5Crypter.MD5OfStringUTF8(encNetworkString);

                        // The criterion id pairs each diagram with its criterion when it is
                        // rebuilt into a VelsabexNetworkDiagram on load.
                        XmlAttribute xAttr = xDoc.CreateAttribute(XmlElementText.NETWORK_ENCRYPTED_STRING_ITEM_ITEM);
                        xAttr.Value = network.CriterionId;
                        xmlNetwork.Attributes.Append(xAttr);

                        // The FILE_VERIFY_CODE name is reused as an attribute name; the reader
                        // fetches it with GetAttribute under that name.
                        xAttr = xDoc.CreateAttribute(XmlElementText.FILE_VERIFY_CODE);
                        xAttr.Value = networkVerifyCode;
                        xmlNetwork.Attributes.Append(xAttr);

                        xmlNetwork.InnerText = encNetworkString;

                        subNode.AppendChild(xmlNetwork);
                    }
                }

                docNode.AppendChild(subNode);

                XmlElement pairwiseNode = xDoc.CreateElement(XmlElementText.JUDGEMENT_SCALES);
                // A missing scale becomes an EQUAL scale, so the scales element the reader depends
                // on is always written.
                if (pairwiseScale == null)
                    pairwiseScale = new PairwiseScale(ScaleType.EQUAL);

                XmlAttribute xAttr1 = xDoc.CreateAttribute(XmlElementText.JUDGEMENT_SCALES_SCALE_NAME);
                xAttr1.Value = pairwiseScale.ScaleName;
                pairwiseNode.Attributes.Append(xAttr1);

                xAttr1 = xDoc.CreateAttribute(XmlElementText.JUDGEMENT_SCALES_SCALE_IS_RECOPROCAL);
                // bool.ToString gives "True" or "False", which Convert.ToBoolean parses back on
                // load.
                xAttr1.Value = pairwiseScale.IsReciprocal.ToString();
                pairwiseNode.Attributes.Append(xAttr1);

                xAttr1 = xDoc.CreateAttribute(XmlElementText.JUDGEMENT_SCALES_EQUAL_SCALE);
                xAttr1.Value = pairwiseScale.EqualScaleString;
                pairwiseNode.Attributes.Append(xAttr1);

                xAttr1 = xDoc.CreateAttribute(XmlElementText.JUDGEMENT_SCALES_SCALE_VALUES);
                xAttr1.Value = pairwiseScale.ScalesValueString;
                pairwiseNode.Attributes.Append(xAttr1);

                xAttr1 = xDoc.CreateAttribute(XmlElementText.JUDGEMENT_SCALES_SCALE_TYPE);
                string strNeg;
                // Enum values not listed fall back to the EQUAL text, and the reader likewise
                // reads unknown text as EQUAL.
                switch (pairwiseScale.TypeOfScale)
                {
                    case ScaleType.EQUAL:
                        strNeg = XmlElementText.JUDGEMENT_SCALES_SCALE_TYPE_EQUAL;
                        break;
                    case ScaleType.GENERAL:
                        strNeg = XmlElementText.JUDGEMENT_SCALES_SCALE_TYPE_GENERAL;
                        break;
                    case ScaleType.GENERAL_NEGATIVE:
                        strNeg = XmlElementText.JUDGEMENT_SCALES_SCALE_TYPE_GENERAL_NEGATIVE;
                        break;
                    case ScaleType.BRITEREL_NET_8:
                        strNeg = XmlElementText.JUDGEMENT_SCALES_SCALE_TYPE_BRITEREL_NET_8;
                        break;
                    default:
                        strNeg = XmlElementText.JUDGEMENT_SCALES_SCALE_TYPE_EQUAL;
                        break;
                        
                }
                xAttr1.Value = strNeg;
                pairwiseNode.Attributes.Append(xAttr1);

                rootNode.AppendChild(pairwiseNode);

                // A null formula writes no element, and the reader then returns a null formula.
                if (formula != null)
                {
                    XmlElement formulaNode = xDoc.CreateElement(XmlElementText.CTRL_FORMULA);

                    XmlAttribute xAttrB = xDoc.CreateAttribute(XmlElementText.CTRL_FORMULA_BASE_FORMULA);
                    xAttrB.Value = formula.BaseFormula;
                    formulaNode.Attributes.Append(xAttrB);

                    XmlAttribute xAttr2 = xDoc.CreateAttribute(XmlElementText.CTRL_FORMULA_FULL_FORMULA);
                    xAttr2.Value = formula.FullFormula;
                    formulaNode.Attributes.Append(xAttr2);

                    // All variables sit in one container that is the formula element's only child;
                    // the reader takes ChildNodes[0] as that container.
                    XmlElement varNode = xDoc.CreateElement(XmlElementText.CTRL_VARIABLE);
                    foreach (VariableOfFormula variable in formula.VariableNames)
                    {
                        XmlElement vNode = xDoc.CreateElement(XmlElementText.CTRL_VARIABLE_IN_FORMULA);

                        XmlAttribute xAttr3 = xDoc.CreateAttribute(XmlElementText.CTRL_VARIABLE_IN_FORMULA_NAME);
                        // Only the name and element id are saved; the reader rebuilds each
                        // variable with a value of 0.
                        xAttr3.Value = variable.NameInFormula;
                        vNode.Attributes.Append(xAttr3);

                        XmlAttribute xAttr4 = xDoc.CreateAttribute(XmlElementText.CTRL_VARIABLE_IN_FORMULA_ID);
                        xAttr4.Value = variable.ElementId;
                        vNode.Attributes.Append(xAttr4);

                        varNode.AppendChild(vNode);
                    }
                    formulaNode.AppendChild(varNode);

                    rootNode.AppendChild(formulaNode);
                }

                // Write Alternatives
                if (alternatives != null)
                {
                    // Written only for a non-null list; an empty list still yields an empty
                    // container, read back as an empty list.
                    XmlElement alternativesNode = xDoc.CreateElement(XmlElementText.ALTERNATIVES);
                    foreach (var item in alternatives)
                    {
                        var altNode = xDoc.CreateElement(XmlElementText.ALTERNATIVES_ITEM);

                        XmlAttribute xAttrClusterNetId = xDoc.CreateAttribute(XmlElementText.ALTERNATIVES_ITEM_NETWOEK_ID);
                        xAttrClusterNetId.Value = item.NetworkId;
                        altNode.Attributes.Append(xAttrClusterNetId);

                        XmlAttribute xAttrClusterId = xDoc.CreateAttribute(XmlElementText.ALTERNATIVES_ITEM_CLUSTER_ID);
                        xAttrClusterId.Value = item.ClusterId;
                        altNode.Attributes.Append(xAttrClusterId);

                        XmlAttribute xAttrClusterName = xDoc.CreateAttribute(XmlElementText.ALTERNATIVES_ITEM_CLUSTER_NAME);
                        xAttrClusterName.Value = item.ClusterName;
                        altNode.Attributes.Append(xAttrClusterName);

                        // Add Node Ids
                        if (item.NodeIds != null && item.NodeIds.Count > 0)
                        {
                            // Each node id becomes a child element whose attribute has the same
                            // name as the element; null or empty NodeIds leaves the cluster
                            // childless, read back as an empty id list.
                            foreach (var nodeId in item.NodeIds)
                            {
                                var nNode = xDoc.CreateElement(XmlElementText.ALTERNATIVES_ITEM_NODE);

                                XmlAttribute xAttrNodeId = xDoc.CreateAttribute(XmlElementText.ALTERNATIVES_ITEM_NODE);
                                xAttrNodeId.Value = nodeId;
                                nNode.Attributes.Append(xAttrNodeId);

                                altNode.AppendChild(nNode);
                            }
                        }

                        alternativesNode.AppendChild(altNode);
                    }

                    rootNode.AppendChild(alternativesNode);
                }


                // The experts container, named EXPERT_ITEM, is always written even for an empty
                // list; each Expert writes itself, and the reader calls Expert.Read on each child.
                XmlElement expertsNode = xDoc.CreateElement(XmlElementText.EXPERT_ITEM);
                foreach (var expert in experts)
                {
                    XmlElement expertNode = expert.Write(xDoc);
                    expertsNode.AppendChild(expertNode);
                }
                rootNode.AppendChild(expertsNode);


                // Here the attachment comes after the experts; neither reader in this class reads
                // it.
                if (picSize > 0 && picBase64 != null)
                {
                    // Add attached file node.
                    XmlElement attachNode = xDoc.CreateElement(XmlElementText.ATTACHED_INFO);
                    // Add file size node.
                    subNode = xDoc.CreateElement(XmlElementText.ATTACHED_FILE_SIZE);
                    subNode.InnerText = picSize.ToString();
                    attachNode.AppendChild(subNode);
                    // Add file data node.
                    subNode = xDoc.CreateElement(XmlElementText.ATTACHED_FILE_DATA);
                    subNode.InnerText = picBase64;
                    attachNode.AppendChild(subNode);
                    docNode.AppendChild(attachNode);
                }
            }
            catch (Exception ex)
            {
                // Same wrapping as above: the original message plus the writing-error phrase.
                throw new Exception(ex.Message + ErrorPhraseText.FILE_WRITING_ERROR);
            }

            try
            {
                // Save file.
                xDoc.Save(saveFilename);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + ErrorPhraseText.FILE_SAVING_ERROR);
            }
        }

        /// <summary>
        /// Loads a file written by EncryptXmlStringAndSave. It checks the header, verifies the
        /// stored MD5 against the trimmed ciphertext, decrypts with key and iv and, when isGallery
        /// is set, checks and strips the trailing gallery marker. A wrong header throws Exception,
        /// a hash mismatch Md5VerifyFailedException and a wrong marker GalleryTypeWrongException.
        /// </summary>
        public static string GetDecryptedStringFromXml(string filename, string fileHeaderString, string rootElementName, string key, byte[] iv, bool isGallery = false, bool isUserGallery = false)
        {
            XmlDocument xDoc = new XmlDocument();

            try
            {
                // Load failures such as a missing file or malformed XML are wrapped with the
                // loading phrase; only the message text survives.
                xDoc.Load(filename);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message + ErrorPhraseText.FILE_LOADING_ERROR);
            }
            // The header is trimmed and then compared exactly, so whitespace around it in the file
            // is tolerated but case is not.
            if (!xDoc[rootElementName][XmlElementText.FILE_HEADER_STRING].InnerText.Trim().Equals(fileHeaderString))
            {
                throw new Exception(ErrorPhraseText.FILE_CATEGORY_EXCEPTION);
            }
            else
            {
                var storedMd5 = xDoc[rootElementName][XmlElementText.FILE_VERIFY_CODE].InnerText.Trim();
                string encryptedString = xDoc[rootElementName][XmlElementText.XML_ENCRYPTED_STRING].InnerText.Trim();
                // The hash is taken over the stored ciphertext before decryption, so altered or
                // truncated text is caught without attempting to decrypt.
                string md5Code = Md5Crypter.MD5OfStringUTF8(encryptedString);
                if (!storedMd5.Equals(md5Code))
                    throw new Md5VerifyFailedException(ErrorPhraseText.FILE_VERIFIED_FAILED_EXCEPTION);

                AesCrypter aesCrypter = new AesCrypter(key, iv);

                // A wrong key or IV is not caught by the hash check above, which covers only the
                // stored ciphertext.
                string xmlString = aesCrypter.Decrypt(encryptedString);

                string plainString = xmlString;
                if (isGallery)
                {
                    // The marker is read as the last three characters; for a decrypted string of
                    // length 10 that is the substring from index 7. A string shorter than three
                    // characters makes Substring throw ArgumentOutOfRangeException.
                    string s = xmlString.Substring(xmlString.Length - 3);
                    // The expected marker follows isUserGallery as in the writer; opening a
                    // user-gallery file as a system gallery, or the reverse, throws
                    // GalleryTypeWrongException naming the expected type and the file.
                    if (isUserGallery)
                    {
                        if (!s.Equals(PresetFileHeaderString.USER_GALLERY))
                            throw new GalleryTypeWrongException(GalleryTypeWrongType.User, filename, "");
                    }
                    else
                    {
                        if (!s.Equals(PresetFileHeaderString.GALLERY))
                            throw new GalleryTypeWrongException(GalleryTypeWrongType.System, filename, "");
                    }

                    // Dropping the same three characters gives back the text as it was before the
                    // marker was appended, apart from the Trim applied on writing.
                    plainString = xmlString.Substring(0, xmlString.Length - 3);
                }

                return plainString;
            }                
        }

        /// <summary>
        /// Loads a file written by EncryptXmlStringsAndSave: checks the header, reads version id
        /// and model type, then verifies and decrypts the main string and each diagram. It then
        /// rebuilds scale, optional formula, alternatives and experts into the out parameters and
        /// returns the decrypted main string. Any failed check throws, so the caller gets either
        /// every out value or an exception.
        /// </summary>
        public static string GetDecryptedStringsFromXml(string filename, string fileHeaderString, string rootElementName, 
            string key, byte[] iv, out string versionId, out ProjectType modelType, out List<VelsabexNetworkDiagram>networks, out List<Expert>experts, out PairwiseScale pairwiseScale, out CtrlCriteriaIntegerFormula formula, out List<AlternativeCluster> alternatives)
        {
            XmlDocument xDoc = new XmlDocument();

            string resultString;

            try
            {
                xDoc.Load(filename);
            }
            catch (Exception ex)
            {
                // Load failures are wrapped with the project-loading phrase; only the message text
                // survives.
                throw new Exception(ex.Message + ErrorPhraseText.PROJECT_LOADING_ERROR);
            }
            if (!xDoc[rootElementName][XmlElementText.FILE_HEADER_STRING].InnerText.Trim().Equals(fileHeaderString))
            {
                throw new Exception(ErrorPhraseText.PROJECT_CATEGORY_EXCEPTION);
            }
            else
            {
                try
                {
                    // A file without a version element gets a fresh GUID, because the lookup
                    // returns null and the InnerText access throws into the catch.
                    versionId = xDoc[rootElementName][XmlElementText.FILE_VERSION_ID].InnerText.Trim();
                }
                catch
                {
                    versionId = Guid.NewGuid().ToString();
                }

                try
                {
                    // Text matching none of the constants, such as an empty element, is read as
                    // KPI_ONLY; a missing element throws Md5VerifyFailedException with the
                    // project-type phrase.
                    var modelTypeText = xDoc[rootElementName][XmlElementText.FILE_MODEL_TYPE].InnerText.Trim();
                    if (modelTypeText.Equals(XmlElementText.FILE_MODEL_TYPE_VALUE_NO_TYPE))
                    {
                        modelType = ProjectType.NO_TYPE;
                    }
                    else if (modelTypeText.Equals(XmlElementText.FILE_MODEL_TYPE_VALUE_VELSABEX_ONLY))
                    {
                        modelType = ProjectType.VELSABEX_ONLY;
                    }
                    else if (modelTypeText.Equals(XmlElementText.FILE_MODEL_TYPE_VALUE_VELSABEX_KPI_MIXED))
                    {
                        modelType = ProjectType.VELSABEX_KPI;
                    }
                    else if (modelTypeText.Equals(XmlElementText.FILE_MODEL_TYPE_VALUE_KPI_ONLY))
                    {
                        modelType = ProjectType.KPI_ONLY;
                    }
                    else
                    {
                        modelType = ProjectType.KPI_ONLY;
                    }
                }
                catch
                {
                    throw new Md5VerifyFailedException(ErrorPhraseText.PROJECT_TYPE_EXCEPTION);
                }

                // Only the main string's hash is checked here; each diagram is checked in the loop
                // below against its own attribute.
                var storedMd5 = xDoc[rootElementName][XmlElementText.MODEL_VERIFY_CODE].InnerText.Trim();
                string encryptedString = xDoc[rootElementName][XmlElementText.MODEL_ENCRYPTED_STRING].InnerText.Trim();
                string md5Code = Md5Crypter.MD5OfStringUTF8(encryptedString);
                if (!storedMd5.Equals(md5Code))
                    throw new Md5VerifyFailedException(ErrorPhraseText.PROJECT_VERIFIED_FAILED_EXCEPTION);

                AesCrypter aesCrypter = new AesCrypter(key, iv);

                resultString = aesCrypter.Decrypt(encryptedString);

                networks = new List<VelsabexNetworkDiagram>();

                // The writer always emits this container, possibly empty, so an empty one simply
                // yields an empty list.
                XmlElement networksNode = xDoc[rootElementName][XmlElementText.NETWORK_ENCRYPTED_STRING];
                if (networksNode == null)
                {
                    throw new Md5VerifyFailedException(ErrorPhraseText.NETWORK_CATEGORY_EXCEPTION);
                }

                // Children are cast to XmlElement, so a non-element child such as a comment makes
                // the loop throw InvalidCastException.
                foreach (XmlElement localNode in networksNode.ChildNodes)
                {
                    string id = localNode.GetAttribute(XmlElementText.NETWORK_ENCRYPTED_STRING_ITEM_ITEM);
                    string md5 = localNode.GetAttribute(XmlElementText.FILE_VERIFY_CODE);
                    string innerDiagramString = localNode.InnerText.Trim();
                    // Each diagram is hashed before decryption, and one mismatch aborts the whole
                    // load instead of skipping that diagram.
                    string diagramMd5Code = Md5Crypter.MD5OfStringUTF8(innerDiagramString);
                    if (!md5.Equals(diagramMd5Code))
                        throw new Md5VerifyFailedException(ErrorPhraseText.NETWORK_CATEGORY_EXCEPTION);

                    string xmlString = aesCrypter.Decrypt(innerDiagramString);
                    // The criterion id from the attribute is paired again with the decrypted
                    // diagram data.
                    networks.Add(new VelsabexNetworkDiagram(id, xmlString));
                }
            }

            XmlNode rootNode = xDoc[rootElementName];
            // The remaining parts carry no hashes; the scales element must be present, since its
            // attributes are read unconditionally.
            pairwiseScale = new PairwiseScale();
            XmlElement docNode = rootNode[XmlElementText.JUDGEMENT_SCALES];
            string scaleName = docNode.GetAttribute(XmlElementText.JUDGEMENT_SCALES_SCALE_NAME);
            string eqScale = docNode.GetAttribute(XmlElementText.JUDGEMENT_SCALES_EQUAL_SCALE);
            string scaleValues = docNode.GetAttribute(XmlElementText.JUDGEMENT_SCALES_SCALE_VALUES);
            // An absent attribute gives an empty string, which Convert.ToBoolean rejects with
            // FormatException.
            bool isReciprocal = Convert.ToBoolean(docNode.GetAttribute(XmlElementText.JUDGEMENT_SCALES_SCALE_IS_RECOPROCAL));

            string typeStr;
            try
            {
                typeStr = docNode.GetAttribute(XmlElementText.JUDGEMENT_SCALES_SCALE_TYPE);
            }
            catch
            {
                typeStr = XmlElementText.JUDGEMENT_SCALES_SCALE_TYPE_EQUAL;
            }
            // EQUAL is the default; each check below can replace it, and text matching none of
            // them, including an absent attribute read as an empty string, stays EQUAL.
            ScaleType scaleType = ScaleType.EQUAL;
            if (typeStr.Trim().Equals(XmlElementText.JUDGEMENT_SCALES_SCALE_TYPE_GENERAL))
            {
                scaleType = ScaleType.GENERAL;
            }
            if (typeStr.Trim().Equals(XmlElementText.JUDGEMENT_SCALES_SCALE_TYPE_GENERAL_NEGATIVE))
            {
                scaleType = ScaleType.GENERAL_NEGATIVE;
            }
            if (typeStr.Trim().Equals(XmlElementText.JUDGEMENT_SCALES_SCALE_TYPE_BRITEREL_NET_8))
            {
                scaleType = ScaleType.BRITEREL_NET_8;
            }

            pairwiseScale.ScaleName = scaleName;
            pairwiseScale.IsReciprocal = isReciprocal;
            pairwiseScale.EqualScaleString = eqScale;
            pairwiseScale.ScalesValueString = scaleValues;
            pairwiseScale.TypeOfScale = scaleType;

            List<VariableOfFormula> varList = new List<VariableOfFormula>();
            XmlElement formulaNode = rootNode[XmlElementText.CTRL_FORMULA];
            // formula stays null when the file has no formula element, as for a null formula on
            // write.
            formula = null;
            if (formulaNode != null)
            {
                string fName = formulaNode.GetAttribute(XmlElementText.CTRL_FORMULA_BASE_FORMULA);
                string fullFormula = formulaNode.GetAttribute(XmlElementText.CTRL_FORMULA_FULL_FORMULA);
                if (fName == null || fullFormula == null)
                    throw new Exception("Unsupported '<" + XmlElementText.CTRL_FORMULA + ">' format in formula!");

                if (formulaNode.ChildNodes == null || formulaNode.ChildNodes.Count <= 0)
                    throw new Exception("Unsupported '<" + XmlElementText.CTRL_VARIABLE + ">' format in formula!");

                // The first child is taken as the variable container; the writer puts exactly one
                // child there.
                XmlNode varNode = formulaNode.ChildNodes[0];
                if (varNode.ChildNodes == null || varNode.ChildNodes.Count <= 0)
                    throw new Exception("Unsupported '<" + XmlElementText.CTRL_VARIABLE_IN_FORMULA + ">' format in formula!");

                foreach (XmlNode variableInFormula in varNode.ChildNodes)
                {
                    string vName = variableInFormula.Attributes[XmlElementText.CTRL_VARIABLE_IN_FORMULA_NAME].Value;
                    string vID = variableInFormula.Attributes[XmlElementText.CTRL_VARIABLE_IN_FORMULA_ID].Value;
                    if (vName == null || vID == null)
                        throw new Exception("Unsupported '<" + XmlElementText.CTRL_VARIABLE_IN_FORMULA + ">' format in formula!");
                    // Values start at 0, since only names and element ids are stored.
                    VariableOfFormula v = new VariableOfFormula(vName, vID, 0d);
                    varList.Add(v);
                }
                formula = new CtrlCriteriaIntegerFormula(fName, fullFormula, varList);
            }

            // Without an alternatives element the out list is empty rather than null.
            List<AlternativeCluster> altList = new List<AlternativeCluster>();

            XmlElement alternativesNode = rootNode[XmlElementText.ALTERNATIVES];
            if (alternativesNode != null)
            {
                if (alternativesNode.ChildNodes == null)
                    throw new Exception("Unsupported '<" + XmlElementText.ALTERNATIVES + ">' format in alternative list!");

                XmlNodeList clusterList = alternativesNode.ChildNodes;
                foreach (XmlNode item in clusterList)
                {
                    // Children without attributes, such as text nodes, are skipped.
                    if (item != null && item.Attributes != null)
                    {
                        string netId = item.Attributes[XmlElementText.ALTERNATIVES_ITEM_NETWOEK_ID].Value;
                        if (netId == null)
                            throw new Exception("Unsupported '<" + XmlElementText.ALTERNATIVES_ITEM_NETWOEK_ID + ">' format in alternative list!");

                        string clusterId = item.Attributes[XmlElementText.ALTERNATIVES_ITEM_CLUSTER_ID].Value;
                        if (clusterId == null)
                            throw new Exception("Unsupported '<" + XmlElementText.ALTERNATIVES_ITEM_CLUSTER_ID + ">' format in alternative list!");

                        string clusterName = item.Attributes[XmlElementText.ALTERNATIVES_ITEM_CLUSTER_NAME].Value;
                        if (clusterName == null)
                            throw new Exception("Unsupported '<" + XmlElementText.ALTERNATIVES_ITEM_CLUSTER_NAME + ">' format in alternative list!");

                        List<string> nodeIds = new List<string>();
                        // Each child of a cluster is read as a node-id element carrying its id in
                        // an attribute of the same name.
                        foreach (XmlNode node in item)
                        {
                            if (node != null)
                            {
                                string nodeString = node.Attributes[XmlElementText.ALTERNATIVES_ITEM_NODE].Value;
                                if (nodeString == null)
                                    throw new Exception("Unsupported '<" + XmlElementText.ALTERNATIVES_ITEM_NODE + ">' format in alternative list!");
                                nodeIds.Add(nodeString);
                            }
                        }

                        // Constructor order is cluster id, name, network id, node ids, unlike the
                        // attribute order in the file.
                        AlternativeCluster alternativeItem = new AlternativeCluster(clusterId, clusterName, netId, nodeIds);
                        altList.Add(alternativeItem);
                    }
                }
            }

            alternatives = altList;

            XmlElement expertsNode = rootNode[XmlElementText.EXPERT_ITEM];
            experts = new List<Expert>();
            
            // Each child goes to Expert.Read on a new Expert, the counterpart of Expert.Write in
            // the writer; the experts element must be present.
            foreach (XmlElement localNode in expertsNode)
            {
                var expert = new Expert();
                expert.Read(localNode);
                experts.Add(expert);
            }

            // Only the decrypted main string is returned; everything else comes back through the
            // out parameters.
            return resultString;
        }

    }
}
