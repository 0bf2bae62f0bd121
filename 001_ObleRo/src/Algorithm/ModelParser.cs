/*
 * Turns a saved model, given as an XML string or a UTF-8 file path, into a VelsabexModel of
 * control-layer elements, control-layer connections and networks made of clusters, nodes and
 * lines. The constructor reads and parses the input, gathers every read or parse error, and throws
 * them together, so an instance exists only after parsing reports no errors. CheckAll, or
 * CheckControlLayer followed by CheckNetworkLayer, then validates the model and writes derived
 * data into it: control layers, the control tree, absorbed sets, in-counts and each network's
 * structure type. GenMatrices reads that derived data, so it gives full results only after the
 * checks have passed. All methods share and change the single model object in _velsabexModelData.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ObleRo.Common;
using ObleRo.DataStructure;
using ObleRo.Exceptions;
using ObleRo.JudgementMatrix;
using ObleRo.Utilities;

namespace ObleRo.Algorithm
{
    /// <summary>
    /// The class of the parser of the model.
    /// </summary>
    public class ModelParser
    {
        #region Field

        /// <summary>
        /// The one model instance that parsing fills and that the checks and matrix generation read
        /// and change in place. It is created once, in the constructor, and never replaced.
        /// </summary>
        private VelsabexModel _velsabexModelData;
        /// <summary>
        /// Read only in CheckControlLayer. There, a missing goal or a goal with no type 202
        /// elements counts as an error only when this is ProjectType.Ahp; other project types let
        /// those layouts pass.
        /// </summary>
        private ProjectType _modelType;
        /// <summary>
        /// The XML text being parsed: the constructor argument itself, or the file contents when
        /// fromFile is set. It stays null after a failed file read, and that skips parsing
        /// entirely.
        /// </summary>
        private string _modelString;

        /// <summary>
        /// Upper bound on goal plus type 202 elements in the control layer, checked in
        /// CheckControlLayer. Going over it gives an ErrorType.NoFree error, not ErrorType.Error,
        /// and the check carries on. The constructor always overwrites this and the three limits
        /// below, so these initial values only match the parameter defaults.
        /// </summary>
        private int _maxElementNumberOfCtrlLayer = 18;
        /// <summary>
        /// Upper bound on the number of elements in the last control layer, each of which selects
        /// one network to check. CheckAll compares it with that layer's count and reports
        /// ErrorType.NoFree when it is exceeded.
        /// </summary>
        private int _maxNetworkNumber = 2;
        /// <summary>
        /// Upper bound on the number of nodes in one network, counted over the network's flat Nodes
        /// list in CheckNetworkLayer.
        /// </summary>
        private int _maxElementNumberOfNetwork = 18;
        private int _maxExpertNumber = 2;

        #endregion Field

        #region Property

        /// <summary>
        /// The model data of the parsing result.
        /// </summary>
        public VelsabexModel VelsabexModelData
        {
            // Returns the live model object. Later calls to the check methods change it, and
            // callers holding this reference see those changes.
            get { return _velsabexModelData; }
        }

        #endregion Property

        #region Method

        /// <summary>
        /// The constructor of the class of the parser of the model.
        /// </summary>
        /// <param name="modelType">The type of the model.</param>
        /// <param name="modelString">The string of the model.</param>
        /// <param name="fromFile">Whether the model string is a file path.</param>
        /// <param name="maxElementNumberOfCtrlLayer">The max number of the elements in the control layer. Default: 18.</param>
        /// <param name="maxNetworkNumber">The max number of the networks. Default: 2.</param>
        /// <param name="maxElementNumberOfNetwork">The max number of the elements in the networks. Default: 18.</param>
        /// <param name="maxExpertNumber">The max number of the experts. Default: 2.</param>
        public ModelParser(ProjectType modelType, string modelString, bool fromFile = false, int maxElementNumberOfCtrlLayer = 18, int maxNetworkNumber = 2, int maxElementNumberOfNetwork = 18, int maxExpertNumber = 2)
        {
            // All parse and read errors are gathered and thrown together as one
            // VelsabexModelParseException. The constructor either completes with a parsed model or
            // throws.
            _velsabexModelData = new VelsabexModel();
            // Collects errors from both the file read and the XML parse, so one exception can
            // carry either kind.
            List<CheckErrorOfModel> errorList = new List<CheckErrorOfModel>();

            // The limits are stored first because only the check methods use them and parsing does
            // not depend on them.
            _maxElementNumberOfCtrlLayer = maxElementNumberOfCtrlLayer;
            _maxNetworkNumber = maxNetworkNumber;
            _maxElementNumberOfNetwork = maxElementNumberOfNetwork;
            _maxExpertNumber = maxExpertNumber;

            _modelType = modelType;

            if (fromFile)
            {
                #region 读取文件
                try
                {
                    // The whole file is read into memory as UTF-8 before any parsing starts. The
                    // using block closes the reader even when reading fails.
                    using (StreamReader file = new StreamReader(modelString, Encoding.UTF8))
                    {
                        _modelString = file.ReadToEnd();
                    }
                }
                catch (Exception)
                {
                    // Any exception from opening or reading the file, such as a missing file, a
                    // bad path or a denied read, becomes one error whose message includes the
                    // given path. Setting _modelString to null below is what stops the parse step
                    // from running on nothing.
                    CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.FailedToReadFile + modelString + Const.PleaseCheckFileExistence, ErrorType.Error);
                    errorList.Add(error);
                    _modelString = null;
                }
                #endregion 读取文件
            }
            else
            {
                _modelString = modelString;
            }

            // Parsing runs only when text is available. A failed read therefore ends with exactly
            // one error and an empty model.
            if (_modelString != null)
            {
                #region 解析模型数据
                // ReadDataFromXml returns either an empty list or a list with exactly one error,
                // because it stops at the first failure. The null test is only a guard on that
                // result.
                var temp = ParseModelData();
                if (temp != null)
                {
                    foreach (var item in temp)
                    {
                        errorList.Add(item);
                    }
                }
                // This runs even when parsing reported an error, and it takes every default: the
                // AhpWithFormula structure with no expression. So the setting it produces depends
                // only on the state of ControlLayers at this point.
                SetCtrlSettingData();
                #endregion 解析模型数据
            }

            if (errorList.Count > 0)
            {
                // The model is never exposed when any error exists, because the constructor exits
                // by throwing and the caller gets no instance.
                throw new VelsabexModelParseException(errorList);
            }
        }

        /// <summary>
        /// Set the control setting data.
        /// </summary>
        /// <param name="ctrlType">The control layer structure type. Default: WithFormula.</param>
        /// <param name="ctrlCalcExpress">The calculation formula assigned for the scoring type "WithFormula" of the control layer alternative schemes. Default: null.</param>
        /// <param name="ctrlCalcArgs">The list of the calculation arguments assigned for the scoring type "WithFormula" of the control layer alternative schemes. Default: null.</param>
        /// <param name="ctrlSettingData">The setting information of the control layer. Default: null.</param>
        private void SetCtrlSettingData(ControlStructureType ctrlType = ControlStructureType.AhpWithFormula, string ctrlCalcExpress = null, List<double> ctrlCalcArgs = null, ControlSetting ctrlSettingData = null)
        {
            // With WeightdFormula the given setting object is stored as it is, including null, and
            // no default expression is filled in.
            if (ctrlType == ControlStructureType.WeightdFormula)
            {
                _velsabexModelData.ControlSettingData = ctrlSettingData;
            }
            else
            {
                // With no expression given, a fresh setting that uses
                // PluginConfig.DefaultExpression is built only when ControlLayers is null or holds
                // exactly one layer. With two or more layers, the existing ControlSettingData is
                // left as it was.
                if (ctrlCalcExpress == null)
                {
                    if (_velsabexModelData.ControlLayers == null)
                    {
                        _velsabexModelData.ControlSettingData = new ControlSetting();
                        _velsabexModelData.ControlSettingData.ControlStructure = ctrlType;
                        _velsabexModelData.ControlSettingData.CalcExpression = PluginConfig.DefaultExpression;
                    }
                    else
                    {
                        if (_velsabexModelData.ControlLayers.Count == 1)
                        {
                            _velsabexModelData.ControlSettingData = new ControlSetting();
                            _velsabexModelData.ControlSettingData.ControlStructure = ctrlType;
                            _velsabexModelData.ControlSettingData.CalcExpression = PluginConfig.DefaultExpression;
                        }
                    }
                }
                else
                {
                    // When an expression is given, the setting is always replaced, and the
                    // expression and argument list are stored by reference together.
                    _velsabexModelData.ControlSettingData = new ControlSetting();
                    _velsabexModelData.ControlSettingData.ControlStructure = ctrlType;
                    _velsabexModelData.ControlSettingData.CalcExpression = ctrlCalcExpress;
                    _velsabexModelData.ControlSettingData.CalcArgs = ctrlCalcArgs;
                }
            }
        }

        /// <summary>
        /// Parse the model.
        /// </summary>
        /// <returns>Error information.</returns>
        private List<CheckErrorOfModel> ParseModelData()
        {
            // 读取模型保存的数据
            return ReadDataFromXml(_modelString);
        }
        /// <summary>
        /// Load the data from the XML string.
        /// </summary>
        /// <param name="xmlString">The string of the XML.</param>
        private List<CheckErrorOfModel> ReadDataFromXml(string xmlString)
        {
            // Every failure below adds one error and returns right away. The list that comes back
            // is therefore empty on success and holds one entry otherwise, and whatever was added
            // to the model before the failure stays in it.
            List<CheckErrorOfModel> errorList = new List<CheckErrorOfModel>();
            System.Xml.XmlDocument xmlDocument = new System.Xml.XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities that the document
            // refers to. Input that relies on them then fails to load and lands in the catch
            // below.
            xmlDocument.XmlResolver = null;

            try
            {
                // Malformed XML or a null string makes LoadXml throw. Both cases are reported as
                // the same string-format error.
                xmlDocument.LoadXml(xmlString);
            }
            catch (Exception)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.FailedToParseString + Const.PleaseCheckStringFormat, ErrorType.Error);
                errorList.Add(error);
                return errorList;
            }

            string rootProject;
            try
            {
                // The XmlNode indexer returns null for a missing child, so a missing Root or
                // RootProject element throws NullReferenceException on InnerText. The catch turns
                // that into the root-not-found error.
                rootProject = xmlDocument[Const.Root][Const.RootProject].InnerText.Trim();
            }
            catch (Exception)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.FailedToFindTheRoot, ErrorType.Error);
                errorList.Add(error);
                return errorList;
            }

            // The trimmed text must match RootProjectValue exactly, with an ordinal,
            // case-sensitive comparison. For example, the same value with different letter case is
            // rejected as an unsupported project.
            if (rootProject == null || !rootProject.Equals(Const.RootProjectValue))
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.NotSupportedProject, ErrorType.Error);
                errorList.Add(error);
                return errorList;
            }

            // 获取控制层元素列表
            System.Xml.XmlElement ctrlLayerElements;
            try
            {
                // If BottomData is missing, the chained indexer throws and the catch runs. If only
                // CtrlLayerElements is missing, the indexer returns null and the check below runs
                // instead. Both cases give the same CtrlLayerIsEmpty error.
                ctrlLayerElements = xmlDocument[Const.Root][Const.BottomData][Const.CtrlLayerElements];
            }
            catch (Exception)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.CtrlLayerIsEmpty, ErrorType.Error);
                errorList.Add(error);
                return errorList;
            }

            if (ctrlLayerElements == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.CtrlLayerIsEmpty, ErrorType.Error);
                errorList.Add(error);
                return errorList;
            }

            // 获取控制层连接列表
            System.Xml.XmlElement ctrlLayerConnections;
            try
            {
                // Same two-step lookup as for the elements: a missing BottomData throws, and a
                // missing connections element returns null. Both cases report
                // Const.NetworkLayerIsEmpty.
                ctrlLayerConnections = xmlDocument[Const.Root][Const.BottomData][Const.CtrlLayerConnections];
            }
            catch (Exception)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.NetworkLayerIsEmpty, ErrorType.Error);
                errorList.Add(error);
                return errorList;
            }

            if (ctrlLayerConnections == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.NetworkLayerIsEmpty, ErrorType.Error);
                errorList.Add(error);
                return errorList;
            }

            // 获取网络层列表
            System.Xml.XmlElement networkLayer;
            try
            {
                // The network layer sits directly under Root, not under BottomData, so it can
                // exist even when BottomData does not.
                networkLayer = xmlDocument[Const.Root][Const.NetworkLayer];
            }
            catch (Exception)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.NetworkLayerIsEmpty, ErrorType.Error);
                errorList.Add(error);
                return errorList;
            }

            if (networkLayer == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.NetworkLayerIsEmpty, ErrorType.Error);
                errorList.Add(error);
                return errorList;
            }

            try
            {
                // The foreach casts every child node to XmlElement. A comment or text child
                // therefore throws InvalidCastException, and the whole element list is reported as
                // one parse error. Elements already added to CtrlLayerElements remain there.
                foreach (System.Xml.XmlElement element in ctrlLayerElements.ChildNodes)
                {
                    // GetAttribute returns an empty string, not null, when an attribute is absent.
                    // Text, short text and remark may be missing without harm, but a missing
                    // ShapeType or Order reaches Convert.ToInt32 as an empty string, which throws
                    // FormatException.
                    string id = element.GetAttribute(Const.Id);
                    string shapeType = element.GetAttribute(Const.ShapeType);
                    string text = element.GetAttribute(Const.Title);
                    string shortText = element.GetAttribute(Const.ShortTitle);
                    string remark = element.GetAttribute(Const.Remark);
                    string order = element.GetAttribute(Const.Order);

                    ModelElement modelElement = new ModelElement();
                    modelElement.Id = id;
                    // Parsed with the invariant culture, so for example "201" gives 201 on any
                    // machine, while "201.0" or an empty value throws and aborts the element list.
                    modelElement.TypeNumber = Convert.ToInt32(shapeType, CultureInfo.InvariantCulture);
                    modelElement.MainText = text;
                    modelElement.ShortText = shortText;
                    modelElement.Comment = remark;
                    modelElement.SortIndex = Convert.ToInt32(order, CultureInfo.InvariantCulture);
                    // A null ElementsOfCluster marks a control-layer element. Network clusters
                    // below get a list instead, and CheckNetworkLayer uses that difference to
                    // report empty clusters.
                    modelElement.ElementsOfCluster = null;
                    // Elements keep document order. Later lookups that scan CtrlLayerElements,
                    // such as choosing the goal or the first type 202 element, depend on this
                    // order.
                    _velsabexModelData.CtrlLayerElements.Add(modelElement);

                    // Type 201 marks the goal wherever it appears in this class. If several type
                    // 201 elements exist, the last one in document order wins here, and
                    // CheckControlLayer reports the wrong goal count separately.
                    if (modelElement.TypeNumber == 201) //如果发现目标，则保存目标
                    {
                        _velsabexModelData.GoalId = id;
                        _velsabexModelData.GoalText = text;
                    }
                }
            }
            catch (Exception)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.ErrorInParse + Const.CtrlLayerElement, ErrorType.Error);
                errorList.Add(error);
                return errorList;
            }

            try
            {
                // Connection endpoints are stored only as id strings. Nothing here checks that
                // they name existing elements; GetConnectionSourceAndTargetElement resolves them
                // later and yields null for unknown ids.
                foreach (System.Xml.XmlElement connection in ctrlLayerConnections.ChildNodes)
                {
                    string id = connection.GetAttribute(Const.Id);
                    string typeNumber = connection.GetAttribute(Const.ShapeType);
                    string text = connection.GetAttribute(Const.ConnectionTitle);
                    string sourceElementId = connection.GetAttribute(Const.SourceElementId);
                    string targetElementId = connection.GetAttribute(Const.TargetElementId);

                    // Control-layer connections reuse ModelConnection, the same type as network
                    // lines, and their TypeNumber also comes from the ShapeType attribute.
                    ModelConnection modelConnection = new ModelConnection();
                    modelConnection.Id = id;
                    modelConnection.TypeNumber = Convert.ToInt32(typeNumber, CultureInfo.InvariantCulture);
                    modelConnection.Text = text;
                    modelConnection.SourceElementId = sourceElementId;
                    modelConnection.TargetElementId = targetElementId;
                    _velsabexModelData.CtrlLayerConnections.Add(modelConnection);
                }
            }
            catch (Exception)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.ErrorInParse + Const.CtrlLayerConnection, ErrorType.Error);
                errorList.Add(error);
                return errorList;
            }

            try
            {
                // Each child of the network layer is one network. A failure in any network stops
                // parsing, and networks already added to the model stay in it.
                foreach (System.Xml.XmlElement networkElement in networkLayer.ChildNodes)
                {
                    try
                    {
                        // A network must have exactly two children, one shape layer and one line
                        // layer. Any other child count is rejected before the names are compared.
                        if (networkElement.ChildNodes.Count != 2)
                        {
                            CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.ErrorInParse + Const.Network, ErrorType.Error);
                            errorList.Add(error);
                            return errorList;
                        }

                        System.Xml.XmlNode networkLineLayer;
                        System.Xml.XmlNode networkShapeLayer;

                        // The two children may come in either order. Names are compared after
                        // trimming and must match exactly. For example, two shape layers and no
                        // line layer fall through to the error branch.
                        if (networkElement.ChildNodes[0].Name.Trim().Equals(Const.NetworkShapeLayer) && networkElement.ChildNodes[1].Name.Trim().Equals(Const.NetworkLineLayer))
                        {
                            networkShapeLayer = networkElement.ChildNodes[0];
                            networkLineLayer = networkElement.ChildNodes[1];
                        }
                        else if (networkElement.ChildNodes[1].Name.Trim().Equals(Const.NetworkShapeLayer) && networkElement.ChildNodes[0].Name.Trim().Equals(Const.NetworkLineLayer))
                        {
                            networkShapeLayer = networkElement.ChildNodes[1];
                            networkLineLayer = networkElement.ChildNodes[0];
                        }
                        else
                        {
                            CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.ErrorInParse + Const.Network, ErrorType.Error);
                            errorList.Add(error);
                            return errorList;
                        }

                        // Both references come from ChildNodes indexing inside the two branches
                        // above. This test is a last guard before they are used.
                        if (networkLineLayer == null || networkShapeLayer == null)
                        {
                            CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.ErrorInParse + Const.Network, ErrorType.Error);
                            errorList.Add(error);
                            return errorList;
                        }

                        VelsabexNetwork velsabexNetwork = new VelsabexNetwork();
                        // The CtrlCriterion attribute ties the network to a control-layer element
                        // id, or to an empty string when it is absent. CheckNetworkLayer finds
                        // networks by this id, and GenMatrices copies that element's SortIndex
                        // onto the network.
                        string ctrlCriterion = networkElement.GetAttribute(Const.CtrlCriterion);
                        velsabexNetwork.CtrlCriterionId = ctrlCriterion;

                        // Each shape-layer child is a cluster, and each cluster's children are its
                        // nodes. Both levels need integer ShapeType and Order attributes.
                        foreach (System.Xml.XmlElement cluster in networkShapeLayer.ChildNodes)
                        {
                            string id = cluster.GetAttribute(Const.Id);
                            string shapeType = cluster.GetAttribute(Const.ShapeType);
                            string text = cluster.GetAttribute(Const.Title);
                            string shortText = cluster.GetAttribute(Const.ShortTitle);
                            string remark = cluster.GetAttribute(Const.Remark);
                            string order = cluster.GetAttribute(Const.Order);

                            ModelElement modelElement = new ModelElement();
                            modelElement.Id = id;
                            modelElement.TypeNumber = Convert.ToInt32(shapeType, CultureInfo.InvariantCulture);
                            modelElement.MainText = text;
                            modelElement.ShortText = shortText;
                            modelElement.Comment = remark;
                            modelElement.SortIndex = Convert.ToInt32(order, CultureInfo.InvariantCulture);
                            //处理元素簇中的子元素
                            modelElement.ElementsOfCluster = new List<ModelElement>();
                            // A cluster with no child shapes keeps an empty list.
                            // CheckNetworkLayer later reports it as a cluster without elements.
                            foreach (System.Xml.XmlElement shape in cluster.ChildNodes)
                            {
                                string id2 = shape.GetAttribute(Const.Id);
                                string shapeType2 = shape.GetAttribute(Const.ShapeType);
                                string text2 = shape.GetAttribute(Const.Title);
                                string shortText2 = shape.GetAttribute(Const.ShortTitle);
                                string remark2 = shape.GetAttribute(Const.Remark);
                                string order2 = shape.GetAttribute(Const.Order);

                                ModelElement modelElement2 = new ModelElement();
                                modelElement2.Id = id2;
                                modelElement2.TypeNumber = Convert.ToInt32(shapeType2, CultureInfo.InvariantCulture);
                                modelElement2.MainText = text2;
                                modelElement2.ShortText = shortText2;
                                modelElement2.Comment = remark2;
                                modelElement2.SortIndex = Convert.ToInt32(order2, CultureInfo.InvariantCulture);
                                modelElement.ElementsOfCluster.Add(modelElement2);
                                // The same node object goes into both its cluster's list and the
                                // network's flat Nodes list. Absorbed sets and in-counts written
                                // through Nodes are therefore visible through the cluster as well.
                                velsabexNetwork.Nodes.Add(modelElement2);
                            }
                            // A cluster is appended only after all of its nodes parsed. A bad node
                            // therefore leaves the cluster out, while its earlier nodes are
                            // already in velsabexNetwork.Nodes, which is discarded together with
                            // the network.
                            velsabexNetwork.Clusters.Add(modelElement);
                        }

                        // Enumerating the XmlNode itself walks its child nodes, just as ChildNodes
                        // does for the shape layer.
                        foreach (System.Xml.XmlElement line in networkLineLayer)
                        {
                            string id = line.GetAttribute(Const.Id);
                            string typeNumber = line.GetAttribute(Const.ShapeType);
                            string text = line.GetAttribute(Const.ConnectionTitle);
                            string sourceElementId = line.GetAttribute(Const.SourceElementId);
                            string targetElementId = line.GetAttribute(Const.TargetElementId);

                            ModelConnection modelConnection = new ModelConnection();
                            modelConnection.Id = id;
                            modelConnection.TypeNumber = Convert.ToInt32(typeNumber, CultureInfo.InvariantCulture);
                            modelConnection.Text = text;
                            modelConnection.SourceElementId = sourceElementId;
                            modelConnection.TargetElementId = targetElementId;
                            velsabexNetwork.Connections.Add(modelConnection);
                        }
                        // A network joins the model only after all of its clusters and lines
                        // parsed. On failure, the partly built object is dropped.
                        _velsabexModelData.Networks.Add(velsabexNetwork);
                    }
                    catch (Exception)
                    {
                        // Any failure inside a single network, including a bad integer attribute,
                        // ends the whole parse with one network error.
                        CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.ErrorInParse + Const.Network, ErrorType.Error);
                        errorList.Add(error);
                        return errorList;
                    }
                }
            }
            catch (Exception)
            {
                // This outer catch covers exceptions raised by the outer loop itself, such as a
                // non-element child of the network layer that fails the XmlElement cast.
                CheckErrorOfModel error = new CheckErrorOfModel(null, null, Const.ErrorInParse + Const.Network, ErrorType.Error);
                errorList.Add(error);
                return errorList;
            }

            // Reached only when every section parsed, so the list is empty here.
            return errorList;
        }

        /// <summary>
        /// Get the count of the elements in the control layer.
        /// </summary>
        /// <param name="goalCount">Count of the goal element. Output.</param>
        /// <param name="ctrlCriterionCount">Count of the control criterion element. Output.</param>
        /// <returns>Count of the elements.</returns>
        private int GetControlLayerShapeCount(out int goalCount, out int ctrlCriterionCount)
        {
            // Only types 201 and 202 are counted, through the out parameters. Elements of any
            // other type do not count toward the control-layer limit or the goal count.
            int count = 0, goalC = 0, ctrlC = 0;

            foreach (var item in _velsabexModelData.CtrlLayerElements)
            {
                if (item.TypeNumber == 201)
                {
                    goalC++;
                }
                else if (item.TypeNumber == 202)
                {
                    ctrlC++;
                }
            }

            goalCount = goalC;
            ctrlCriterionCount = ctrlC;
            return count;
        }

        /// <summary>
        /// Get the source and target element of the connection.
        /// </summary>
        /// <param name="conn">The connection.</param>
        /// <param name="source">The source element of the connection. Output.</param>
        /// <param name="target">The target element of the connection. Output.</param>
        private void GetConnectionSourceAndTargetElement(ModelConnection conn, out ModelElement source, out ModelElement target)
        {
            // Both results start as null and stay null when no control-layer element has the
            // matching id. A connection whose source and target ids are equal gets the same
            // element in both.
            ModelElement s = null, t = null;

            foreach (ModelElement item in _velsabexModelData.CtrlLayerElements)
            {
                if (item.Id.Equals(conn.SourceElementId))
                {
                    s = item;
                }

                if (item.Id.Equals(conn.TargetElementId))
                {
                    t = item;
                }

                // The scan stops once both ends are found. Until then, a later element with a
                // duplicate id replaces an earlier match.
                if (s != null && t != null)
                {
                    break;
                }
            }

            source = s;
            target = t;
        }

        /// <summary>
        /// Get the children element in the iteration.
        /// </summary>
        /// <param name="iterationCtrlList">The control scheme list of the current iteration but not the first iteration.</param>
        /// <param name="upperConnections">The connection list of the upper iterations.</param>
        /// <param name="loopConnection">The first connection which makes the iteration as a loopback one.</param>
        /// <returns></returns>
        private List<CtrlNodeInfo> GetChildren(List<CtrlNodeInfo> iterationCtrlList, List<string> upperConnections, out string loopConnection)
        {
            // loopConnection is cleared first, so callers get null unless a loop is actually found
            // in this call.
            var childList = new List<CtrlNodeInfo>();
            loopConnection = null;

            foreach (var ctrlItem in iterationCtrlList)
            {
                // GetItemChildrenByShape also appends each connection it follows to
                // upperConnections. A connection used in this or any earlier iteration is
                // therefore not followed again, even when this method later returns null.
                List<CtrlNodeInfo> itemChildren = GetItemChildrenByShape(ctrlItem, upperConnections);

                bool isLoop = false;

                // A connection whose two ends are both children of the same parent means a sibling
                // links to a sibling. That is treated as a loop. For example, with G→A, G→B and
                // A→B, the children of G are [A, B], and A→B makes the method return null with
                // loopConnection set to A→B's id.
                foreach (var conn in _velsabexModelData.CtrlLayerConnections)
                {
                    bool isSourceIn = false;
                    bool isTargetIn = false;

                    foreach (var child in itemChildren)
                    {
                        if (conn.SourceElementId.Equals(child.Id))
                        {
                            isSourceIn = true;
                        }
                        if (conn.TargetElementId.Equals(child.Id))
                        {
                            isTargetIn = true;
                        }
                        if (isSourceIn && isTargetIn)
                        {
                            isLoop = true;
                            loopConnection = conn.Id;
                            break;
                        }
                    }
                }

                // Finding a loop under any frontier element discards all children gathered so far.
                // The caller then reports loopConnection. Because the connection loop above does
                // not stop at the first match, this is the last matching connection in list order.
                if (isLoop)
                {
                    return null;
                }

                // Children from different parents are merged without duplicates, in frontier order
                // and then connection order. For example, frontier [C1, C2], each pointing to X,
                // yields [X] once.
                foreach (var child in itemChildren)
                {
                    bool isChildInChildList = false;
                    foreach (var outChild in childList)
                    {
                        if (outChild.Id.Equals(child.Id))
                        {
                            isChildInChildList = true; break;
                        }
                    }

                    if (!isChildInChildList)
                    {
                        childList.Add(child);
                    }
                }
            }

            return childList;
        }

        /// <summary>
        /// Whether the element is a child of the "Choice of an alternative", specified for AHP.
        /// </summary>
        /// <param name="elementId">The Id of the element.</param>
        /// <returns>True or false.</returns>
        private bool IsAhpAlternativeElement(string elementId)
        {
            // Returns true exactly when no control-layer connection starts at this element. Any
            // outgoing connection adds its target to childrenList, and the list is never cleared.
            List<CtrlNodeInfo> childrenList = new List<CtrlNodeInfo>();
            List<string> upperList = new List<string>();

            // upperList is local and starts empty, so it only keeps the same connection id from
            // being counted twice within this one call.
            foreach (var conn in _velsabexModelData.CtrlLayerConnections)
            {
                if (conn.SourceElementId.Equals(elementId))
                {
                    GetConnectionSourceAndTargetElement(conn, out ModelElement source, out ModelElement target);

                    bool isIn = false;

                    foreach (var connInne in upperList)
                    {
                        if (conn.Id.Equals(connInne))
                        {
                            isIn = true; break;
                        }
                    }

                    if (!isIn)
                    {
                        if (conn.SourceElementId.Equals(elementId))
                        {
                            isIn = false;
                            foreach (var outNodeInfo in childrenList)
                            {
                                if (outNodeInfo.Id.Equals(conn.TargetElementId))
                                {
                                    isIn = true; break;
                                }
                            }
                            if (!isIn)
                            {
                                childrenList.Add(new CtrlNodeInfo(conn.TargetElementId, target.MainText));
                            }
                        }

                        upperList.Add(conn.Id);
                    }
                }
            }

            // An element with no outgoing connections is an end point of the control hierarchy,
            // and CheckControlLayer treats it as allowed to be reached from several layers.
            if (childrenList.Count <= 0)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Get children.
        /// </summary>
        /// <param name="shape">The parent node.</param>
        /// <param name="upperConnections">The connection list of the upper iterations.</param>
        /// <returns>The list of the children nodes.</returns>
        private List<CtrlNodeInfo> GetItemChildrenByShape(CtrlNodeInfo shape, List<string> upperConnections)
        {
            //返回的形状列表
            var retList = new List<CtrlNodeInfo>();

            //首先收集所有源节点是shapeId的连接
            foreach (var connection in _velsabexModelData.CtrlLayerConnections)
            {
                // Only connections that start at the given node are considered. Their targets
                // become the children, whatever type those targets have.
                if (connection.SourceElementId.Equals(shape.Id))
                {
                    // These placeholder objects are replaced by the out arguments. target ends up
                    // null when the target id names no control-layer element.
                    var source = new ModelElement();
                    var target = new ModelElement();
                    GetConnectionSourceAndTargetElement(connection, out source, out target);

                    bool isIn = false;
                    foreach (var upper in upperConnections)
                    {
                        if (connection.Id.Equals(upper))
                        {
                            isIn = true;
                            break;
                        }
                    }

                    // A connection already recorded in upperConnections was followed in an earlier
                    // iteration and is skipped. This is what keeps the walk in CheckControlLayer
                    // from following any edge twice.
                    if (!isIn)
                    {

                        //如果源节点是当前节点
                        if (connection.SourceElementId.Equals(shape.Id))
                        {
                            bool isIn2 = false;
                            foreach (var outNodeInfo in retList)
                            {
                                if (outNodeInfo.Id.Equals(connection.TargetElementId))
                                {
                                    isIn2 = true;
                                    break;
                                }
                            }
                            if (!isIn2)
                            {
                                retList.Add(new CtrlNodeInfo(connection.TargetElementId, target.MainText));
                            }
                        }
                        // The caller's list is changed here, so that list is the shared record of
                        // consumed edges across the whole walk.
                        upperConnections.Add(connection.Id);
                    }
                }
            }
            // Children are unique by id. For example, two parallel connections from the same node
            // to T give T once, but both connection ids are still recorded as consumed.
            return retList;
        }

        /// <summary>
        /// Whether the node is connected to the layer.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <param name="layer">The layer.</param>
        /// <returns>Whether the node is connected to the layer.</returns>
        private bool IsConnectedToLayerItem(CtrlNodeInfo node, List<CtrlNodeInfo> layer)
        {
            // Returns true when some connection between two type 201 or 202 elements joins the
            // node to any element of the layer, in either direction. Connections that touch other
            // element types are ignored.
            bool connected = false;

            foreach (var connection in _velsabexModelData.CtrlLayerConnections)
            {
                var source = new ModelElement();
                var target = new ModelElement();
                GetConnectionSourceAndTargetElement(connection, out source, out target);

                // GetConnectionSourceAndTargetElement yields null for an endpoint id it cannot
                // find, and this test reads TypeNumber from both results directly.
                if ((source.TypeNumber == 201 || source.TypeNumber == 202) && (target.TypeNumber == 201 || target.TypeNumber == 202))
                {
                    if (source.Id.Equals(node.Id))
                    {
                        foreach (var layItem in layer)
                        {
                            if (layItem.Id.Equals(target.Id))
                            {
                                connected = true;
                                break;
                            }
                        }
                    }
                    if (target.Id.Equals(node.Id))
                    {
                        foreach (var layItem in layer)
                        {
                            if (layItem.Id.Equals(source.Id))
                            {
                                connected = true;
                                break;
                            }
                        }
                    }

                    if (connected)
                    {
                        break;
                    }
                }
            }
            return connected;
        }

        #region Judgement Matrix

        /// <summary>
        /// Generate the judgement matrices.
        /// </summary>
        /// <param name="precise">The precise of the result weight value.</param>
        /// <returns>The list of the judgement matrix.</returns>
        public JudgementMatrices GenMatrices(MinimumChangePrecise precise)
        {
            // Needs ControlSettingData to be set, and for AhpWithFormula it also needs
            // ControlLayerTree. The network matrices use the absorbed sets that CheckNetworkLayer
            // computes, so results are complete only after the checks have run.
            JudgementMatrices jms = null;

            jms = new JudgementMatrices();

            // Control-layer matrices are produced only for the AhpWithFormula structure. Other
            // structures get only network matrices.
            if (_velsabexModelData.ControlSettingData.ControlStructure == ControlStructureType.AhpWithFormula)
            {
                // 生成控制层的判断矩阵
                {
                    // Each non-leaf tree node gets one matrix that compares its children. For
                    // example, a root with three children gives a 3-element matrix, while leaves
                    // give none.
                    var nodeList = _velsabexModelData.ControlLayerTree.GetAllNoLeafNode();
                    foreach (var parentNode in nodeList)
                    {
                        // 获取父节点的所有子节点
                        var childrenList = _velsabexModelData.ControlLayerTree.GetChildren(parentNode);
                        //对子节点列表进行排序
                        childrenList.Sort();

                        // 添加可以选择的子节点
                        List<string> eleList = new List<string>(childrenList.Count);
                        foreach (var item in childrenList)
                        {
                            eleList.Add(item.Element.Id);
                        }

                        // All matrices in this method use the power method with a tolerance of
                        // 0.00000001 and the caller's precision. A control matrix has no network
                        // id and no cluster id.
                        var jm = new JudgementMatrix.JudgementMatrix(null, parentNode.Element.Id, null, eleList, false,
                            MatrixType.Control, EmMethod.Power, 0.00000001, null, precise);
                        jms.ControlMatrices.Add(jm);
                    }
                }
            }

            // 按照控制准则的顺序更新网络的顺序
            foreach (var network in _velsabexModelData.Networks)
            {
                // Each network takes the SortIndex of the control element its CtrlCriterionId
                // names. A network whose id matches no element keeps the SortIndex it already had.
                foreach (var item in _velsabexModelData.CtrlLayerElements)
                {
                    if (item.Id.Equals(network.CtrlCriterionId))
                    {
                        network.SortIndex = item.SortIndex;
                        break;
                    }
                }
            }
            // Sorting the model's own Networks list in place fixes the order in which both matrix
            // passes below produce their results.
            _velsabexModelData.Networks.Sort();

            // 生成各个网络的判断矩阵
            foreach (var network in _velsabexModelData.Networks)
            {
                // Networks without clusters are skipped in both passes. NetworkClusterMatrices and
                // NetworkNodeMatrices therefore hold one entry per network that has clusters, in
                // the same order.
                if (network.Clusters.Count > 0)
                {
                    //按照节点簇的顺序排序
                    network.Clusters.Sort();

                    // 创建某一个方案层决策要素的网络的所有判断矩阵
                    var matrices = new JudgementMatricesOfANetwork();
                    // The network is identified by its control criterion id, and the sort index is
                    // copied so callers can order the results.
                    matrices.NetworkId = network.CtrlCriterionId;
                    matrices.SortIndex = network.SortIndex;

                    foreach (var item in network.Clusters)
                    {
                        //对节点进行排序
                        item.ElementsOfCluster.Sort();

                        // 生成节点簇间的判断矩阵
                        // 节点簇中节点的节点簇联接关系列表
                        foreach (var absorbedSet in item.AbsorbedElements)
                        {
                            // After CheckNetworkLayer, each cluster holds at most one absorbed set
                            // listing the clusters its nodes depend on. That set becomes one
                            // cluster-level matrix over those cluster ids.
                            if (absorbedSet.Elements.Count > 0)
                            {
                                var its = absorbedSet.Elements;
                                // The sort changes the absorbed set's own Elements list, so the
                                // model keeps this order after the call.
                                its.Sort();
                                var eleList = new List<string>(its.Count);
                                foreach (var ele in its)
                                {
                                    eleList.Add(ele.Id);
                                }

                                // 生成判断矩阵
                                var jm = new JudgementMatrix.JudgementMatrix(network.CtrlCriterionId, item.Id, null,
                                    eleList, false, MatrixType.NetworkCluster, EmMethod.Power, 0.00000001, null, precise);

                                matrices.Matrices.Add(jm);
                            }
                        }
                    }
                    // Added even when no cluster had an absorbed set, so a network with clusters
                    // but no lines still gets an empty entry.
                    jms.NetworkClusterMatrices.Add(matrices);
                }
            }

            // 生成各个网络的判断矩阵
            foreach (var network in _velsabexModelData.Networks)
            {
                // The second pass repeats the network order of the first, so index i in both
                // matrix lists refers to the same network.
                if (network.Clusters.Count > 0)
                {
                    // 创建某一个方案层决策要素的网络的所有判断矩阵
                    var matrices = new JudgementMatricesOfANetwork();
                    matrices.NetworkId = network.CtrlCriterionId;
                    matrices.SortIndex = network.SortIndex;

                    // 生成节点簇内部节点间的判断矩阵
                    foreach (var node in network.Nodes)
                    {
                        // 节点簇中节点间的节点簇联接关系列表
                        foreach (var absorbedSet in node.AbsorbedElements)
                        {
                            // Each node can have one absorbed set per cluster. Each non-empty set
                            // becomes a node-level matrix that compares the nodes of
                            // absorbedSet.ClusterId reached from this node.
                            if (absorbedSet.Elements.Count > 0)
                            {
                                var its = absorbedSet.Elements;
                                its.Sort();
                                var eleList = new List<string>(its.Count);
                                foreach (var ele in its)
                                {
                                    eleList.Add(ele.Id);
                                }

                                // 生成判断矩阵
                                var jm = new JudgementMatrix.JudgementMatrix(network.CtrlCriterionId, node.Id,
                                    absorbedSet.ClusterId, eleList, false, MatrixType.NetworkNode, EmMethod.Power, 0.00000001, null, precise);

                                matrices.Matrices.Add(jm);
                            }
                        }
                    }
                    // Added for every network with clusters, even when none of its nodes produced
                    // a matrix.
                    jms.NetworkNodeMatrices.Add(matrices);
                }
            }

            return jms;
        }
        #endregion Judgement Matrix

        #region Check

        /// <summary>
        /// Check all the things of the AHP model.
        /// </summary>
        /// <param name="withNetwork">Whether the model has network.</param>
        /// <returns>The error informaiton.</returns>
        public List<CheckErrorOfModel> CheckAll(bool withNetwork)
        {
            // Errors come back in a fixed order: control-layer errors, then network-limit and
            // tree-lookup errors, then each network's errors in the order of the last control
            // layer.
            List<CheckErrorOfModel> ret = new List<CheckErrorOfModel>();
            List<CheckErrorOfModel> ctrlError = new List<CheckErrorOfModel>();
            List<CheckErrorOfModel> outError = new List<CheckErrorOfModel>();

            // These null guards return a single error at once, before any check runs, so a bare
            // model never reaches code that reads its lists.
            if (_velsabexModelData == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.Calculated, ErrorType.Error);
                ret.Add(error);
                return ret;
            }

            if (_velsabexModelData.CtrlLayerElements == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.LackOfCtrlLayerElements, ErrorType.Error);
                ret.Add(error);
                return ret;
            }
            if (_velsabexModelData.CtrlLayerConnections == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.LackOfCtrlLayerConnections, ErrorType.Error);
                ret.Add(error);
                return ret;
            }

            if (_velsabexModelData.Networks == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.LackOfNetwork, ErrorType.Error);
                ret.Add(error);
                return ret;
            }

            // CheckControlLayer also sets ControlLayers and ControlLayerTree on success, and the
            // network checks below depend on both.
            ctrlError = CheckControlLayer();
            if (ctrlError != null)
            {
                foreach (var item in ctrlError)
                {
                    outError.Add(item);
                }
            }

            // The list is reused to collect the network-limit and tree-lookup errors found below.
            ctrlError = new List<CheckErrorOfModel>();

            // 检查控制层和网络层
            if (withNetwork && outError.Count <= 0)
            {
                var networkErrors = new List<List<CheckErrorOfModel>>();

                // 首先检查当前层的所有的节点是否是当前模型中某个层的完全覆盖
                List<CtrlNodeInfo> currentLayer;
                // The last control layer names the criteria whose networks must be checked. With
                // no layers, a single synthetic Const.GoalId node stands in, which matches the
                // root child GenCtrlTree builds for zero layers.
                if (_velsabexModelData.ControlLayers != null)
                {
                    if (_velsabexModelData.ControlLayers.Count == 0)
                    {
                        var node = new CtrlNodeInfo(Const.GoalId, "");
                        currentLayer = new List<CtrlNodeInfo>();
                        currentLayer.Add(node);
                    }
                    else
                    {
                        currentLayer = _velsabexModelData.ControlLayers[_velsabexModelData.ControlLayers.Count - 1];
                    }
                }
                else
                {
                    var node = new CtrlNodeInfo(Const.GoalId, "");
                    currentLayer = new List<CtrlNodeInfo>();
                    currentLayer.Add(node);
                }

                // When the last layer has more than one element, it must hold exactly the tree's
                // leaves. A mismatch in count or in any id throws AhpTreeGenException instead of
                // adding an error. For example, layer [A, B] with leaves [A, C] throws.
                if (currentLayer.Count > 1)
                {
                    // 是否与树所包含的一致
                    var leafNode = _velsabexModelData.ControlLayerTree.GetAllLeafNode();
                    // Comparing counts first means the id loop below only has to look in one
                    // direction: every layer id must appear among the leaves.
                    if (leafNode.Count != currentLayer.Count)
                    {
                        throw new AhpTreeGenException(Const.LeafNodeNotEqual);
                    }
                    else
                    {
                        bool isFound = false;
                        foreach (var item in currentLayer)
                        {
                            bool f = false;
                            foreach (var tKey in leafNode)
                            {
                                if (item.Id.Equals(tKey.Element.Id))
                                {
                                    f = true;
                                    break;
                                }
                            }

                            if (!f)
                            {
                                isFound = true;
                                break;
                            }
                        }

                        if (isFound)
                        {
                            throw new AhpTreeGenException(Const.LeafNodeNotEqual);
                        }
                    }
                }

                // 网络层次数不能超过其允许值，如：当前为 2 层
                if (currentLayer.Count > _maxNetworkNumber)
                {
                    // Too many networks is reported as ErrorType.NoFree, and every network is
                    // still checked.
                    CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.TooManyNetworks, ErrorType.NoFree);
                    ctrlError.Add(error);
                }

                // Each node of the last layer chooses the key of one network to check. A goal maps
                // to Const.GoalId, and a type 202 element maps to its own id.
                foreach (var node in currentLayer)
                {
                    bool isFound = false;
                    // The synthetic node from the zero-layer fallback checks the network stored
                    // under Const.GoalId.
                    if (node.Id.Equals(Const.GoalId))
                    {
                        // 如果该节点是目标节点，则直接检查唯一的网络层
                        ret = CheckNetworkLayer(node.Id);
                        networkErrors.Add(ret);
                    }
                    else
                    {
                        // 如果该节点不是目标节点，这是两层系统的子节点
                        var orgNodeId = "";
                        // A layer element is looked up in the tree by id. A goal found there, such
                        // as the single goal of a goal-only model, uses the Const.GoalId network,
                        // just like the zero-layer case.
                        var nodeAll = _velsabexModelData.ControlLayerTree.GetAllNode();
                        foreach (var n in nodeAll)
                        {
                            if (n.Element.Id.Equals(node.Id))
                            {
                                if (n.Element.TypeNumber == 201)
                                {
                                    orgNodeId = Const.GoalId;
                                    isFound = true;
                                    break;
                                }
                                else
                                {
                                    orgNodeId = node.Id;
                                    isFound = true;
                                    break;
                                }
                            }
                        }

                        // Only elements found in the tree are checked. Any other element adds an
                        // error that carries the looked-up id in its text.
                        if (isFound)
                        {
                            ret = CheckNetworkLayer(orgNodeId);
                            networkErrors.Add(ret);
                        }
                        else
                        {
                            string searchInfo = Const.OrgNodeNotInCtrlTree;
                            var error = new CheckErrorOfModel(null, Const.JudgeOrgIdWrong + node.Id, searchInfo, ErrorType.Error);
                            ctrlError.Add(error);
                        }
                    }
                }

                // 加载输出信息
                foreach (var item in ctrlError)
                {
                    // Control-level errors found here come before all per-network errors in the
                    // output.
                    outError.Add(item);
                }

                // Each network's list is flattened in the order the checks ran.
                foreach (var item in networkErrors)
                {
                    foreach (var item2 in item)
                    {
                        outError.Add(item2);
                    }
                }
            }

            // When CheckControlLayer reported anything, or withNetwork is false, this returns
            // without running the network checks.
            return outError;
        }

        /// <summary>
        /// Check the control layer of the AHP model.
        /// </summary>
        /// <returns>The error informaiton.</returns>
        public List<CheckErrorOfModel> CheckControlLayer()
        {
            // ctrlLayers is filled case by case below. It becomes the model's ControlLayers only
            // when the method ends with no errors.
            List<CheckErrorOfModel> retList = new List<CheckErrorOfModel>();
            List<List<CtrlNodeInfo>> ctrlLayers = new List<List<CtrlNodeInfo>>();
            // Set when a structural failure makes later results meaningless. It skips the name
            // checks at the end; it does not stop the remaining branches.
            bool isStopped = false;

            if (_velsabexModelData == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.Calculated, ErrorType.Error);
                retList.Add(error);
                return retList;
            }

            if (_velsabexModelData.CtrlLayerElements == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.LackOfCtrlLayerElements, ErrorType.Error);
                retList.Add(error);
                return retList;
            }
            if (_velsabexModelData.CtrlLayerConnections == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.LackOfCtrlLayerConnections, ErrorType.Error);
                retList.Add(error);
                return retList;
            }

            if (_velsabexModelData.Networks == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.LackOfNetwork, ErrorType.Error);
                retList.Add(error);
                return retList;
            }

            // 获取图形数量信息
            GetControlLayerShapeCount(out int goalCount, out int ctrlCount);
            // The limit covers goals and type 202 elements together. For example, 1 goal plus 18
            // criteria gives 19, which exceeds the default 18 and adds a NoFree error whose text
            // is "19".
            if (goalCount + ctrlCount > _maxElementNumberOfCtrlLayer)
            {
                int count = goalCount + ctrlCount;
                CheckErrorOfModel error = new CheckErrorOfModel(null, count.ToString(), Const.TwoOneToMany, ErrorType.NoFree);
                retList.Add(error);
            }

            // 如果没有目标
            if (goalCount == 0)
            {
                // With no goal, only AHP projects report an error. Other project types go on to
                // build layers from the type 202 elements alone.
                if (_modelType == ProjectType.Ahp)
                {
                    CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.ExactlyOneGoal, ErrorType.Error);
                    retList.Add(error);
                }

                // With no goal and no type 202 elements, nothing is added, so a non-AHP project
                // can pass with zero control layers.
                if (ctrlCount != 0)
                {
                    // A single type 202 element forms the only layer. Connections are not examined
                    // in this case.
                    if (ctrlCount == 1)
                    {
                        foreach (var item in _velsabexModelData.CtrlLayerElements)
                        {
                            if (item.TypeNumber == 202)
                            {
                                var ctrlNodeInfo = new CtrlNodeInfo(item.Id, item.MainText.ToString());
                                var layer = new List<CtrlNodeInfo>();
                                layer.Add(ctrlNodeInfo);
                                ctrlLayers.Add(layer);
                                break;
                            }
                        }
                    }
                    else
                    {
                        // 如果存在连接线, 则提示不合法
                        if (_velsabexModelData.CtrlLayerConnections != null)
                        {
                            // With several type 202 elements and no goal, any connection is
                            // illegal. With none, all type 202 elements form one flat layer in
                            // element order.
                            if (_velsabexModelData.CtrlLayerConnections.Count > 0)
                            {
                                CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.ConnectionNotLegal, ErrorType.Error);
                                retList.Add(error);
                            }
                            else
                            {
                                // This layer goes into ctrlLayers as the single control layer, the
                                // layout GenCtrlTree builds one synthetic root above.
                                var layer = new List<CtrlNodeInfo>();
                                foreach (var item in _velsabexModelData.CtrlLayerElements)
                                {
                                    if (item.TypeNumber == 202)
                                    {
                                        var ctrlNodeInfo = new CtrlNodeInfo(item.Id, item.MainText.ToString());
                                        layer.Add(ctrlNodeInfo);
                                    }
                                }
                                ctrlLayers.Add(layer);
                            }
                        }
                    }
                }
            }
            // 如果只有一个目标
            else if (goalCount == 1)
            {
                // 而没有备择或控制准则
                if (ctrlCount == 0)
                {
                    // A lone goal is an error for AHP, but it still forms the single layer, so
                    // other project types continue with layers [[goal]].
                    if (_modelType == ProjectType.Ahp)
                    {
                        CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.ExactlyOneSchema, ErrorType.Error);
                        retList.Add(error);
                    }
                    // Layers built here hold CtrlNodeInfo copies of the id and main text. Later
                    // changes to the elements do not reach them.
                    foreach (var item in _velsabexModelData.CtrlLayerElements)
                    {
                        if (item.TypeNumber == 201)
                        {
                            // 只有目标
                            var ctrlNodeInfo = new CtrlNodeInfo(item.Id, item.MainText.ToString());
                            var layer = new List<CtrlNodeInfo>();
                            layer.Add(ctrlNodeInfo);
                            ctrlLayers.Add(layer);
                            break;
                        }
                    }
                }
                // 有一个备择
                else if (ctrlCount == 1)
                {
                    // 必须恰好有一条连接线
                    if (_velsabexModelData.CtrlLayerConnections != null && _velsabexModelData.CtrlLayerConnections.Count == 1)
                    {
                        // With one goal and one type 202 element, there must be exactly one
                        // connection, and it must run from the goal to that element.
                        GetConnectionSourceAndTargetElement(_velsabexModelData.CtrlLayerConnections[0], out ModelElement source, out ModelElement target);

                        // 首先将目标和备择列入列表
                        if ((source != null) && (target != null))
                        {
                            // The direction matters. For example, a connection from the type 202
                            // element to the goal fails this test and reports
                            // GoalToSchemaConnectionNotLegal on that connection.
                            if ((source.TypeNumber == 201) && (target.TypeNumber == 202))
                            {
                                foreach (var item in _velsabexModelData.CtrlLayerElements)
                                {
                                    if (item.TypeNumber == 201)
                                    {
                                        // 只有目标
                                        var ctrlNodeInfo = new CtrlNodeInfo(item.Id, item.MainText.ToString());
                                        var layer = new List<CtrlNodeInfo>();
                                        layer.Add(ctrlNodeInfo);
                                        ctrlLayers.Add(layer);
                                        break;
                                    }
                                }
                                foreach (var item in _velsabexModelData.CtrlLayerElements)
                                {
                                    if (item.TypeNumber == 202)
                                    {
                                        var ctrlNodeInfo = new CtrlNodeInfo(item.Id, item.MainText.ToString());
                                        var layer = new List<CtrlNodeInfo>();
                                        layer.Add(ctrlNodeInfo);
                                        ctrlLayers.Add(layer);
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // 如果连接线是错误的，直接停止
                                CheckErrorOfModel error = new CheckErrorOfModel(_velsabexModelData.CtrlLayerConnections[0].Id, _velsabexModelData.CtrlLayerConnections[0].Text.ToString(), Const.GoalToSchemaConnectionNotLegal, ErrorType.Error);
                                retList.Add(error);
                            }
                        }
                        else
                        {
                            // 如果连接线是错误的，直接停止
                            CheckErrorOfModel error = new CheckErrorOfModel(_velsabexModelData.CtrlLayerConnections[0].Id, _velsabexModelData.CtrlLayerConnections[0].Text.ToString(), Const.GoalToSchemaConnectionNotLegal, ErrorType.Error);
                            retList.Add(error);
                        }
                    }
                    else
                    {
                        // 如果没有连接线，则提示一个目标、一个备择要素、错误的连接
                        CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.ExactlyOneSchemaAndConnection, ErrorType.Error);
                        // Zero connections, or more than one, both give the same single error.
                        retList.Add(error);
                    }
                }
                else if (ctrlCount > 1)
                {
                    // 找到目标
                    ModelElement goal = null;

                    // The first type 201 element in list order is taken as the goal. Because
                    // goalCount is 1 in this branch, it is the only one.
                    foreach (var item in _velsabexModelData.CtrlLayerElements)
                    {
                        if (item.TypeNumber == 201)
                        {
                            goal = item;
                            break;
                        }
                    }

                    // 如果没有目标定义
                    if (goal == null)
                    {
                        CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.GoalDefineError, ErrorType.Error);
                        retList.Add(error);
                        isStopped = true;
                    }
                    else
                    {
                        // The goal must have at least one outgoing connection to a type 202
                        // element. Without one, the walk below would have nothing to start from,
                        // so checking stops here.
                        bool v = false;
                        // 如果目标没有确定计算结果的连接线
                        foreach (var item in _velsabexModelData.CtrlLayerConnections)
                        {
                            // Both ends are resolved for every connection, but only those leaving
                            // the goal decide the outcome.
                            GetConnectionSourceAndTargetElement(item, out ModelElement source, out ModelElement target);

                            if (item.SourceElementId.Equals(goal.Id))
                            {
                                if (target.TypeNumber == 202)
                                {
                                    v = true;
                                    break;
                                }
                            }
                        }

                        if (!v)
                        {
                            CheckErrorOfModel error = new CheckErrorOfModel(goal.Id, goal.MainText.ToString(), Const.GoalLacksConnection, ErrorType.Error);
                            retList.Add(error);
                            isStopped = true;
                        }
                        else
                        {
                            // 如果备择元素没有确定计算规则或者计算结果的连接线
                            ModelElement tempS = null;
                            // Every type 202 element must take part in a control connection: as
                            // the source of one that leads to a type 202 element, or as the target
                            // of one that comes from a type 201 or 202 element. All elements that
                            // fail are reported, not just the first.
                            bool isLacking = false;
                            // Elements are checked in list order, so error order follows the
                            // document.
                            foreach (var item in _velsabexModelData.CtrlLayerElements)
                            {
                                if (item.TypeNumber == 202)
                                {
                                    tempS = item;

                                    var retFlag = false;

                                    // Connections from or to elements of other types do not count
                                    // for this rule.
                                    foreach (var conn in _velsabexModelData.CtrlLayerConnections)
                                    {
                                        GetConnectionSourceAndTargetElement(conn, out ModelElement conSource, out ModelElement conTarget);

                                        if (conn.SourceElementId.Equals(tempS.Id) && (conTarget.TypeNumber == 202))
                                        {
                                            retFlag = true;
                                            break;
                                        }

                                        if (conn.TargetElementId.Equals(tempS.Id))
                                        {
                                            if (conSource.TypeNumber == 202 || conSource.TypeNumber == 201)
                                            {
                                                retFlag = true;
                                                break;
                                            }
                                        }
                                    }

                                    if (!retFlag)
                                    {
                                        isLacking = true;
                                        CheckErrorOfModel error = new CheckErrorOfModel(tempS.Id, tempS.MainText.ToString(), Const.SchemaLacksConnection, ErrorType.Error);
                                        retList.Add(error);
                                    }
                                }
                            }

                            if (isLacking)
                            {
                                isStopped = true;
                            }
                            else
                            {
                                // 首先将目标和备择与相关的控制准则列入列表
                                List<ModelElement> importantItems = new List<ModelElement>();
                                // Collects the elements of types 201, 202, 101 and 102 that have
                                // no outgoing connection. Only these may appear again in a later
                                // iteration without being reported as a loop.
                                foreach (var item in _velsabexModelData.CtrlLayerElements)
                                {
                                    if (item.TypeNumber == 201 || item.TypeNumber == 202 || item.TypeNumber == 101 || item.TypeNumber == 102)
                                    {
                                        if (IsAhpAlternativeElement(item.Id))
                                        {
                                            importantItems.Add(item);
                                        }
                                    }
                                }

                                // 从目标开始找
                                List<CtrlNodeInfo> goalList = new List<CtrlNodeInfo>();
                                // The walk starts from the goal as layer 0. Each later iteration
                                // adds one layer holding the children of the previous one.
                                goalList.Add(new CtrlNodeInfo(goal.Id, goal.MainText.ToString()));

                                ctrlLayers.Add(goalList);

                                // 记录每个连接线的 ID，在以后的迭代中不予考虑
                                List<string> upperConnections = new List<string>();
                                // 记录所有已经处理过的元素
                                List<CtrlNodeInfo> allProcessed = new List<CtrlNodeInfo>();
                                // 当前迭代处理的元素
                                List<CtrlNodeInfo> currentIterateProcessed = new List<CtrlNodeInfo>();

                                // The goal is both processed and the first frontier, so a child
                                // pointing back to the goal is later reported as a loop.
                                foreach (var item in goalList)
                                {
                                    allProcessed.Add(item);
                                    currentIterateProcessed.Add(item);
                                }

                                // Each pass replaces the frontier with the children it found. The
                                // walk ends on a loop, on an empty child list, or when every
                                // connection from a type 201 or 202 element to a type 202 element
                                // has been consumed.
                                while (currentIterateProcessed.Count > 0)
                                {
                                    // 获取迭代列表
                                    var childTmp = GetChildren(currentIterateProcessed, upperConnections, out string loopConnection);

                                    // A null result means two children of one frontier element are
                                    // connected to each other. The reported id is the connection
                                    // GetChildren found.
                                    if (childTmp == null)
                                    {
                                        CheckErrorOfModel error = new CheckErrorOfModel(loopConnection, "", Const.ConnectionLoopExists, ErrorType.Error);
                                        retList.Add(error);
                                        isStopped = true;
                                        break;
                                    }

                                    // A child that was already processed in an earlier layer means
                                    // the graph returns to it. That is allowed only for elements
                                    // with no outgoing connections.
                                    bool isFound2 = false;
                                    CtrlNodeInfo nodeInfo = null;

                                    // 查看是否循环迭代：即子元素是否出现在之前迭代子元素的集合中
                                    foreach (var item in allProcessed)
                                    {
                                        foreach (var child in childTmp)
                                        {
                                            if (child.Id.Equals(item.Id))
                                            {
                                                bool isFound3 = false;
                                                foreach (var important in importantItems)
                                                {
                                                    if (important.Id.Equals(item.Id))
                                                    {
                                                        isFound3 = true;
                                                        break;
                                                    }
                                                }

                                                // For example, with G→C1, C1→C2 and C2→C1, the
                                                // second iteration yields C1 again. C1 has outgoing
                                                // connections, so it is reported as a loop.
                                                if (!isFound3)
                                                {
                                                    isFound2 = true;
                                                    nodeInfo = item;
                                                    break;
                                                }
                                            }
                                        }
                                        if (isFound2)
                                        {
                                            break;
                                        }
                                    }

                                    if (isFound2)
                                    {
                                        CheckErrorOfModel error = new CheckErrorOfModel(nodeInfo.Id, nodeInfo.Text, Const.ConnectionLoopExists, ErrorType.Error);
                                        retList.Add(error);
                                        isStopped = true;
                                        break;
                                    }

                                    // No new children means the hierarchy has ended even though
                                    // some target connections remain, and the last layer found
                                    // stands as it is.
                                    if (childTmp.Count <= 0)
                                    {
                                        break;
                                    }

                                    // 添加迭代输出
                                    ctrlLayers.Add(childTmp);

                                    // 将当前元素更新为已处理
                                    currentIterateProcessed.Clear();
                                    // The next frontier is the whole child list, including leaves
                                    // seen before, while allProcessed only gains ids it does not
                                    // already have.
                                    foreach (var childItem in childTmp)
                                    {
                                        bool isFound = false;
                                        foreach (var outItem in allProcessed)
                                        {
                                            if (outItem.Id.Equals(childItem.Id))
                                            {
                                                isFound = true;
                                                break;
                                            }
                                        }

                                        // allProcessed is unique by id, and it is what the revisit
                                        // test above searches.
                                        if (!isFound)
                                        {
                                            allProcessed.Add(childItem);
                                        }
                                        currentIterateProcessed.Add(childItem);
                                    }

                                    // 迭代结束条件: 如果所有的备选方案全是接收端
                                    bool breakFor = true;
                                    // Connections are consumed as GetItemChildrenByShape follows
                                    // them. The walk ends once none from a type 201 or 202 element
                                    // to a type 202 element is left.
                                    foreach (var conn in _velsabexModelData.CtrlLayerConnections)
                                    {
                                        GetConnectionSourceAndTargetElement(conn, out ModelElement source, out ModelElement target);
                                        if (source.TypeNumber == 201 || source.TypeNumber == 202)
                                        {
                                            if (target.TypeNumber == 202)
                                            {
                                                bool find = false;
                                                foreach (var upper in upperConnections)
                                                {
                                                    if (upper.Equals(conn.Id))
                                                    {
                                                        find = true;
                                                        break;
                                                    }
                                                }

                                                if (!find)
                                                {
                                                    breakFor = false;
                                                    break;
                                                }
                                            }
                                        }
                                    }

                                    // Ending here rather than on an empty child list means the
                                    // final layer is the one just added. The post-processing below
                                    // replaces it.
                                    if (breakFor)
                                    {
                                        break;
                                    }
                                }

                                if (!isStopped)
                                {
                                    // 将每一个没有出射连接线的元素作为最后一层迭代
                                    var outs = new List<CtrlNodeInfo>();
                                    // Every element with no outgoing control connection, of any
                                    // type, is collected in element order.
                                    foreach (var element in _velsabexModelData.CtrlLayerElements)
                                    {
                                        bool isIn = true;
                                        foreach (var conn in _velsabexModelData.CtrlLayerConnections)
                                        {
                                            if (conn.SourceElementId.Equals(element.Id))
                                            {
                                                isIn = false;
                                                break;
                                            }
                                        }
                                        if (isIn)
                                        {
                                            CtrlNodeInfo nodeInfo = new CtrlNodeInfo(element.Id, element.MainText);
                                            outs.Add(nodeInfo);
                                        }
                                    }

                                    // 清除最后一列中为第一列迭代中存在的备择
                                    ctrlLayers[ctrlLayers.Count - 1].Clear();
                                    // The last layer is replaced by those elements. For example,
                                    // with G→C1, C1→C2 and C1→C3, the layers [[G], [C1], [C2, C3]]
                                    // get [C2, C3] as the last layer.
                                    foreach (var outItem in outs)
                                    {
                                        ctrlLayers[ctrlLayers.Count - 1].Add(outItem);
                                    }
                                    // Layers 1 to Count-2 lose any element that is now in the last
                                    // layer. An end point reached early is therefore listed only
                                    // at the bottom, while layer 0, the goal, is left alone.
                                    for (int i = 1; i < ctrlLayers.Count - 1; i++)
                                    {
                                        var layer = ctrlLayers[i];
                                        // Removing from the end keeps the indices of the remaining
                                        // items valid while the list shrinks.
                                        for (int j = layer.Count - 1; j >= 0; j--)
                                        {
                                            bool isIn = false;
                                            foreach (var outItem in outs)
                                            {
                                                if (outItem.Id.Equals(layer[j].Id))
                                                {
                                                    isIn = true;
                                                    break;
                                                }
                                            }

                                            if (isIn)
                                            {
                                                layer.RemoveAt(j);
                                            }
                                        }
                                    }

                                    // 验证相互之间是否连接
                                    for (int i = 1; i < ctrlLayers.Count - 1; i++)
                                    {
                                        bool find = false;
                                        var layerItem = ctrlLayers[i];

                                        // Each middle layer is compared with every other middle
                                        // layer. A layer that shares any id with another is
                                        // reported once, identified by its own first element, or
                                        // by no id when it has become empty.
                                        for (int j = 1; j < ctrlLayers.Count - 1; j++)
                                        {
                                            if (i != j)
                                            {
                                                var compareLayer = ctrlLayers[j];
                                                foreach (var item in layerItem)
                                                {
                                                    foreach (var comItem in compareLayer)
                                                    {
                                                        if (item.Id.Equals(comItem.Id))
                                                        {
                                                            find = true;
                                                            break;
                                                        }
                                                    }
                                                    if (find)
                                                    {
                                                        break;
                                                    }
                                                }

                                                if (find)
                                                {
                                                    break;
                                                }
                                            }
                                        }

                                        if (find)
                                        {
                                            string idIn = null;
                                            string texIn = "";
                                            if (layerItem != null)
                                            {
                                                if (layerItem.Count >= 1)
                                                {
                                                    idIn = layerItem[0].Id;
                                                    texIn = layerItem[0].Text;
                                                }
                                            }

                                            CheckErrorOfModel error = new CheckErrorOfModel(idIn, texIn, Const.OrgNotCon, ErrorType.Error);
                                            retList.Add(error);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.WrongSchemaNum, ErrorType.Error);
                    retList.Add(error);
                }
            }
            else
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.WrongGoalNum, ErrorType.Error);
                retList.Add(error);
            }

            // 验证名称是否重复 / 不合法
            if (!isStopped)
            {
                // Only goals and type 202 elements have their names checked here. Network names
                // are checked in CheckNetworkLayer.
                var ctrlElements = new List<ModelElement>();
                foreach (var item in _velsabexModelData.CtrlLayerElements)
                {
                    if (item.TypeNumber == 201 || item.TypeNumber == 202)
                    {
                        ctrlElements.Add(item);
                    }
                }

                // Each element of the pair is reported separately. For example, two elements both
                // named "Cost" give two ElementNameExists errors, one for each id.
                foreach (var item in ctrlElements)
                {
                    var id = item.Id;
                    var txt = item.MainText;

                    // 不允许以数字开头
                    var ch = txt.Length > 0 ? txt[0] : ' ';
                    // An empty name maps to a space, so it passes this test. Only the first
                    // character is checked, so "1st" is rejected while "Cost1" passes.
                    if (ch == '0' || ch == '1' || ch == '2' || ch == '3' || ch == '4' ||
                        ch == '5' || ch == '6' || ch == '7' || ch == '8' || ch == '9')
                    {
                        CheckErrorOfModel error = new CheckErrorOfModel(id, txt, Const.ElementNameNotValid, ErrorType.Error);
                        retList.Add(error);
                    }

                    // Names are compared with exact, case-sensitive equality, and an element is
                    // never compared with itself because the ids must differ.
                    foreach (var item2 in ctrlElements)
                    {
                        if (!item2.Id.Equals(id))
                        {
                            if (item2.MainText.Equals(txt))
                            {
                                CheckErrorOfModel error = new CheckErrorOfModel(id, txt, Const.ElementNameExists, ErrorType.Error);
                                retList.Add(error);
                                break;
                            }
                        }
                    }
                }

                // 判断断行是否存在
                foreach (var item in ctrlElements)
                {
                    // A second pass over the same elements adds the line-break errors after all
                    // the name errors.
                    var id = item.Id;
                    var txt = item.MainText;

                    // 不允许文字存在断行
                    if (item.MainText.Contains(Const.EnterNewLineChars))
                    {
                        CheckErrorOfModel error = new CheckErrorOfModel(id, txt, Const.ElementNameEnterNewLineCharsExists, ErrorType.Error);
                        retList.Add(error);
                    }
                }
            }

            if (retList.Count == 0)
            {
                // Layers and tree are stored only on a clean result, and GenCtrlTree reads these
                // layers. GenCtrlTree can throw AhpTreeGenException, which passes out of this
                // method.
                _velsabexModelData.ControlLayers = ctrlLayers;

                // 设置控制层的树
                _velsabexModelData.ControlLayerTree = GenCtrlTree();
            }
            else
            {
                // On errors the layers are cleared, but ControlLayerTree is not reset, so it keeps
                // whatever an earlier successful check stored.
                _velsabexModelData.ControlLayers = null;
            }

            return retList;
        }

        /// <summary>
        /// Check the network layer of the AHP model.
        /// </summary>
        /// <param name="criterionId">The Id of the parent criterion.</param>
        /// <returns>The error informaiton.</returns>
        public List<CheckErrorOfModel> CheckNetworkLayer(string criterionId)
        {
            // Runs all checks on each network whose CtrlCriterionId equals criterionId. The name
            // checks and the derived data that follow use only the last such network.
            var retList = new List<CheckErrorOfModel>();

            if (_velsabexModelData == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.Calculated, ErrorType.Error);
                retList.Add(error);
                return retList;
            }

            if (_velsabexModelData.CtrlLayerElements == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.LackOfCtrlLayerElements, ErrorType.Error);
                retList.Add(error);
                return retList;
            }
            if (_velsabexModelData.CtrlLayerConnections == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.LackOfCtrlLayerConnections, ErrorType.Error);
                retList.Add(error);
                return retList;
            }

            if (_velsabexModelData.Networks == null)
            {
                CheckErrorOfModel error = new CheckErrorOfModel(null, "", Const.LackOfNetwork, ErrorType.Error);
                retList.Add(error);
                return retList;
            }


            // Stays null when no network has this id. The method then returns only the errors
            // collected so far and derives nothing.
            VelsabexNetwork theNetwork = null;

            // 检查每一个网络
            foreach (var network in _velsabexModelData.Networks)
            {
                // Ids are compared exactly. For example, a network saved with an empty
                // CtrlCriterion attribute matches only an empty criterionId.
                if (!network.CtrlCriterionId.Equals(criterionId))
                {
                    continue;
                }

                theNetwork = network;
                // 元素数量
                if (theNetwork.Nodes.Count > _maxElementNumberOfNetwork)
                {
                    // The flat Nodes list counts every node across all clusters. For example,
                    // three clusters of 7 nodes give 21, over the default limit of 18.
                    CheckErrorOfModel error = new CheckErrorOfModel(theNetwork.CtrlCriterionId, "", Const.NetNumNoFree, ErrorType.NoFree);
                    retList.Add(error);
                }

                // 至少应该有一条边
                if (network.Connections.Count < 1)
                {
                    // The error carries the criterion's id and, when a matching control element
                    // exists, its main text. Otherwise the text is empty.
                    string searchInfo = Const.LackOfConnection;
                    string name = "";

                    if (_velsabexModelData.CtrlLayerElements != null)
                    {
                        foreach (var item in _velsabexModelData.CtrlLayerElements)
                        {
                            if (item.Id.Equals(network.CtrlCriterionId))
                            {
                                name = item.MainText;
                                break;
                            }
                        }
                    }

                    CheckErrorOfModel error = new CheckErrorOfModel(network.CtrlCriterionId, name, searchInfo, ErrorType.Error);
                    retList.Add(error);
                }

                // 至少应该有一个元素簇
                if (network.Clusters.Count < 1)
                {
                    // A network with no clusters is reported once here, and the per-cluster checks
                    // below are skipped for it.
                    string searchInfo = Const.LackOfCluster;
                    string name = "";

                    if (_velsabexModelData.CtrlLayerElements != null)
                    {
                        foreach (var item in _velsabexModelData.CtrlLayerElements)
                        {
                            if (item.Id.Equals(network.CtrlCriterionId))
                            {
                                name = item.MainText;
                                break;
                            }
                        }
                    }

                    CheckErrorOfModel error = new CheckErrorOfModel(network.CtrlCriterionId, name, searchInfo, ErrorType.Error);
                    retList.Add(error);
                }
                else
                {
                    // 元素簇中每个元素簇至少应该有一个元素
                    foreach (var cluster in network.Clusters)
                    {
                        // Each cluster must hold at least one node, and each node must be an
                        // endpoint of at least one line of this network. Lines from other networks
                        // do not count.
                        if (cluster.ElementsOfCluster == null || cluster.ElementsOfCluster.Count < 1)
                        {
                            string searchInfo = Const.ClusterLacksElement;
                            CheckErrorOfModel error = new CheckErrorOfModel(cluster.Id, cluster.MainText, searchInfo, ErrorType.Error);
                            retList.Add(error);
                        }
                        else
                        {
                            //每个元素都应在连接线上出现
                            foreach (var node in cluster.ElementsOfCluster)
                            {
                                // Either end of a line is enough, so the line's direction and type
                                // do not matter for this check.
                                bool isFound = false;
                                foreach (var conn in network.Connections)
                                {
                                    if (conn.SourceElementId.Equals(node.Id))
                                    {
                                        isFound = true; break;
                                    }
                                    else if (conn.TargetElementId.Equals(node.Id))
                                    {
                                        isFound = true; break;
                                    }
                                }

                                if (!isFound)
                                {
                                    string searchInfo = Const.ElementUnlinked;
                                    CheckErrorOfModel error = new CheckErrorOfModel(node.Id, node.MainText, searchInfo, ErrorType.Error);
                                    retList.Add(error);
                                }
                            }
                        }
                    }
                }
            }

            // The name checks run even when the structural checks above failed. Their errors are
            // added to the same list.
            if (theNetwork != null)
            {
                //节点簇名称是否重复、是否为空、是否合法
                var names = new List<string>();
                // Cluster names must be non-blank, unique and free of line breaks, and must not
                // start with a digit. Uniqueness uses exact, case-sensitive IndexOf, and only the
                // second and later copies are reported. For example, clusters "A", "A", "A" give
                // two errors.
                foreach (var cluster in theNetwork.Clusters)
                {
                    // A whitespace-only name is reported as empty and skips the other name checks,
                    // so the character read below always has a character to read.
                    if (cluster.MainText.Trim().Length <= 0)
                    {
                        string searchInfo = Const.ClusterNameIsEmpty;
                        CheckErrorOfModel error = new CheckErrorOfModel(cluster.Id, cluster.MainText, searchInfo, ErrorType.Error);
                        retList.Add(error);
                    }
                    else
                    {
                        // The first occurrence is stored, so later duplicates can be found with a
                        // single IndexOf.
                        if (names.IndexOf(cluster.MainText) >= 0)
                        {
                            string searchInfo = Const.ClusterNameExists;
                            CheckErrorOfModel error = new CheckErrorOfModel(cluster.Id, cluster.MainText, searchInfo, ErrorType.Error);
                            retList.Add(error);
                        }
                        else
                        {
                            names.Add(cluster.MainText);
                        }

                        // 判断断行是否存在
                        var id = cluster.Id;
                        var txt = cluster.MainText;
                        if (cluster.MainText.Contains(Const.EnterNewLineChars))
                        {
                            CheckErrorOfModel error = new CheckErrorOfModel(id, txt, Const.ElementNameEnterNewLineCharsExists, ErrorType.Error);
                            retList.Add(error);
                        }

                        // 不允许以数字开头
                        var ch = txt[0];
                        // The first character is tested raw, without trimming, so a name with a
                        // leading space followed by a digit passes.
                        if (ch == '0' || ch == '1' || ch == '2' || ch == '3' || ch == '4' ||
                            ch == '5' || ch == '6' || ch == '7' || ch == '8' || ch == '9')
                        {
                            CheckErrorOfModel error = new CheckErrorOfModel(id, txt, Const.ElementNameNotValid, ErrorType.Error);
                            retList.Add(error);
                        }
                    }

                    // 同一节点簇中不能出现重名节点
                    var names2 = new List<string>();
                    // Node names only have to be unique within their own cluster. The same name in
                    // two clusters is allowed, and only repeats after the first are reported.
                    foreach (var node in cluster.ElementsOfCluster)
                    {
                        if (names2.IndexOf(node.MainText) >= 0)
                        {
                            string searchInfo = Const.NodeNameExists;
                            CheckErrorOfModel error = new CheckErrorOfModel(node.Id, node.MainText, searchInfo, ErrorType.Error);
                            retList.Add(error);
                        }
                        else
                        {
                            names2.Add(node.MainText);
                        }
                    }

                    // Every node is checked for line breaks, then for a blank name. Only a
                    // non-blank name is tested for a leading digit.
                    foreach (var node in cluster.ElementsOfCluster)
                    {
                        var id = node.Id;
                        var txt = node.MainText;

                        // 判断断行是否存在
                        if (node.MainText.Contains(Const.EnterNewLineChars))
                        {
                            CheckErrorOfModel error = new CheckErrorOfModel(id, txt, Const.ElementNameEnterNewLineCharsExists, ErrorType.Error);
                            retList.Add(error);
                        }

                        // 验证是否非空
                        if (node.MainText.Trim().Length <= 0)
                        {
                            // A node with an empty name gets the empty-name error alone. The digit
                            // check below needs at least one character.
                            CheckErrorOfModel error = new CheckErrorOfModel(id, txt, Const.ElementNameIsEmpty, ErrorType.Error);
                            retList.Add(error);

                        }
                        else
                        {
                            // 不允许以数字开头
                            var ch = txt[0];
                            if (ch == '0' || ch == '1' || ch == '2' || ch == '3' || ch == '4' ||
                            ch == '5' || ch == '6' || ch == '7' || ch == '8' || ch == '9')
                            {
                                CheckErrorOfModel error = new CheckErrorOfModel(id, txt, Const.ElementNameNotValid, ErrorType.Error);
                                retList.Add(error);
                            }
                        }
                    }
                }
            }

            // 计算每个元素的从属度
            if (retList.Count == 0 && theNetwork != null)
            {
                // Derived data is written only when this network produced no errors at all. A
                // failing network keeps whatever sets and counts it had before.
                foreach (var node in theNetwork.Nodes)
                {
                    // Each check builds the sets anew, so a second check gives the same matrices.
                    node.AbsorbedElements.Clear();
                    // Holds every node this node reaches through the network's lines. It may list
                    // the same node more than once, because the cluster filter below tests
                    // membership.
                    var connectedIt = new List<ModelElement>();

                    foreach (var line in theNetwork.Connections)
                    {
                        // A type 902 line links both ways: each end reaches the other. For
                        // example, n1 and n3 joined by a type 902 line reach each other whichever
                        // end is the source.
                        if (line.TypeNumber == 902)
                        {
                            if (line.SourceElementId.Equals(node.Id))
                            {
                                ModelElement tmp = GetNodeInNetworkById(line.TargetElementId, theNetwork);
                                if (tmp != null)
                                {
                                    connectedIt.Add(tmp);
                                }
                            }
                            if (line.TargetElementId.Equals(node.Id))
                            {
                                ModelElement tmp = GetNodeInNetworkById(line.SourceElementId, theNetwork);
                                if (tmp != null)
                                {
                                    connectedIt.Add(tmp);
                                }
                            }
                        }
                        else if (line.TypeNumber == 901)
                        {
                            // A type 901 line links one way only: the source reaches the target,
                            // and the target gets nothing from it.
                            if (line.SourceElementId.Equals(node.Id))
                            {
                                ModelElement tmp = GetNodeInNetworkById(line.TargetElementId, theNetwork);
                                if (tmp != null)
                                {
                                    connectedIt.Add(tmp);
                                }
                            }
                        }
                    }

                    // For each cluster, the nodes reached in that cluster form one absorbed set
                    // keyed by the cluster id. For example, if n1 reaches n2 and n3 of cluster B,
                    // it gets one set for B holding n2 and n3 in the cluster's node order.
                    foreach (var cluster in theNetwork.Clusters)
                    {
                        var anySet = new AbsorbedSet(node);
                        anySet.ClusterId = cluster.Id;
                        anySet.SetType = AbsorbedSetType.Node;

                        foreach (var rstNode in cluster.ElementsOfCluster)
                        {
                            bool isIn = false;
                            foreach (var tmp in connectedIt)
                            {
                                if (tmp.Id.Equals(rstNode.Id))
                                {
                                    isIn = true;
                                    break;
                                }
                            }

                            if (isIn)
                            {
                                anySet.Elements.Add(rstNode);
                            }
                        }

                        // Clusters this node does not reach give no set, so a node's set count
                        // equals the number of clusters it reaches, its own cluster included.
                        if (anySet.Elements.Count > 0)
                        {
                            node.AbsorbedElements.Add(anySet);
                        }
                    }
                }

                // Each cluster gets at most one set: the union, without duplicates, of the
                // clusters that its nodes' sets point to. Cluster matrices in GenMatrices and the
                // adjacency matrix in ParseNetworkType both read this single set.
                foreach (var nodeCluster in theNetwork.Clusters)
                {
                    nodeCluster.AbsorbedElements.Clear();
                    var anySet = new AbsorbedSet(nodeCluster);
                    // An empty ClusterId marks a cluster-level set, while node-level sets carry
                    // the id of the cluster they cover.
                    anySet.ClusterId = "";
                    anySet.SetType = AbsorbedSetType.Cluster;

                    foreach (var node in nodeCluster.ElementsOfCluster)
                    {
                        foreach (var absorbedSetNode in node.AbsorbedElements)
                        {
                            // The null-conditional makes a null ClusterId compare as false, so
                            // only sets with a non-empty id add a cluster.
                            if (absorbedSetNode.ClusterId?.Length > 0)
                            {
                                ModelElement tmp = GetClusterInNetworkById(absorbedSetNode.ClusterId, theNetwork);

                                if (tmp != null)
                                {
                                    bool isIn = false;
                                    foreach (var item in anySet.Elements)
                                    {
                                        if (item.Id.Equals(tmp.Id))
                                        {
                                            isIn = true;
                                            break;
                                        }
                                    }

                                    if (!isIn)
                                    {
                                        anySet.Elements.Add(tmp);
                                    }
                                }
                            }
                        }
                    }

                    // A cluster whose nodes reach nothing keeps an empty AbsorbedElements list,
                    // and ParseNetworkType then adds no edges for it.
                    if (anySet.Elements.Count > 0)
                    {
                        nodeCluster.AbsorbedElements.Add(anySet);
                    }
                }

                // 统计入度
                foreach (var node in theNetwork.Nodes)
                {
                    // A type 901 line adds one to its target, and a type 902 line adds one to each
                    // of its ends. For example, a node that is the target of one type 901 line and
                    // the source of one type 902 line gets InCount 2.
                    int count = 0;

                    foreach (var conn in theNetwork.Connections)
                    {
                        // Lines of other types add nothing to any count.
                        if (conn.TypeNumber == 902 || conn.TypeNumber == 901)
                        {
                            if (conn.TypeNumber == 901)
                            {
                                if (conn.TargetElementId.Equals(node.Id))
                                {
                                    count++;
                                }
                            }
                            else
                            {
                                if (conn.TargetElementId.Equals(node.Id) || conn.SourceElementId.Equals(node.Id))
                                {
                                    count++;
                                }
                            }
                        }
                    }

                    // The count is stored on the node object that is shared with its cluster's
                    // list, so the cluster total below reads this value.
                    node.InCount = count;
                }

                foreach (var nodeCluster in theNetwork.Clusters)
                {
                    if (nodeCluster != null)
                    {
                        int count = 0;

                        foreach (var node in nodeCluster.ElementsOfCluster)
                        {
                            count += node.InCount;
                        }
                        // A cluster's InCount is the sum of its nodes' counts. For example, nodes
                        // with 2 and 3 give 5.
                        nodeCluster.InCount = count;
                    }
                }

                // 根据结果，判断网络内部结构类型
                theNetwork.StructureType = ParseNetworkType(theNetwork);
            }

            return retList;
        }

        /// <summary>
        /// Parse the type of the inner structure type of the network.
        /// </summary>
        /// <param name="network">The network.</param>
        /// <returns>The inner structure type of the network.</returns>
        private NetworkType ParseNetworkType(VelsabexNetwork network)
        {
            // Two flags pick the result. safe turns false once a line joins two nodes of the same
            // cluster, a line from a node to itself included. hierarchical is read from the
            // cluster adjacency matrix built below.
            bool safe = true, hierarchical = true;
            bool[][] matrix;

            // 节点簇内部的节点之间是否存在连接
            foreach (var thisCluster in network.Clusters)
            {
                // The search stops at the first line inside a cluster, because one is enough to
                // clear safe.
                foreach (var node in thisCluster.ElementsOfCluster)
                {
                    foreach (var line in network.Connections)
                    {
                        // For each line touching the node, the other end is taken and looked up in
                        // the same cluster, whatever the line's type.
                        if (line.SourceElementId.Equals(node.Id) || line.TargetElementId.Equals(node.Id))
                        {
                            string iNodeId;
                            if (line.SourceElementId.Equals(node.Id))
                            {
                                iNodeId = line.TargetElementId;
                            }
                            else
                            {
                                iNodeId = line.SourceElementId;
                            }
                            // iNodeId 是否是 thisCluster 的节点
                            foreach (var otherClusterNode in thisCluster.ElementsOfCluster)
                            {
                                if (iNodeId.Equals(otherClusterNode.Id))
                                {
                                    safe = false;
                                    break;
                                }
                            }
                            if (!safe)
                            {
                                break;
                            }
                        }
                    }
                    if (!safe)
                    {
                        break;
                    }
                }
                if (!safe)
                {
                    break;
                }
            }

            // 构造节点簇之间的邻接矩阵
            matrix = new bool[network.Clusters.Count][];

            // The matrix is square, with one row and one column per cluster in the network's
            // current cluster order.
            for (int i = 0; i < network.Clusters.Count; i++)
            {
                matrix[i] = new bool[network.Clusters.Count];
            }

            for (int i = 0; i < network.Clusters.Count; i++)
            {
                for (int j = 0; j < network.Clusters.Count; j++)
                {
                    matrix[i][j] = false;
                }
            }

            // Row i marks every cluster that cluster i's absorbed set lists. For example, a set
            // for cluster 0 listing clusters 1 and 2 sets matrix[0][1] and matrix[0][2].
            for (int i = 0; i < network.Clusters.Count; i++)
            {
                // A cluster with no absorbed set adds no edges. After CheckNetworkLayer no cluster
                // has more than one set.
                if (network.Clusters[i].AbsorbedElements.Count != 1)
                {
                    continue;
                }

                foreach (var item in network.Clusters[i].AbsorbedElements[0].Elements)
                {
                    int index = -1;
                    for (int j = 0; j < network.Clusters.Count; j++)
                    {
                        if (item.Id.Equals(network.Clusters[j].Id))
                        {
                            index = j;
                            break;
                        }
                    }

                    // An id that matches no cluster adds no edge.
                    if (index == -1)
                    {
                        continue;
                    }

                    // Self-edges are left out, so dependence inside a cluster is seen only through
                    // safe, never through the matrix.
                    if (i == index)
                    {
                        continue;
                    }

                    matrix[i][index] = true;
                }
            }

            // The result of Graph.TopologicalSort over the cluster matrix sets hierarchical: a
            // false result makes it true, and a true result makes it false.
            if (!Graph.TopologicalSort(matrix, out var list))
            {
                hierarchical = true;
            }
            else
            {
                hierarchical = false;
            }

            // The four results cover the four combinations of the two flags. safe chooses
            // Independence or Dependence, and hierarchical chooses Hierarchical or Cyclic.
            if (safe && hierarchical)
            {
                return NetworkType.InnerIndependenceHierarchical;
            }
            else if (safe)
            {
                return NetworkType.InnerIndependenceCyclic;
            }
            else if (hierarchical)
            {
                return NetworkType.InnerDependenceHierarchical;
            }

            return NetworkType.InnerDependenceCyclic;
        }

        /// <summary>
        /// Get the InNode of the Network from the Id.
        /// </summary>
        /// <param name="id">The Id of the InNode.</param>
        /// <param name="network">The network.</param>
        /// <returns>The InNode of the Network.</returns>
        private ModelElement GetNodeInNetworkById(string id, VelsabexNetwork network)
        {
            // Returns the first node with the id, or null. Only nodes are searched, so a line end
            // that names a cluster is ignored by the callers.
            ModelElement ret = null;

            foreach (var item in network.Nodes)
            {
                if (item.Id.Equals(id))
                {
                    ret = item;
                    break;
                }
            }

            return ret;
        }

        /// <summary>
        /// Get the Cluster of the Network from the Id.
        /// </summary>
        /// <param name="id">The Id of the Cluster.</param>
        /// <param name="network">The network.</param>
        /// <returns>The Cluster of the Network.</returns>
        private ModelElement GetClusterInNetworkById(string id, VelsabexNetwork network)
        {
            // Returns the first cluster with the id, or null. Only clusters are searched, so node
            // ids never match.
            ModelElement ret = null;

            foreach (var item in network.Clusters)
            {
                if (item.Id.Equals(id))
                {
                    ret = item;
                    break;
                }
            }

            return ret;
        }
        #endregion Check

        #region GenCtrlTree

        /// <summary>
        /// Generate AHP tree for the control hierarchy.
        /// </summary>
        /// <returns>The tree.</returns>
        private AhpTree GenCtrlTree()
        {
            // The tree shape depends on the number of control layers. Zero layers and a single
            // layer get a synthetic root or a synthetic child. Two or more layers use the goal as
            // root and follow type 901 connections downward.
            AhpTree tree = null;

            // 如果没有控制层数据，则生成控制层根节点，并添加目标节点
            if (_velsabexModelData.ControlLayers.Count == 0)
            {
                // With no layers, a synthetic root takes the goal's type, and one synthetic child
                // with id Const.GoalId and type 202 stands for the single system. That child is
                // the leaf CheckAll finds for the zero-layer fallback.
                var rootElement = new ModelElement();
                rootElement.Id = Const.CtrlRootId;
                rootElement.TypeNumber = 201;
                rootElement.MainText = Const.CtrlRootName;
                rootElement.SortIndex = 1;
                tree = new AhpTree(rootElement);

                var modelElement = new ModelElement();
                modelElement.Id = Const.GoalId;
                modelElement.TypeNumber = 202;
                modelElement.MainText = Const.SystemName;
                modelElement.SortIndex = 2;
                var nodeInfo = new AhpTreeNode(modelElement);
                tree.AddChild(tree.Root, nodeInfo);
            }

            // 如果控制层只有一层
            else if (_velsabexModelData.ControlLayers.Count == 1)
            {
                // A one-element layer is either a goal or a single type 202 element. Each case
                // returns its own two-level tree as soon as the element is found.
                if (_velsabexModelData.ControlLayers[0].Count == 1)
                {
                    foreach (var item in _velsabexModelData.CtrlLayerElements)
                    {
                        if (!_velsabexModelData.ControlLayers[0][0].Id.Equals(item.Id))
                        {
                            continue;
                        }

                        // 如果是目标，则目标作为根节点
                        if (item.TypeNumber == 201)
                        {
                            // A lone goal becomes the root, and the synthetic Const.GoalId child
                            // is placed right after it. For example, a goal with SortIndex 5 gives
                            // the child SortIndex 6.
                            tree = new AhpTree(item);

                            var modelElement = new ModelElement();
                            modelElement.Id = Const.GoalId;
                            modelElement.TypeNumber = 202;
                            modelElement.MainText = Const.SystemName;
                            modelElement.SortIndex = item.SortIndex + 1;
                            var nodeInfo = new AhpTreeNode(modelElement);
                            tree.AddChild(tree.Root, nodeInfo);
                            return tree;
                        }

                        // 如果是备择，则生成控制层根节点
                        if (item.TypeNumber == 202)
                        {
                            // A lone type 202 element sits under a synthetic root. Its SortIndex
                            // is overwritten with 2, which changes the model element itself.
                            var rootElement = new ModelElement();
                            rootElement.Id = Const.CtrlRootId;
                            rootElement.TypeNumber = 201;
                            rootElement.MainText = Const.CtrlRootName;
                            rootElement.SortIndex = 1;
                            tree = new AhpTree(rootElement);

                            item.SortIndex = 2;
                            var nodeInfo = new AhpTreeNode(item);
                            tree.AddChild(tree.Root, nodeInfo);
                            return tree;
                        }
                    }
                }
                else
                {
                    // Several elements in one layer, as built when there is no goal and several
                    // type 202 elements, all hang directly under a synthetic root. A layer id with
                    // no matching element is skipped.
                    var rootElement = new ModelElement();
                    rootElement.Id = Const.CtrlRootId;
                    rootElement.TypeNumber = 201;
                    rootElement.MainText = Const.CtrlRootName;
                    rootElement.SortIndex = 1;
                    tree = new AhpTree(rootElement);

                    foreach (var item in _velsabexModelData.ControlLayers[0])
                    {
                        foreach (var item2 in _velsabexModelData.CtrlLayerElements)
                        {
                            if (!item.Id.Equals(item2.Id))
                            {
                                continue;
                            }

                            // Only type 202 elements may sit under the synthetic root. Any other
                            // type throws AhpTreeGenException instead of producing an error entry.
                            if (item2.TypeNumber != 202)
                            {
                                throw new AhpTreeGenException(Const.WrongElementTypeInCtrlLayer);
                            }

                            // The model element itself is wrapped, not copied, so the tree node
                            // and CtrlLayerElements refer to the same object.
                            var treeNode = new AhpTreeNode(item2);
                            tree.AddChild(tree.Root, treeNode);
                            break;
                        }
                    }
                }
            }

            // 如果控制层至少有两层，以此建立树节点
            else
            {
                // 记录已处理过的连接线
                var processedConns = new List<string>();
                // 记录已创建的树节点
                var createdTreeNodes = new List<AhpTreeNode>();

                // 首先以目标节点作为树的根节点
                ModelElement goal = null;
                // The first type 201 element in list order becomes the root. With no goal, tree
                // building throws.
                foreach (var item in _velsabexModelData.CtrlLayerElements)
                {
                    if (item.TypeNumber == 201)
                    {
                        goal = item;
                        break;
                    }
                }

                if (goal == null)
                {
                    throw new AhpTreeGenException(Const.ErrorOccorredWhenGenTree);
                }

                // The recursion fills the tree from the root. The two lists are shared across
                // every level, so each connection is used at most once and nodes can be found
                // again by id.
                tree = new AhpTree(goal);
                AddChildrenElementsToNode(tree, tree.Root, processedConns, createdTreeNodes);
            }

            return tree;
        }

        /// <summary>
        /// Add Children To the node.
        /// </summary>
        /// <param name="tree">The AHP tree.</param>
        /// <param name="node">The AHP tree node.</param>
        /// <param name="processedConnections">The processed connections.</param>
        /// <param name="createdTreeNodes">The created tree nodes.</param>
        private void AddChildrenElementsToNode(AhpTree tree, AhpTreeNode node, List<string> processedConnections, List<AhpTreeNode> createdTreeNodes)
        {
            // Children of one node are all added before any of them is expanded. This gives a
            // depth-first build in connection order.
            var tempNodes = new List<AhpTreeNode>();

            foreach (var conn in _velsabexModelData.CtrlLayerConnections)
            {
                // Only type 901 connections build the tree, although the layer walk in
                // CheckControlLayer follows connections of every type.
                if (conn.TypeNumber == 901)
                {
                    ModelElement target = null;
                    string targetId = null;

                    if (conn.SourceElementId.Equals(node.Element.Id))
                    {
                        bool isFound = false;

                        // A connection already used anywhere in the tree is skipped. This limits
                        // the recursion to the number of connections and ends it even when the
                        // connections form a cycle.
                        foreach (var processed in processedConnections)
                        {
                            if (conn.Id.Equals(processed))
                            {
                                isFound = true;
                                break;
                            }
                        }

                        if (!isFound)
                        {
                            targetId = conn.TargetElementId;

                            // The target must be a control-layer element. An unknown id throws
                            // AhpTreeGenException.
                            foreach (var item in _velsabexModelData.CtrlLayerElements)
                            {
                                if (item.Id.Equals(targetId))
                                {
                                    target = item;
                                    break;
                                }
                            }

                            if (target != null)
                            {
                                AhpTreeNode treeNode = null;
                                // The loop does not stop early, so if an element was wrapped more
                                // than once, the last wrapper wins. The goal root is not in
                                // createdTreeNodes, so a connection back to the goal gets a new
                                // wrapper.
                                foreach (var item in createdTreeNodes)
                                {
                                    if (item.Element.Id.Equals(target.Id))
                                    {
                                        treeNode = item;
                                    }
                                }

                                // An element that already has a tree node reuses it. For example,
                                // with C1→A and C2→A, the same AhpTreeNode for A is passed to
                                // AddChild under both parents.
                                if (treeNode == null)
                                {
                                    treeNode = new AhpTreeNode(target);
                                }

                                // The child is attached before the connection is marked as used.
                                // The connection id and the node are both recorded for later
                                // levels.
                                tree.AddChild(node, treeNode);
                                tempNodes.Add(treeNode);

                                // createdTreeNodes gains an entry on every use, even for a reused
                                // node, so it can list the same node more than once.
                                processedConnections.Add(conn.Id);
                                createdTreeNodes.Add(treeNode);
                            }
                            else
                            {
                                // Reached only when the target id names no control-layer element.
                                // This aborts the whole tree build.
                                throw new AhpTreeGenException(Const.ErrorOccorredWhenGenTree);
                            }
                        }
                    }
                }
            }

            // Expanding the new children afterwards means that connections consumed by earlier
            // siblings' subtrees are not followed again under later siblings.
            foreach (var node1 in tempNodes)
            {
                AddChildrenElementsToNode(tree, node1, processedConnections, createdTreeNodes);
            }
        }
        #endregion GenCtrlTree

        #endregion Method
    }
}
