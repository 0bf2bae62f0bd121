using System;
using System.Collections.Generic;
using ObleRo.Common;
using System.Timers;

namespace ObleRo.DataStructure
{
    /// <summary>
    /// VELSABEX data model
    /// </summary>
    public class VelsabexModel
    {
        /// <summary>
        /// goal
        /// </summary>
        public string GoalText { get; set; }

        /// <summary>
        /// goal id
        /// </summary>
        public string GoalId { get; set; }

        /// <summary>
        /// ctrl layer each element
        /// </summary>
        public List<ModelElement> CtrlLayerElements { get; set; }

        /// <summary>
        /// ctrl layer connections
        /// </summary>
        public List<ModelConnection> CtrlLayerConnections { get; set; }

        /// <summary>
        /// control layers
        /// </summary>
        public List<List<CtrlNodeInfo>> ControlLayers { get; set; }

        /// <summary>
        /// control setting of structure and coefficients
        /// </summary>
        public ControlSetting ControlSettingData { get; set; }

        /// <summary>
        /// unweighted mutual comparison tree of control layer
        /// </summary>
        public AhpTree ControlLayerTree { get; set; }

        /// <summary>
        /// VELSABEX networks in NW layer
        /// </summary>
        public List<VelsabexNetwork> Networks { get; set; }

        #region save summary data of all ahp matrix

        /// <summary>
        /// id and weight pairs of ahp matrixcsv
        /// </summary>
        public List<IdDoublePair> IdAndWeightPairsOfAhpMatricesDouble { get; set; }
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public VelsabexModel()
        {
            // ControlLayers, ControlLayerTree, GoalText, GoalId and
            // IdAndWeightPairsOfAhpMatricesDouble are left null here, so callers must set them
            // before use.
            ControlSettingData = new ControlSetting();
            CtrlLayerElements = new List<ModelElement>();
            CtrlLayerConnections = new List<ModelConnection>();
            Networks = new List<VelsabexNetwork>();
        }

        /// <summary>
        /// set control setting
        /// </summary>
        /// <param name="type">structure type</param>
        /// <param name="express">formula</param>
        /// <param name="args">arguments</param>
        public void SetControlSetting(ControlStructureType type, string express, List<double> args, List<CriterionWeightSetting> weights)
        {
            // Every argument is stored by reference without copying, so later changes to args or
            // weights by the caller show up in ControlSettingData.
            ControlSettingData.ControlStructure = type;
            ControlSettingData.CalcExpression = express;
            ControlSettingData.CalcArgs = args;
            ControlSettingData.WeightOfCriteria = weights;
        }

        /// <summary>
        /// get element id by the element's main text
        /// </summary>
        /// <param name="text">text</param>
        /// <returns>element id</returns>
        public List<string> GetElementIdByElementMainText(string text)
        {
            // Text is not unique, so every match is returned in search order: control layer first,
            // then clusters and nodes of each network. The list is empty when nothing matches.
            List<string> returnId = new List<string>();

            foreach (ModelElement mdlElem in this.CtrlLayerElements)
            {
                // Matching uses exact, case-sensitive string equality, and a null MainText throws
                // here.
                if (mdlElem.MainText.Equals(text))
                    returnId.Add(mdlElem.Id);
            }

            foreach (VelsabexNetwork network in this.Networks)
            {
                foreach (ModelElement mdlElem in network.Clusters)
                {
                    if (mdlElem.MainText.Equals(text))
                        returnId.Add(mdlElem.Id);
                }

                foreach (ModelElement mdlElem in network.Nodes)
                {
                    if (mdlElem.MainText.Equals(text))
                        returnId.Add(mdlElem.Id);
                }
            }

            return returnId;
        }

        /// <summary>
        /// get element by id
        /// </summary>
        /// <param name="id">element id</param>
        /// <returns>if not contain null</returns>
        public ModelElement GetElementById(string id)
        {
            ModelElement returnElem = null;

            // Search order decides which element wins when ids are duplicated. The control layer
            // is searched first, then the clusters of each network, then its nodes.
            foreach (ModelElement ctrlElem in CtrlLayerElements)
            {
                if (ctrlElem.Id.Equals(id))
                {
                    returnElem = ctrlElem;
                    return returnElem;
                }
            }

            foreach (VelsabexNetwork velsabexNw in this.Networks)
            {
                foreach (ModelElement velsabexNwClst in velsabexNw.Clusters)
                {
                    if (velsabexNwClst.Id.Equals(id))
                    {
                        returnElem = velsabexNwClst;
                        return returnElem;
                    }
                }

                foreach (ModelElement velsabexNwNode in velsabexNw.Nodes)
                {
                    if (velsabexNwNode.Id.Equals(id))
                    {
                        returnElem = velsabexNwNode;
                        return returnElem;
                    }
                }
            }

            // Reached only when no id matched, so the result is null and callers must check for
            // it.
            return returnElem;
        }

        /// <summary>
        /// get the cluster by element id
        /// </summary>
        /// <param name="id">element id saved in cluster's content</param>
        /// <returns>cluster</returns>
        public ModelElement GetClusterOfNode(string id)
        {
            // Only network clusters are searched; control layer elements are never seen as
            // clusters.
            ModelElement returnElem = null;

            foreach (VelsabexNetwork velsabexNw in this.Networks)
            {
                // Null cluster lists and null member lists are skipped instead of throwing, unlike
                // in the lookups above.
                if (velsabexNw.Clusters != null)
                {
                    foreach (ModelElement velsabexNwClst in velsabexNw.Clusters)
                    {
                        if (velsabexNwClst.ElementsOfCluster != null)
                        {
                            foreach (ModelElement velsabexNwClstNode in velsabexNwClst.ElementsOfCluster)
                            {
                                if (velsabexNwClstNode.Id.Equals(id))
                                {
                                    // The first cluster that lists the id is returned, so a node
                                    // held by more than one cluster gives the earliest in network
                                    // and cluster order.
                                    returnElem = velsabexNwClst;
                                    return returnElem;
                                }
                            }
                        }
                    }
                }
            }

            // Null when no cluster lists the id.
            return returnElem;
        }
    }
}
