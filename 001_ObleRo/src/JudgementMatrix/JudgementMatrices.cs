/*
 * Holds a model's pairwise judgement matrices in three groups and runs the calculations on them:
 * control-layer matrices, cluster matrices per network and node matrices per network. The public
 * getters and setters find their target through the private GetMatrix helper, by upper element ID
 * and, for node matrices, also by owner cluster ID. CalcAhp and CalcAhp4Sensitive calculate every
 * control matrix and push weights down the AHP tree from the root, then collect and normalize the
 * leaf weights. CalcNetworkMatricesAndGenSuperMatrix calculates one network's matrices and builds
 * a cluster weight matrix plus unweighted, weighted and column-normalized supermatrices from them.
 * Write, Read and Clone persist and copy the three groups.
 */
using System;
using System.Collections.Generic;
using System.Text;

using ObleRo.Exceptions;
using ObleRo.DataStructure;
using ObleRo.Utilities;
using ObleRo.JudgementMatrix.SuperMatrixRelated;

using System.Xml;

namespace ObleRo.JudgementMatrix
{
    /// <summary>
    /// Container whose three lists are the state shared by all members. The calculation methods
    /// call Calculate on the stored JudgementMatrix objects and then read each matrix's
    /// CalcResultMatrix.
    /// </summary>
    public class JudgementMatrices
    {
        /// <summary>
        /// Written as an attribute by Write and restored by Read. The constructor fills it with a
        /// new GUID string, so a copy made by Clone gets its own value rather than this one.
        /// </summary>
        public string Uuid { get; set; }
        /// <summary>
        /// Matrices of the control layer, searched by upper element ID alone. CalcAhp and
        /// CalcAhp4Sensitive calculate every one of them.
        /// </summary>
        public List<JudgementMatrix> ControlMatrices { get; set; }
        /// <summary>
        /// Cluster-level matrices grouped by network. GetMatrix falls back to these when
        /// ownerClusterId is null and no control matrix matches. The supermatrix builder reads them
        /// to fill the cluster weight matrix.
        /// </summary>
        public List<JudgementMatricesOfANetwork> NetworkClusterMatrices { get; set; }
        /// <summary>
        /// Element-level matrices grouped by network. They are told apart by upper element ID
        /// together with owner cluster ID, because one upper element can head one matrix per
        /// compared cluster.
        /// </summary>
        public List<JudgementMatricesOfANetwork> NetworkNodeMatrices { get; set; }

        /// <summary>
        /// Packs already computed network results into a SuperMatricesOfNetwork, taking the ID and
        /// structure type from the network itself. It returns null when any argument other than the
        /// unweighted and weighted supermatrices is null, so only those two may be absent.
        /// </summary>
        public SuperMatricesOfNetwork SensitiveCalcByWeightMatrixAndFinalSupermatrix(VelsabexNetwork network, string networkName,
                    List<SubMatrixInfo> subMatrixInfo, List<JudgementMatrix4Calc> clusterMatricesResult, List<JudgementMatrix4Calc> nodeMatricesResult,
                    ObleRo.JudgementMatrix.SuperMatrixRelated.WeightMatrix weightMatrix, ObleRo.JudgementMatrix.SuperMatrixRelated.SuperMatrix unweightedSuperMatrix,
                    ObleRo.JudgementMatrix.SuperMatrixRelated.SuperMatrix weightedSuperMatrix, ObleRo.JudgementMatrix.SuperMatrixRelated.SuperMatrix finalSuperMatrix)
        {
            if (network == null || networkName == null || subMatrixInfo == null || clusterMatricesResult == null || nodeMatricesResult == null || weightMatrix == null || finalSuperMatrix == null) return null;

            return new SuperMatricesOfNetwork(network.CtrlCriterionId, networkName, network.StructureType, subMatrixInfo, clusterMatricesResult, nodeMatricesResult,
                                                weightMatrix, unweightedSuperMatrix, weightedSuperMatrix, finalSuperMatrix);
        }

        #region 构造函数
        /// <summary>
        /// Starting with empty lists lets the lookups and calculation loops iterate without null
        /// checks right after construction.
        /// </summary>
        public JudgementMatrices()
        {//构造函数
            Uuid = Guid.NewGuid().ToString();
            ControlMatrices = new List<JudgementMatrix>();
            NetworkClusterMatrices = new List<JudgementMatricesOfANetwork>();
            NetworkNodeMatrices = new List<JudgementMatricesOfANetwork>();
        }
        #endregion
        #region 其他的方法
        //----------------------------数据的获取与设定-----------------------------
        #region 获取矩阵信息
        public JudgementMatrix GetMatrixByUpperOfControlMatrix(string upperId)
        {//根据上层属性ID查询一组控制矩阵的矩阵
            // Returns the first control matrix whose upper element ID equals upperId, or null.
            // Equals is called on the stored ID, so every stored matrix needs a non-null
            // UpperElementId.
            JudgementMatrix rst = null;
            foreach (JudgementMatrix matrix in ControlMatrices)
            {
                if (matrix.UpperElementId.Equals(upperId))
                {
                    rst = matrix;
                    break;
                }
            }
            return rst;
        }

        public JudgementMatrix GetMatrixByUpperOfClusterMatrix(string upperId)
        {//根据上层属性ID查询一组维度指标矩阵的矩阵
            // Scans the cluster matrices of every network. The break leaves only the inner loop,
            // so a match in a later network replaces one found in an earlier network; the result
            // is null when nothing matches.
            JudgementMatrix rst = null;
            foreach (JudgementMatricesOfANetwork row in NetworkClusterMatrices)
            {
                foreach (JudgementMatrix matrix in row.Matrices)
                {
                    if (matrix.UpperElementId.Equals(upperId))
                    {
                        rst = matrix;
                        break;
                    }
                }
            }
            return rst;
        }

        public List<JudgementMatrix> GetMatricesByUpperOfNodeMatrix(string upperId)
        {//根据上层属性ID查询一组网络层矩阵的矩阵
            // Collects every node matrix headed by this upper element across all networks, one per
            // owner cluster that has one. An empty list, not null, means none was found.
            List<JudgementMatrix> rst = new List<JudgementMatrix>();

            foreach (JudgementMatricesOfANetwork row in NetworkNodeMatrices)
            {
                foreach (JudgementMatrix matrix in row.Matrices)
                {
                    if (matrix.UpperElementId.Equals(upperId))
                    {
                        rst.Add(matrix);
                    }
                }
            }
            return rst;
        }

        public JudgementMatrix GetMatricesByUpperAnClusterIDOfNodeMatrix(string upperId, string clusterId)
        {
            // Both the upper element and the owner cluster must match, and the method returns at
            // the first hit. This picks out the single node matrix for one upper element and one
            // compared cluster, or null.
            JudgementMatrix rst = null;
            foreach (JudgementMatricesOfANetwork row in NetworkNodeMatrices)
            {
                foreach (JudgementMatrix matrix in row.Matrices)
                {
                    if (!matrix.UpperElementId.Equals(upperId)) continue;
                    if (!matrix.OwnerClusterId.Equals(clusterId)) continue;

                    rst = matrix;
                    return rst;
                }
            }
            return rst;
        }
        #endregion

        #region 设置矩阵数值
        public double GetMatrixItemRelativeValue(string upperId, string ownerClusterId, string lowerElement1Id, string lowerElement2Id)
        {
            // The matrix is found through GetMatrix, and then the RelativeValue stored for the
            // ordered pair (lowerElement1Id, lowerElement2Id) is read. The pair is matched in that
            // order only, so asking for (B, A) when (A, B) is stored finds nothing. -1 is returned
            // when the matrix or the pair is missing.
            double rst = -1;

            JudgementMatrix matrix = GetMatrix(upperId, ownerClusterId);
            if (matrix != null)
            {
                foreach (RelativeValue item in matrix.RelativeValues)
                {//判断顺位是否正确
                    if (item.Element1Id.Equals(lowerElement1Id))
                    {
                        if (item.Element2Id.Equals(lowerElement2Id))
                        {
                            rst = item.Value;
                            break;
                        }
                    } //获取矩阵之间的相对值
                }
            }

            return rst;
        }

        public double GetMatrixItemAbsolutValue(string upperId, string ownerClusterId, string lowerElementId)
        {
            // Returns the absolute value stored for one lower element of the matrix found by
            // GetMatrix, or -1 when the matrix or the element is missing.
            double rst = -1;

            JudgementMatrix matrix = GetMatrix(upperId, ownerClusterId);
            if (matrix != null)
            {
                foreach (AbsolutValue item in matrix.AbsolutValues)
                {
                    if (item.ElementId.Equals(lowerElementId))
                    {
                        rst = item.Value;
                        break;
                    }//得到比较对象的绝对值
                }
            }

            return rst;
        }

        public bool SetMatrixItemRelativeValue(string upperId, string ownerClusterId, string lowerElement1Id, string lowerElement2Id, double value)
        {
            // Overwrites the relative value of the ordered pair and then has the matrix rebuild
            // its absolute values from the relatives, so both views agree. It returns false,
            // changing nothing, when the matrix or the pair is missing.
            bool rst = false;

            JudgementMatrix matrix = GetMatrix(upperId, ownerClusterId);
            if (matrix != null)
            {
                foreach (RelativeValue item in matrix.RelativeValues)
                {
                    if (item.Element1Id.Equals(lowerElement1Id))
                    {
                        if (item.Element2Id.Equals(lowerElement2Id))
                        {
                            item.Value = value;
                            rst = true;
                            // Regeneration runs after the new value is stored, so the rebuilt
                            // absolutes already include it.
                            matrix.GenAbsolutesByRelatives();
                            break;
                        }
                    } //判断顺序
                }
            }

            return rst;
        }

        public bool SetMatrixItemAbsolutValue(string upperId, string ownerClusterId, string lowerElementId, double value)
        {
            // Mirror of the relative setter: it stores the absolute value, then regenerates the
            // relatives from the absolutes. It returns false when the matrix or the element is not
            // found.
            bool rst = false;

            JudgementMatrix matrix = GetMatrix(upperId, ownerClusterId);
            if (matrix != null)
            {
                foreach (AbsolutValue item in matrix.AbsolutValues)
                {
                    if (item.ElementId.Equals(lowerElementId))
                    {
                        item.Value = value;
                        rst = true;
                        matrix.GenRelativesByAbsolutes();
                        break;
                    }
                }
            }

            return rst;
        }

        public bool IsMatrixInversely(string upperId, string ownerClusterId)
        {
            // Reports the IsInversely flag of the matrix found by GetMatrix. A missing matrix also
            // yields false, so false alone does not prove that the matrix exists.
            bool rst = false;

            JudgementMatrix matrix = GetMatrix(upperId, ownerClusterId);
            if (matrix != null)
            {
                rst = matrix.IsInversely;
            }
            else
            {
                rst = false;
            }

            return rst;
        }

        public bool SetMatrixInversely(string upperId, string ownerClusterId, bool isInversely)
        {
            // Sets the flag and returns true only when GetMatrix finds the matrix; otherwise
            // nothing changes.
            bool rst = false;

            JudgementMatrix matrix = GetMatrix(upperId, ownerClusterId);
            if (matrix != null)
            {
                matrix.IsInversely = isInversely;
                rst = true;
            }

            return rst;
        }
        #endregion
        //-------------------------数据的获取与设定结束----------------------------

        #region 计算单个矩阵
        public JudgementMatrix4Calc CalcMatrix(string upperId, string ownerClusterId, bool isAdjust, AdjustMethod adjustMethod)
        {
            // Calculates one stored matrix with no aggregated input, using the given adjustment
            // settings. It returns the CalcResultMatrix the matrix holds afterwards, or null when
            // GetMatrix finds nothing.
            JudgementMatrix matrix = GetMatrix(upperId, ownerClusterId);
            if (matrix == null) return null;

            matrix.Calculate(null, adjustMethod, isAdjust);
            return matrix.CalcResultMatrix;
        }
        #endregion
        #region 矩阵的数据检查
        public List<CheckErrorOfModel> CheckMatrix()
        {
            // Refreshes and checks every matrix in all three groups: control first, then cluster,
            // then node. It returns one CheckErrorOfModel per matrix whose status
            // GetMatrixErrorByStatus maps to an error; an empty list means every status passed.
            List<CheckErrorOfModel> rst = new List<CheckErrorOfModel>();


            CheckErrorOfModel item = null;
            foreach (JudgementMatrix matrix in ControlMatrices)
            {
                matrix.RefreshStatus();
                item = GetMatrixErrorByStatus(matrix);
                if (item != null) rst.Add(item);
            }

            foreach (JudgementMatricesOfANetwork network in NetworkClusterMatrices)
            {
                foreach (JudgementMatrix matrix in network.Matrices)
                {
                    matrix.RefreshStatus();
                    item = GetMatrixErrorByStatus(matrix);
                    if (item != null) rst.Add(item);
                }
            }

            foreach (JudgementMatricesOfANetwork network in NetworkNodeMatrices)
            {
                foreach (JudgementMatrix matrix in network.Matrices)
                {
                    matrix.RefreshStatus();
                    item = GetMatrixErrorByStatus(matrix);
                    if (item != null) rst.Add(item);
                }
            }
            

            return rst;
        }
        #endregion
        #region 计算AHP结果
        /// <summary>
        /// Computes the global weight of each leaf of the AHP tree. The root's matrix gets weight
        /// 1, and queued nodes are then weighted one at a time: a node's weight is the sum, over
        /// every calculated matrix that lists it as a lower element, of its local weight times that
        /// matrix's WeightinessToGoal. Example: the root gives A 0.6 and B 0.4, A's matrix gives X
        /// 0.5 and B's gives X 0.25, so X = 0.3 + 0.1 = 0.4.
        /// </summary>
        public bool CalcAhp(AhpTree ahpTree, List<List<CtrlNodeInfo>> controlLayers, List<JudgementMatrix4Calc> aggregatedMatrices,
                            bool isAdjust, AdjustMethod adjustMethod,
                            out List<JudgementMatrix4Calc> resultMatrices4Calc, out List<AhpResultItem> finalResults, out List<AhpResultItem> finalResultsSensitive,
                            bool isSpecialWeightOfMatrix = false, string specialUpperId = null, List<PairOfElementIdAndWeight> lowerShapeIDWeightPairs = null,
                            bool isResultSensitive = false)
        {//计算AHP结果的方法

            //检验参数的有效性，无效则直接退出
            if (ahpTree == null || controlLayers == null || aggregatedMatrices == null)
            {
                resultMatrices4Calc = null;
                finalResults = null;
                finalResultsSensitive = null;
                return false;
            }

            // A model without control layers cannot be scored, because the last layer is needed
            // later to recognise leaf items and to label them.
            if (controlLayers.Count <= 0)
            {
                resultMatrices4Calc = null;
                finalResults = null;
                finalResultsSensitive = null;
                return false;
            }

            //存储计算的最终结果
            List<AhpResultItem> rst = new List<AhpResultItem>();
            List<AhpResultItem> rstSensitive = new List<AhpResultItem>();
            // The last control layer supplies the leaf IDs that the queue ordering defers and the
            // texts attached to result items.
            List<CtrlNodeInfo> lastLayer = controlLayers[controlLayers.Count - 1];

            //为存储等到的判断矩阵
            List<JudgementMatrix4Calc> calcedMatrices = new List<JudgementMatrix4Calc>();

            // specialMatrix and specialWeights serve the optional what-if run. specialWeights
            // keeps the original local weights, one slot per entry of lowerShapeIDWeightPairs, so
            // that they can be written back afterwards.
            JudgementMatrix4Calc specialMatrix = null;     //特别指定矩阵专用
            double[] specialWeights = null;                     //特别指定矩阵专用
            if (lowerShapeIDWeightPairs != null)
            {
                specialWeights = new double[lowerShapeIDWeightPairs.Count];
            }

            // calcedMatrices collects the CalcResultMatrix of each control matrix in
            // ControlMatrices order. The propagation below reads and writes weights only through
            // this list.
            foreach (JudgementMatrix matrix in ControlMatrices)
            {
                JudgementMatrix4Calc item = null;
                if (aggregatedMatrices != null)
                {
                    foreach (JudgementMatrix4Calc element in aggregatedMatrices)
                    {
                        // A control matrix has no owner cluster. Only an aggregated matrix with a
                        // null OwnerClusterID and the same upper element is passed to Calculate,
                        // and item stays null when none matches.
                        if (element.OwnerClusterID == null && element.UpperElementID == matrix.UpperElementId)
                        {
                            item = element;
                            break;
                        }
                    }
                }

                matrix.Calculate(item, adjustMethod, isAdjust);
                calcedMatrices.Add(matrix.CalcResultMatrix);
            }

            //特别指定某个矩阵的权重，或者虚拟某个判断矩阵的权重，但不保存到真实矩阵当中
            if (isSpecialWeightOfMatrix)
            {
                // Before propagation, each listed lower element's local weight in the matrix
                // headed by specialUpperId is saved into specialWeights at the same index and
                // replaced by the given weight. Example: pairs (X, 0.7) and (Y, 0.3) over stored
                // weights 0.5 and 0.5 save 0.5 and 0.5, and the propagation then runs with 0.7 and
                // 0.3.
                specialMatrix = GetMatrixByShapeID(specialUpperId, calcedMatrices);
                if (specialMatrix != null && lowerShapeIDWeightPairs != null)
                {
                    for (int i = 0; i < lowerShapeIDWeightPairs.Count; i++)
                    {
                        specialWeights[i] = specialMatrix.GetWeightinessScaleByElementID(lowerShapeIDWeightPairs[i].ElementId);
                        specialMatrix.SetWeightinessScaleByElementID(lowerShapeIDWeightPairs[i].ElementId, lowerShapeIDWeightPairs[i].Weight);
                    }
                }
            }

            //先处理第一层控制层对根超级工程的权重
            SetItemWeightiness(ahpTree.Root.Element.Id, 1, calcedMatrices);

            // Holds tree node IDs that are waiting for their global weight. It starts with the
            // root's children, and AddInfluencingShapeIDs never adds an ID that is already
            // waiting.
            List<string> itemsToProcess = new List<string>();
            //打入一个队列中
            AddInfluencingShapeIDs(ahpTree, ahpTree.Root.Element.Id, itemsToProcess);
            //只有一层
            if (itemsToProcess.Count == 0)
            {
                // When the root has no children there is nothing to propagate. The overridden
                // weights are restored first, and the method then reports failure with all outputs
                // null.
                if (isSpecialWeightOfMatrix)
                {
                    specialMatrix = GetMatrixByShapeID(specialUpperId, calcedMatrices);
                    if (specialMatrix != null && specialWeights != null)
                    {
                        for (int i = 0; i < specialWeights.Length; i++)
                        {
                            specialMatrix.SetWeightinessScaleByElementID(lowerShapeIDWeightPairs[i].ElementId, specialWeights[i]);
                        }
                    }
                }

                resultMatrices4Calc = null;
                finalResults = null;
                finalResultsSensitive = null;
                return false;
            }

            // Reused on every pass to collect the calculated matrices that list the current item
            // among their lower elements.
            List<JudgementMatrix4Calc> validMatrices = new List<JudgementMatrix4Calc>();
            //每次循环只处理一个父元素和下层元素的组合
            int indexInProceQueue = 0;
            // Each pass removes one item and queues that item's children that are not already
            // waiting.
            while (itemsToProcess.Count > 0)
            {
                validMatrices.Clear();
                StringBuilder queueString = new StringBuilder();
                for (int i = 0; i < itemsToProcess.Count; i++)
                {
                    AhpTreeNode element1 = ahpTree.GetNodeById(itemsToProcess[i]);

                    queueString.Append(element1.Element.MainText + ".Which;");
                }

                // Items that are not in the last control layer are taken first, so an intermediate
                // node's matrix receives its WeightinessToGoal before any leaf reads it. Once only
                // leaves remain, the front item is taken.
                indexInProceQueue = GetNextIndexInItemProcessQueue(itemsToProcess, lastLayer);
                string itemID = itemsToProcess[indexInProceQueue];

                // An item can sit under several parents, so every matrix that lists it as a lower
                // element contributes to its weight.
                foreach (JudgementMatrix4Calc matrix in calcedMatrices)
                {
                    if (HasSpecialShapeID(matrix, itemID))
                    {
                        validMatrices.Add(matrix);
                    }
                }

                double itemWeight = 0;
                for (int i = 0; i < validMatrices.Count; i++)
                {
                    // A negative WeightinessToGoal means this parent matrix has not been given its
                    // global weight yet, so a child has been reached before its parent. The
                    // calculation stops with an exception rather than using that value.
                    if (validMatrices[i].WeightinessToGoal < 0)
                    {
                        throw new Exception("WeightinessToGoal == -1 : 没有按照拓扑顺序进行数据获取.");
                    }
                    // Local weight times the parent's global weight. When no matrix contains the
                    // item, the sum stays 0.
                    itemWeight += validMatrices[i].GetWeightinessScaleByElementID(itemID) * validMatrices[i].WeightinessToGoal;
                }

                // If the item heads a calculated matrix, its weight becomes that matrix's
                // WeightinessToGoal for its own children. Otherwise it has nothing below it and is
                // recorded as a result, labelled with its text from the last control layer, or
                // null if it is not listed there.
                if (!SetMatrixWeightinessByUpperID(calcedMatrices, itemID, itemWeight))
                {
                    string text = null;
                    foreach (CtrlNodeInfo element in controlLayers[controlLayers.Count - 1])
                    {
                        if (element.Id.Equals(itemID))
                        {
                            text = element.Text;
                            break;
                        }
                    }
                    AhpResultItem rstItem = new AhpResultItem(itemID, text, itemWeight);
                    // The flag only chooses which of the two output lists receives the item; the
                    // other list stays empty for the whole run.
                    if (isResultSensitive)
                    {
                        rstSensitive.Add(rstItem);
                    }
                    else
                    {
                        rst.Add(rstItem);
                    }
                }
                // The item is removed at the index chosen above, not from the front, and its
                // children are then appended to the end of the queue.
                itemsToProcess.RemoveAt(indexInProceQueue);
                AddInfluencingShapeIDs(ahpTree, itemID, itemsToProcess);
            }

            //特别指定某个矩阵的权重，或者虚拟某个判断矩阵的权重，但不保存到真实矩阵当中
            if (isSpecialWeightOfMatrix)
            {
                // The saved original local weights are written back, so the what-if weights do not
                // remain in the returned matrices.
                specialMatrix = GetMatrixByShapeID(specialUpperId, calcedMatrices);
                if (specialMatrix != null && specialWeights != null)
                {
                    for (int i = 0; i < specialWeights.Length; i++)
                    {
                        specialMatrix.SetWeightinessScaleByElementID(lowerShapeIDWeightPairs[i].ElementId, specialWeights[i]);
                    }
                }
            }

            // Result weights are divided by their sum so that they add up to 1. Example: raw leaf
            // weights 0.2 and 0.6 sum to 0.8 and become 0.25 and 0.75.
            double sum = 0;
            if (isResultSensitive)
            {
                foreach (AhpResultItem ahpResult in rstSensitive)
                {
                    sum += ahpResult.Value;
                }
                foreach (AhpResultItem ahpResult in rstSensitive)
                {
                    ahpResult.Value = ahpResult.Value / sum;
                }
            }
            else
            {
                foreach (AhpResultItem ahpResult in rst)
                {
                    sum += ahpResult.Value;
                }
                foreach (AhpResultItem ahpResult in rst)
                {
                    ahpResult.Value = ahpResult.Value / sum;
                }
            }

            // Both result lists are returned on success, although only the one selected by
            // isResultSensitive has any entries.
            resultMatrices4Calc = calcedMatrices;
            finalResults = rst;
            finalResultsSensitive = rstSensitive;

            return true;
        }

        /// <summary>
        /// Same propagation as CalcAhp, but the what-if step can override several matrices at once.
        /// specialUpperIds[i] names a matrix and lowerShapeIDWeightPairsOfMatices[i] holds its
        /// replacement weights, matched by index. The originals are saved per matrix in
        /// specialWeightsMatrixList and restored on both the early-exit path and the normal path.
        /// </summary>
        public bool CalcAhp4Sensitive(AhpTree ahpTree, List<List<CtrlNodeInfo>> controlLayers, List<JudgementMatrix4Calc> aggregatedMatrices,
                                        bool isAdjust, AdjustMethod adjustMethod,
                                        out List<JudgementMatrix4Calc> resultMatrices4Calc, out List<AhpResultItem> finalResults, out List<AhpResultItem> finalResultsSensitive,
                                        bool isSpecialWeightOfMatrix = false, List<string> specialUpperIds = null, List<List<PairOfElementIdAndWeight>> lowerShapeIDWeightPairsOfMatices = null,
                                        bool isResultSensitive = false)
        {//计算AHP结果的方法

            //检验参数的有效性，无效则直接退出
            if (ahpTree == null || controlLayers == null || aggregatedMatrices == null)
            {
                resultMatrices4Calc = null;
                finalResults = null;
                finalResultsSensitive = null;
                return false;
            }

            if (controlLayers.Count <= 0)
            {
                resultMatrices4Calc = null;
                finalResults = null;
                finalResultsSensitive = null;
                return false;
            }

            //存储计算的最终结果
            List<AhpResultItem> rst = new List<AhpResultItem>();
            List<AhpResultItem> rstSensitive = new List<AhpResultItem>();
            List<CtrlNodeInfo> lastLayer = controlLayers[controlLayers.Count - 1];

            //为存储等到的判断矩阵
            List<JudgementMatrix4Calc> calcedMatrices = new List<JudgementMatrix4Calc>();

            JudgementMatrix4Calc specialMatrix = null;                              //特别指定矩阵专用
            // One saved-weight array per overridden matrix, sized to that matrix's pair list, so
            // specialWeightsMatrixList[i][j] corresponds to
            // lowerShapeIDWeightPairsOfMatices[i][j].
            List<double[]> specialWeightsMatrixList = new List<double[]>();      //特别指定矩阵专用
            if (lowerShapeIDWeightPairsOfMatices != null)
            {
                for (int j = 0; j < lowerShapeIDWeightPairsOfMatices.Count; j++)
                {
                    double[] specialWeights = new double[lowerShapeIDWeightPairsOfMatices[j].Count];
                    specialWeightsMatrixList.Add(specialWeights);
                }
            }

            foreach (JudgementMatrix matrix in ControlMatrices)
            {
                JudgementMatrix4Calc item = null;
                if (aggregatedMatrices != null)
                {
                    foreach (JudgementMatrix4Calc element in aggregatedMatrices)
                    {
                        if (element.OwnerClusterID == null && element.UpperElementID == matrix.UpperElementId)
                        {
                            item = element;
                            break;
                        }
                    }
                }

                matrix.Calculate(item, adjustMethod, isAdjust);
                calcedMatrices.Add(matrix.CalcResultMatrix);
            }

            //特别指定某个矩阵的权重，或者虚拟某个判断矩阵的权重，但不保存到真实矩阵当中
            if (isSpecialWeightOfMatrix)
            {
                // specialUpperIds is indexed here without a null check. When
                // isSpecialWeightOfMatrix is true it must be supplied, with one pair list per ID
                // at the same index.
                for (int i = 0; i < specialUpperIds.Count; i++)
                {
                    string specialUpperId = specialUpperIds[i];
                    specialMatrix = GetMatrixByShapeID(specialUpperId, calcedMatrices);
                    if (specialMatrix != null && lowerShapeIDWeightPairsOfMatices != null)
                    {
                        for (int j = 0; j < lowerShapeIDWeightPairsOfMatices[i].Count; j++)
                        {
                            specialWeightsMatrixList[i][j] = specialMatrix.GetWeightinessScaleByElementID(lowerShapeIDWeightPairsOfMatices[i][j].ElementId);
                            specialMatrix.SetWeightinessScaleByElementID(lowerShapeIDWeightPairsOfMatices[i][j].ElementId, lowerShapeIDWeightPairsOfMatices[i][j].Weight);
                        }
                    }
                }
            }

            //先处理第一层控制层对根超级工程的权重
            SetItemWeightiness(ahpTree.Root.Element.Id, 1, calcedMatrices);

            List<string> itemsToProcess = new List<string>();
            //打入一个队列中
            AddInfluencingShapeIDs(ahpTree, ahpTree.Root.Element.Id, itemsToProcess);
            //只有一层
            if (itemsToProcess.Count == 0)
            {
                if (isSpecialWeightOfMatrix)
                {
                    // Restores each overridden matrix from its saved array before the early
                    // failure return, so no what-if weight survives the call.
                    for (int i = 0; i < specialUpperIds.Count; i++)
                    {
                        string specialUpperId = specialUpperIds[i];
                        specialMatrix = GetMatrixByShapeID(specialUpperId, calcedMatrices);
                        if (specialMatrix != null && specialWeightsMatrixList != null)
                        {
                            for (int j = 0; j < specialWeightsMatrixList[i].Length; j++)
                            {
                                specialMatrix.SetWeightinessScaleByElementID(lowerShapeIDWeightPairsOfMatices[i][j].ElementId, specialWeightsMatrixList[i][j]);
                            }
                        }
                    }
                }

                resultMatrices4Calc = null;
                finalResults = null;
                finalResultsSensitive = null;
                return false;
            }

            List<JudgementMatrix4Calc> validMatrices = new List<JudgementMatrix4Calc>();
            //每次循环只处理一个父元素和下层元素的组合
            int indexInProceQueue = 0;
            while (itemsToProcess.Count > 0)
            {
                validMatrices.Clear();
                StringBuilder queueString = new StringBuilder();
                for (int i = 0; i < itemsToProcess.Count; i++)
                {
                    AhpTreeNode element1 = ahpTree.GetNodeById(itemsToProcess[i]);

                    queueString.Append(element1.Element.MainText + ".Which;");
                }

                // Non-leaf items are taken first, as in CalcAhp, so each parent matrix is weighted
                // before its children read it.
                indexInProceQueue = GetNextIndexInItemProcessQueue(itemsToProcess, lastLayer);
                string itemID = itemsToProcess[indexInProceQueue];

                foreach (JudgementMatrix4Calc matrix in calcedMatrices)
                {
                    if (HasSpecialShapeID(matrix, itemID))
                    {
                        validMatrices.Add(matrix);
                    }
                }

                double itemWeight = 0;
                for (int i = 0; i < validMatrices.Count; i++)
                {
                    // As in CalcAhp, a parent that is not yet weighted stops the calculation
                    // rather than being used.
                    if (validMatrices[i].WeightinessToGoal < 0)
                    {
                        throw new Exception("WeightinessToGoal == -1 : 没有按照拓扑顺序进行数据获取.");
                    }
                    itemWeight += validMatrices[i].GetWeightinessScaleByElementID(itemID) * validMatrices[i].WeightinessToGoal;
                }

                // A false return means the item heads no matrix, so it is reported as a leaf
                // result.
                if (!SetMatrixWeightinessByUpperID(calcedMatrices, itemID, itemWeight))
                {
                    string text = null;
                    foreach (CtrlNodeInfo element in controlLayers[controlLayers.Count - 1])
                    {
                        if (element.Id.Equals(itemID))
                        {
                            text = element.Text;
                            break;
                        }
                    }
                    AhpResultItem rstItem = new AhpResultItem(itemID, text, itemWeight);
                    if (isResultSensitive)
                    {
                        rstSensitive.Add(rstItem);
                    }
                    else
                    {
                        rst.Add(rstItem);
                    }
                }
                itemsToProcess.RemoveAt(indexInProceQueue);
                AddInfluencingShapeIDs(ahpTree, itemID, itemsToProcess);
            }

            //特别指定某个矩阵的权重，或者虚拟某个判断矩阵的权重，但不保存到真实矩阵当中
            if (isSpecialWeightOfMatrix)
            {
                // Writes every overridden matrix back from its saved array, in the same index
                // order that was used to save.
                for (int i = 0; i < specialUpperIds.Count; i++)
                {
                    string specialUpperId = specialUpperIds[i];
                    specialMatrix = GetMatrixByShapeID(specialUpperId, calcedMatrices);
                    if (specialMatrix != null && specialWeightsMatrixList != null)
                    {
                        for (int j = 0; j < specialWeightsMatrixList[i].Length; j++)
                        {
                            specialMatrix.SetWeightinessScaleByElementID(lowerShapeIDWeightPairsOfMatices[i][j].ElementId, specialWeightsMatrixList[i][j]);
                        }
                    }
                }
            }

            // Normalizes the selected result list to a sum of 1, in the same way as CalcAhp.
            double sum = 0;
            if (isResultSensitive)
            {
                foreach (AhpResultItem ahpResult in rstSensitive)
                {
                    sum += ahpResult.Value;
                }
                foreach (AhpResultItem ahpResult in rstSensitive)
                {
                    ahpResult.Value = ahpResult.Value / sum;
                }
            }
            else
            {
                foreach (AhpResultItem ahpResult in rst)
                {
                    sum += ahpResult.Value;
                }
                foreach (AhpResultItem ahpResult in rst)
                {
                    ahpResult.Value = ahpResult.Value / sum;
                }
            }

            resultMatrices4Calc = calcedMatrices;
            finalResults = rst;
            finalResultsSensitive = rstSensitive;

            return true;
        }
        #endregion
        #region 计算网络层AHP和超矩阵
        /// <summary>
        /// Builds the supermatrices of the network whose CtrlCriterionId equals networkId. Its
        /// cluster and node matrices are collected and, unless isSensitive is set, calculated; in
        /// sensitive mode the matching aggregated matrices are used directly as results, and a null
        /// is added when none matches. Cluster weights fill a clusters-by-clusters weight matrix,
        /// node weights fill the element-by-element unweighted supermatrix, and their product is
        /// normalized by column. When no network matches, every output is null and false is
        /// returned.
        /// </summary>
        public bool CalcNetworkMatricesAndGenSuperMatrix(string networkId, List<VelsabexNetwork> networks, List<JudgementMatrix4Calc> aggregatedMatrices,
                                                            bool isAdjust, AdjustMethod adjustMethod,
                                                            out List<SubMatrixInfo> subMatrixInfo,
                                                            out List<JudgementMatrix4Calc> clusterMatricesResult, out List<JudgementMatrix4Calc> nodeMatricesResult,
                                                            out ObleRo.JudgementMatrix.SuperMatrixRelated.WeightMatrix weightMatrix,
                                                            out ObleRo.JudgementMatrix.SuperMatrixRelated.SuperMatrix unweightedSuperMatrix,
                                                            out ObleRo.JudgementMatrix.SuperMatrixRelated.SuperMatrix weightedSuperMatrix,
                                                            out ObleRo.JudgementMatrix.SuperMatrixRelated.SuperMatrix finalNormalizedSuperMatrix,
                                                            bool isSensitive = false)
        {
            bool rst = true;
            List<SubMatrixInfo> subMatrixInfoRst = null;

            List<JudgementMatrix> clusterMatrices = new List<JudgementMatrix>();
            List<JudgementMatrix> nodeMatrices = new List<JudgementMatrix>();
            List<JudgementMatrix4Calc> clusterMatricesRst = new List<JudgementMatrix4Calc>();
            List<JudgementMatrix4Calc> nodeMatricesRst = new List<JudgementMatrix4Calc>();

            bool isExist = false;
            VelsabexNetwork network = null;
            // Only the first network with this ID is used.
            foreach (VelsabexNetwork nw in networks)
            {
                if (nw.CtrlCriterionId.Equals(networkId))
                {
                    isExist = true;
                    network = nw;
                    break;
                }
            }

            if (isExist)
            {
                foreach (JudgementMatricesOfANetwork networkF in NetworkClusterMatrices)
                {
                    foreach (JudgementMatrix matrix in networkF.Matrices)
                    {
                        // Matrices from every network group are filtered by their own NetworkId,
                        // so the grouping of the list is not relied on to select them.
                        if (matrix.NetworkId.Equals(networkId))
                        {
                            clusterMatrices.Add(matrix);

                            JudgementMatrix4Calc matrix4Calc = null;
                            if (aggregatedMatrices != null)
                            {
                                foreach (JudgementMatrix4Calc item in aggregatedMatrices)
                                {
                                    // Cluster matrices, like control matrices, are paired with an
                                    // aggregated matrix that has no owner cluster and the same
                                    // upper element.
                                    if (item.OwnerClusterID == null && item.UpperElementID == matrix.UpperElementId)
                                    {
                                        matrix4Calc = item;
                                        break;
                                    }
                                }
                            }
                            if (!isSensitive)
                            {
                                matrix.Calculate(matrix4Calc, adjustMethod, isAdjust);
                                clusterMatricesRst.Add(matrix.CalcResultMatrix);
                            }
                            else
                            {
                                clusterMatricesRst.Add(matrix4Calc);
                            }
                        }
                    }
                }

                foreach (JudgementMatricesOfANetwork networkF in NetworkNodeMatrices)
                {
                    foreach (JudgementMatrix matrix in networkF.Matrices)
                    {
                        if (matrix.NetworkId.Equals(networkId))
                        {
                            nodeMatrices.Add(matrix);

                            JudgementMatrix4Calc matrix4Calc = null;
                            if (aggregatedMatrices != null)
                            {
                                foreach (JudgementMatrix4Calc item in aggregatedMatrices)
                                {
                                    // A node matrix pairs with an aggregated matrix only if the
                                    // owner cluster, the upper element and the set of lower
                                    // elements all match. Membership is checked, so the order of
                                    // the lower elements may differ. Example: stored lowers [a, b,
                                    // c] match aggregated [c, a, b] but not [a, b] or [a, b, d].
                                    if (item.OwnerClusterID == matrix.OwnerClusterId && item.UpperElementID == matrix.UpperElementId &&
                                        item.LowerElementsId.Length == matrix.LowerElementsId.Count)
                                    {
                                        bool isMatched = true;
                                        for (int i = 0; i < item.LowerElementsId.Length; i++)
                                        {
                                            if (matrix.LowerElementsId.IndexOf(item.LowerElementsId[i]) < 0)
                                            {
                                                isMatched = false;
                                                break;
                                            }
                                        }
                                        if (isMatched)
                                        {
                                            matrix4Calc = item;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (!isSensitive)
                            {
                                matrix.Calculate(matrix4Calc, adjustMethod, isAdjust);
                                nodeMatricesRst.Add(matrix.CalcResultMatrix);
                            }
                            else
                            {
                                nodeMatricesRst.Add(matrix4Calc);
                            }
                        }
                    }
                }

                // One entry per element, grouped cluster by cluster in network order. Position i
                // in this list is row i and column i of all three supermatrices.
                List<ItemOfSuperMatrix> itemsOfSuperMatrix = new List<ItemOfSuperMatrix>();
                int index = 0;
                foreach (ModelElement cluster in network.Clusters)
                {
                    foreach (ModelElement element in cluster.ElementsOfCluster)
                    {
                        ItemOfSuperMatrix item = new ItemOfSuperMatrix(index, index, cluster.Id, element.Id, cluster.Id, element.Id, -1);
                        itemsOfSuperMatrix.Add(item);
                    }
                }
                // The weight matrix is sized by the number of clusters and the supermatrices by
                // the total number of elements. Example: clusters of 2 and 3 elements give a 2×2
                // weight matrix and 5×5 supermatrices.
                ObleRo.JudgementMatrix.SuperMatrixRelated.WeightMatrix weightMatrixRst = new ObleRo.JudgementMatrix.SuperMatrixRelated.WeightMatrix(network.Clusters.Count);
                ObleRo.JudgementMatrix.SuperMatrixRelated.SuperMatrix matrixUnweighted = new ObleRo.JudgementMatrix.SuperMatrixRelated.SuperMatrix(itemsOfSuperMatrix.Count);
                ObleRo.JudgementMatrix.SuperMatrixRelated.SuperMatrix matrixWeightingRst = new ObleRo.JudgementMatrix.SuperMatrixRelated.SuperMatrix(itemsOfSuperMatrix.Count);
                ObleRo.JudgementMatrix.SuperMatrixRelated.SuperMatrix matrixNormalizingRst = new ObleRo.JudgementMatrix.SuperMatrixRelated.SuperMatrix(itemsOfSuperMatrix.Count);
                // Cell (i, j) holds the weight of cluster i in the calculated cluster matrix
                // headed by cluster j, so each column shows how the clusters bear on one cluster.
                // GetWeightFromClusterMatrix yields 0 when that matrix is missing or does not list
                // cluster i.
                for (int i = 0; i < network.Clusters.Count; i++)
                {
                    for (int j = 0; j < network.Clusters.Count; j++)
                    {
                        string ownerCluster1Id = network.Clusters[i].Id;
                        string ownerCluster2Id = network.Clusters[j].Id;
                        //根据簇所拥有的相互之间的影响矩阵和给出的簇之间的映象关系图，设置簇的权重
                        double weight = GetWeightFromClusterMatrix(ownerCluster1Id, ownerCluster2Id, clusterMatricesRst);
                        weightMatrixRst.SetItemInfo(i, j, weight, ownerCluster1Id, ownerCluster2Id);
                    }
                }
                //用上矩阵的列的元素之间的影响关系（判断矩阵构成）设置子矩阵的四个小区域中的权重
                for (int i = 0; i < itemsOfSuperMatrix.Count; i++)
                {
                    for (int j = 0; j < itemsOfSuperMatrix.Count; j++)
                    {
                        // Row i is the compared element and column j is the upper element. The
                        // entry is element i's weight in the first calculated node matrix that is
                        // headed by element j and lists element i among its lower elements.
                        string ownerCluster1Id = itemsOfSuperMatrix[i].OwnerCluster1Id;
                        string element1Id = itemsOfSuperMatrix[i].Element1Id;
                        string ownerCluster2Id = itemsOfSuperMatrix[j].OwnerCluster1Id;
                        string element2Id = itemsOfSuperMatrix[j].Element1Id;
                        bool isMatched = false;
                        double weight1 = -1;
                        for (int k = 0; k < nodeMatricesRst.Count; k++)
                        {
                            if (nodeMatricesRst[k].UpperElementID.Equals(element2Id))
                            {//element2Id在nodeMatricesRst[k]作为上层
                                for (int l = 0; l < nodeMatricesRst[k].LowerElementsId.Length; l++)
                                {//一组元素相互比较中，找到对应的比较对象
                                    if (nodeMatricesRst[k].LowerElementsId[l].Equals(element1Id))
                                    {
                                        isMatched = true;
                                        weight1 = nodeMatricesRst[k].Weights[l];
                                        break;
                                    }
                                }
                                if (isMatched)
                                {
                                    break;
                                }
                            }
                        }
                        //当nodeMatricesRst[k].LowerElementsId中没有找到对应比较对象的时候，默认不影响
                        if (isMatched)
                        {
                            matrixUnweighted.SetItemInfo(i, j, weight1, ownerCluster1Id, element1Id, ownerCluster2Id, element2Id);
                        }
                        else
                        {
                            matrixUnweighted.SetItemInfo(i, j, 0, ownerCluster1Id, element1Id, ownerCluster2Id, element2Id);
                        }
                    }
                }

                // Sub-matrix information is taken from the unweighted matrix before any weighting
                // is applied.
                subMatrixInfoRst = matrixUnweighted.GetSubMatrixInfo();

                //计算加权超矩阵
                for (int i = 0; i < matrixUnweighted.Dimense; i++)
                {
                    for (int j = 0; j < matrixUnweighted.Dimense; j++)
                    {
                        string ownerCluster1ItemId, element1ItemId, ownerCluster2ItemId, element2ItemId;
                        // Looks up the clusters of cell (i, j) and multiplies the element weight
                        // by the weight-matrix entry for the pair (row cluster, column cluster).
                        // Example: element weight 0.5 in a block whose cluster weight is 0.4 gives
                        // 0.2.
                        if (matrixUnweighted.GetClusterIdsByRowAndColumn(i, j, out ownerCluster1ItemId, out element1ItemId, out ownerCluster2ItemId, out element2ItemId))
                        {
                            double weight;
                            int weightRow, weightColumn;
                            weight = weightMatrixRst.GetItemInfo(ownerCluster1ItemId, ownerCluster2ItemId, out weightRow, out weightColumn);

                            double rowItemData = matrixUnweighted.GetItemInfo(i, j);
                            // A negative cluster weight aborts the whole calculation with an
                            // exception that names both clusters, and a negative element weight
                            // aborts it too. Zero entries pass through as zero.
                            if (weight >= 0)
                            {
                                if (rowItemData >= 0)
                                {
                                    double val = weight * rowItemData;
                                    matrixWeightingRst.SetItemInfo(i, j, val, ownerCluster1ItemId, element1ItemId, ownerCluster2ItemId, element2ItemId);
                                }
                                else
                                {
                                    throw new ObleRo.Exceptions.MatrixCalcException("超矩阵数据错误：");
                                }
                            }
                            else
                            {
                                // Display texts are searched in the clusters and nodes of every
                                // network, not only this one. A later match overwrites an earlier
                                // one, and a text that is never found is shown as NULL.
                                string owner1Text = null;
                                string owner2Text = null;
                                foreach (VelsabexNetwork nw in networks)
                                {
                                    foreach (ModelElement ele in nw.Clusters)
                                    {
                                        if (ele.Id.Equals(ownerCluster1ItemId)) owner1Text = ele.MainText;
                                        if (ele.Id.Equals(ownerCluster2ItemId)) owner2Text = ele.MainText;
                                    } 
                                    foreach (ModelElement ele in nw.Nodes)
                                    {
                                        if (ele.Id.Equals(ownerCluster1ItemId)) owner1Text = ele.MainText;
                                        if (ele.Id.Equals(ownerCluster2ItemId)) owner2Text = ele.MainText;
                                    }
                                }
                                throw new ObleRo.Exceptions.MatrixCalcException("超矩阵的权重数据错误：同一行的簇" + (owner1Text?? "NULL")+ "之间的影响关系中" + (owner2Text ?? "NULL"));
                            }
                        }
                        else
                        {
                            throw new ObleRo.Exceptions.MatrixCalcException("超矩阵的行列簇数据不匹配");
                        }
                    }
                }
                //按列归一化加权超矩阵
                for (int i = 0; i < matrixWeightingRst.Dimense; i++)
                {
                    // colItemData accumulates column i of the weighted matrix. The indices are
                    // passed as (j, i) so that the loop runs down a column.
                    double colItemData = 0;
                    for (int j = 0; j < matrixWeightingRst.Dimense; j++)
                    {//根据列矩阵计算每个项目的值
                        string ownerCluster1ItemId, element1ItemId, ownerCluster2ItemId, element2ItemId;
                        if (matrixWeightingRst.GetClusterIdsByRowAndColumn(j, i, out ownerCluster1ItemId, out element1ItemId, out ownerCluster2ItemId, out element2ItemId))
                        {
                            double data = matrixWeightingRst.GetItemInfo(j, i);
                            colItemData += data;//求列矩阵的和集合
                        }
                        else
                        {
                            throw new ObleRo.Exceptions.MatrixCalcException("超矩阵的行列簇数据不匹配");
                        }
                    }
                    for (int j = 0; j < matrixWeightingRst.Dimense; j++)
                    {//根据列矩阵对矩阵的数据进行归一化
                        string ownerCluster1ItemId, element1ItemId, ownerCluster2ItemId, element2ItemId;
                        if (matrixWeightingRst.GetClusterIdsByRowAndColumn(j, i, out ownerCluster1ItemId, out element1ItemId, out ownerCluster2ItemId, out element2ItemId))
                        {
                            double data = matrixWeightingRst.GetItemInfo(j, i);
                            double val;
                            // Each entry is divided by its column sum, so the column adds up to 1;
                            // for example, entries 0.2 and 0.3 with sum 0.5 become 0.4 and 0.6. A
                            // sum within 1e-12 of zero leaves the column as it is, which keeps an
                            // all-zero column at zero instead of dividing by zero.
                            if (System.Math.Abs(colItemData - 0) > 1e-12)
                            {
                                val = data / colItemData;
                                matrixNormalizingRst.SetItemInfo(j, i, val, ownerCluster1ItemId, element1ItemId, ownerCluster2ItemId, element2ItemId);
                            }
                            else
                            {//当列矩阵的和集合为0的时候，保留原值
                                val = data;
                                matrixNormalizingRst.SetItemInfo(j, i, val, ownerCluster1ItemId, element1ItemId, ownerCluster2ItemId, element2ItemId);
                            }
                        }
                        else
                        {
                            throw new ObleRo.Exceptions.MatrixCalcException("超矩阵的行列簇数据不匹配");
                        }
                    }
                }

                // The out parameters are assigned only here and on the not-found path below, so
                // each normal return sets every one of them.
                subMatrixInfo = subMatrixInfoRst;
                clusterMatricesResult = clusterMatricesRst;
                nodeMatricesResult = nodeMatricesRst;
                weightMatrix = weightMatrixRst;
                unweightedSuperMatrix = matrixUnweighted;
                weightedSuperMatrix = matrixWeightingRst;
                finalNormalizedSuperMatrix = matrixNormalizingRst;
                
                return rst;
            }

            // Reached only when no network has networkId; no matrix is calculated in that case.
            rst = false;
            subMatrixInfo = null;
            clusterMatricesResult = null;
            nodeMatricesResult = null;
            weightMatrix = null;
            unweightedSuperMatrix = null;
            weightedSuperMatrix = null;
            finalNormalizedSuperMatrix = null;

            return rst;
        }
        #endregion
        //--------------------------------------------
        #region 附加操作
        private JudgementMatrix GetMatrix(string upperId, string ownerClusterId)
        {
            // Resolves the matrix that the public getters and setters act on. A null
            // ownerClusterId searches the control matrices first and then, if none matches, the
            // cluster matrices of all networks. A non-null ownerClusterId searches the node
            // matrices, where both the upper element and the owner cluster must match.
            JudgementMatrix rst = null;
            if (ownerClusterId == null)
            {//如果是根矩阵
                foreach (JudgementMatrix matrix in ControlMatrices)
                {
                    if (matrix.UpperElementId.Equals(upperId))
                    {
                        rst = matrix;
                        break;
                    }
                }
                if (rst != null)
                {
                    return rst;
                }
                else
                {
                    foreach (JudgementMatricesOfANetwork row in NetworkClusterMatrices)
                    {
                        foreach (JudgementMatrix matrix in row.Matrices)
                        {
                            if (matrix.UpperElementId.Equals(upperId))
                            {
                                rst = matrix;
                                break;
                            }
                        }
                    }
                }
            }
            else
            {//如果是子矩阵
                foreach (JudgementMatricesOfANetwork row in NetworkNodeMatrices)
                {
                    foreach (JudgementMatrix matrix in row.Matrices)
                    {
                        if (matrix.UpperElementId.Equals(upperId) && matrix.OwnerClusterId.Equals(ownerClusterId))
                        {
                            rst = matrix;
                            break;
                        }
                    }
                }
            }
            return rst;
        }

        private ObleRo.DataStructure.CheckErrorOfModel GetMatrixErrorByStatus(JudgementMatrix matrix)
        {
            // Maps a matrix status to a check error that carries the matrix's upper element and
            // owner cluster IDs. The two consistent statuses and any unlisted status give null,
            // which CheckMatrix treats as no error.
            ObleRo.DataStructure.CheckErrorOfModel rst = null;
            switch (matrix.Status)
            {
                //完全一致性输入（没有一致性不通过的数据）或者部分输入且认可（输入部分符合一致性条件），没有错误
                case MatrixStatus.FullFilledAndConsistent:
                case MatrixStatus.PartFilledAcceptedConsistent:
                    break;
                //存在不通过一致性矩阵
                case MatrixStatus.FullFilledNoConsistent:
                    rst = new ObleRo.DataStructure.CheckErrorOfModel(matrix.UpperElementId, matrix.OwnerClusterId, "IU、OI或者EOI有配对比较矩阵一致性不通过。", false, true, ObleRo.DataStructure.ErrorType.Error);
                    break;
                //存在不完全矩阵
                case MatrixStatus.PartFilledNotAccepted:
                    rst = new ObleRo.DataStructure.CheckErrorOfModel(matrix.UpperElementId, matrix.OwnerClusterId, "IU、OI或者EOI有配对比较矩阵数据输入不完全。", true, true, ObleRo.DataStructure.ErrorType.Error);
                    break;
                //完全没有设置数据
                case MatrixStatus.Empty:
                    rst = new ObleRo.DataStructure.CheckErrorOfModel(matrix.UpperElementId, matrix.OwnerClusterId, "IU、OI或者EOI有配对比较矩阵完全没有输入数据。", true, true, ObleRo.DataStructure.ErrorType.Error);
                    break;
                //部分数据输入并且用户认可不一致的数据
                case MatrixStatus.PartFilledAcceptedNoConsistent:
                    rst = new ObleRo.DataStructure.CheckErrorOfModel(matrix.UpperElementId, matrix.OwnerClusterId, "IU、OI或者EOI有配对比较矩阵使用不一致的比较数据。", false, true, ObleRo.DataStructure.ErrorType.Error);
                    break;
                case MatrixStatus.NA:
                    rst = new ObleRo.DataStructure.CheckErrorOfModel(matrix.UpperElementId, matrix.OwnerClusterId, "IU、OI或者EOI有配对比较矩阵出现数据错误。", true, true, ObleRo.DataStructure.ErrorType.Error);
                    break;
                default:
                    break;
            }

            return rst;
        }

        /// <summary>
        /// Serialises this object into one JudgementMatrices element with a Uuid attribute and
        /// three children: ControlMatrices, NetworkClusterMatrices and NetworkNodeMatrices. Each
        /// child holds what its items' own Write returns, and all three children are written even
        /// when a list is null or empty, so Read finds them.
        /// </summary>
        public XmlElement Write(XmlDocument xmlDoc)
        {
            XmlElement rst = null;
            XmlAttribute atUuid = null;
            XmlElement controlMatricesRst = null;
            XmlElement networkClusterMatricesRst = null;
            XmlElement networkNodeMatricesRst = null;

            // The element is created from xmlDoc but not appended to it; the caller decides where
            // to place it.
            rst = xmlDoc.CreateElement("JudgementMatrices");

            //保存其他参数
            atUuid = xmlDoc.CreateAttribute("Uuid");
            atUuid.Value = Uuid;

            //保存控制层的判断矩阵
            controlMatricesRst = xmlDoc.CreateElement("ControlMatrices");
            if (ControlMatrices != null)
            {
                if (ControlMatrices.Count > 0)
                {
                    foreach (JudgementMatrix item1 in ControlMatrices)
                    {
                        XmlElement matrix = item1.Write(xmlDoc);
                        controlMatricesRst.AppendChild(matrix);
                    }
                }
            }

            //保存网络层维度指标的判断矩阵
            networkClusterMatricesRst = xmlDoc.CreateElement("NetworkClusterMatrices");
            if (NetworkClusterMatrices != null)
            {
                if (NetworkClusterMatrices.Count > 0)
                {
                    foreach (JudgementMatricesOfANetwork item1 in NetworkClusterMatrices)
                    {
                        XmlElement oneNetwork = item1.Write(xmlDoc);
                        networkClusterMatricesRst.AppendChild(oneNetwork);
                    }
                }
            }

            //保存网络层下层元素间的判断矩阵
            networkNodeMatricesRst = xmlDoc.CreateElement("NetworkNodeMatrices");
            if (NetworkNodeMatrices != null)
            {
                if (NetworkNodeMatrices.Count > 0)
                {
                    foreach (JudgementMatricesOfANetwork item1 in NetworkNodeMatrices)
                    {
                        XmlElement oneNetwork = item1.Write(xmlDoc);
                        networkNodeMatricesRst.AppendChild(oneNetwork);
                    }
                }
            }

            // The attribute and children are attached in this fixed order. Read looks children up
            // by name, so the order does not matter when reading.
            rst.Attributes.Append(atUuid);
            rst.AppendChild(controlMatricesRst);
            rst.AppendChild(networkClusterMatricesRst);
            rst.AppendChild(networkNodeMatricesRst);

            return rst;
        }

        /// <summary>
        /// Restores the object from an element produced by Write, reading each child with its item
        /// type's own Read. All three named child elements must be present, because each one is
        /// dereferenced without a null check.
        /// </summary>
        public void Read(XmlElement dataNode)
        {
            string uuid;
            List<JudgementMatrix> controlMatrices;
            List<JudgementMatricesOfANetwork> networkClusterMatrices, networkNodeMatrices;

            uuid = dataNode.GetAttribute("Uuid");
            Uuid = uuid;

            controlMatrices = new List<JudgementMatrix>();
            networkClusterMatrices = new List<JudgementMatricesOfANetwork>();
            networkNodeMatrices = new List<JudgementMatricesOfANetwork>();

            object controlMatrixNode = dataNode["ControlMatrices"];
            System.Xml.XmlElement networkClusterMatrixNode = dataNode["NetworkClusterMatrices"];
            System.Xml.XmlElement networkNodeMatricesNode = dataNode["NetworkNodeMatrices"];
            
            // Every child is cast to XmlElement by the foreach, so the containers are expected to
            // hold element children only.
            foreach (XmlElement item1 in ((System.Xml.XmlNode)controlMatrixNode).ChildNodes)
            {
                //遍历模型元素
                JudgementMatrix controlMatrix = new JudgementMatrix();
                controlMatrix.Read(item1);
                controlMatrices.Add(controlMatrix);
            }

            foreach (XmlElement item1 in networkClusterMatrixNode.ChildNodes)
            {
                JudgementMatricesOfANetwork oneNetwork = new JudgementMatricesOfANetwork();
                oneNetwork.Read(item1);
                networkClusterMatrices.Add(oneNetwork);
            }

            foreach (XmlElement item1 in networkNodeMatricesNode.ChildNodes)
            {
                JudgementMatricesOfANetwork oneNetwork = new JudgementMatricesOfANetwork();
                oneNetwork.Read(item1);
                networkNodeMatrices.Add(oneNetwork);
            }

            // The lists are swapped in only after every child has been read, so an exception while
            // reading leaves the previous lists in place. Uuid, however, has already been replaced
            // by then.
            ControlMatrices = controlMatrices;
            NetworkClusterMatrices = networkClusterMatrices;
            NetworkNodeMatrices = networkNodeMatrices;
        }

        public JudgementMatrices Clone()
        {
            // Each matrix or network group is copied through its own Clone into a new instance.
            // The copy's Uuid comes from the constructor, so it differs from this one.
            JudgementMatrices rst = new JudgementMatrices();

            foreach (JudgementMatrix item in ControlMatrices)
            {
                rst.ControlMatrices.Add(item.Clone());
            }
            foreach (JudgementMatricesOfANetwork item in NetworkClusterMatrices)
            {
                rst.NetworkClusterMatrices.Add(item.Clone());
            }
            foreach (JudgementMatricesOfANetwork item in NetworkNodeMatrices)
            {
                rst.NetworkNodeMatrices.Add(item.Clone());
            }

            return rst;
        }

        private double GetWeightFromClusterMatrix(string id1, string id2, List<JudgementMatrix4Calc> matrices)
        {
            // Returns the weight of cluster id1 in the first matrix headed by id2. The search
            // stops at that matrix: if it does not list id1 the result is 0, and with no such
            // matrix the result is also 0. Example: upper C2 with lowers [C1, C3] and weights
            // [0.7, 0.3] gives 0.7 for (C1, C2) and 0 for (C4, C2).
            double rst = 0;
            for (int i = 0; i < matrices.Count; i++)
            {
                if (matrices[i].UpperElementID.Equals(id2))
                {
                    bool isMatch = false;
                    for (int j = 0; j < matrices[i].LowerElementsId.Length; j++)
                    {
                        if (matrices[i].LowerElementsId[j].Equals(id1))
                        {
                            rst = matrices[i].Weights[j];
                            isMatch = true;
                            break;
                        }
                    }
                    if (isMatch)
                    {
                        return rst;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            return rst;
        }

        private void SetItemWeightiness(string elementID, double weight, List<JudgementMatrix4Calc> matrices)
        {
            // Sets WeightinessToGoal on the first matrix headed by elementID and changes nothing
            // when none matches. CalcAhp uses it to give the root's matrix weight 1.
            foreach (JudgementMatrix4Calc matrix in matrices)
            {
                if (matrix.UpperElementID.Equals(elementID))
                {
                    matrix.WeightinessToGoal = weight;
                    break;
                }
            }
        }

        private bool AddInfluencingShapeIDs(AhpTree ahpTree, string elementID, List<string> items)
        {
            // Appends the tree children of elementID to the queue, skipping IDs already in it, and
            // returns false without changes on null arguments. The duplicate check covers only IDs
            // that are still waiting in the queue.
            if (ahpTree == null || elementID == null || items == null) return false;

            AhpTreeNode upper = ahpTree.GetNodeById(elementID);
            foreach (AhpTreeNode item in ahpTree.GetChildren(upper))
            {
                if (!IsItemsInArrayList(items, item.Element.Id))
                {
                    items.Add(item.Element.Id);
                }
            }
            return true;
        }

        private bool IsItemsInArrayList(List<string> rst, string id)
        {
            // Linear search using string.Equals, which is an ordinal, case-sensitive comparison;
            // every stored ID must be non-null.
            bool rstB = false;
            foreach (string item in rst)
            {
                if (item.Equals(id))
                {
                    rstB = true;
                    break;
                }
            }
            return rstB;
        }

        public JudgementMatrix4Calc GetMatrixByUpperIdAndOwnerId(string upperId, string ownerId, List<JudgementMatrix4Calc> matrices)
        {
            // With a null ownerId, the first matrix with upperId is returned. Otherwise the upper
            // element and the owner cluster must both match, and the result is null when nothing
            // matches.
            JudgementMatrix4Calc rst = null;

            foreach (JudgementMatrix4Calc matrix in matrices)
            {
                if (ownerId == null)
                {
                    if (matrix.UpperElementID.Equals(upperId))
                    {
                        rst = matrix;
                        break;
                    }
                }

                if (matrix.UpperElementID.Equals(upperId) && matrix.OwnerClusterID.Equals(ownerId))
                {
                    rst = matrix;
                    break;
                }
            }

            return rst;
        }

        public JudgementMatrix4Calc GetMatrixByShapeID(string elementId, List<JudgementMatrix4Calc> matrices)
        {
            // Finds the first calculated matrix, in list order, headed by elementId, or returns
            // null. The what-if steps use it to reach the matrix they override and later restore.
            JudgementMatrix4Calc rst = null;

            foreach (JudgementMatrix4Calc mtx in matrices)
            {
                if (mtx.UpperElementID.Equals(elementId))
                {
                    rst = mtx;
                    break;
                }
            }

            return rst;
        }

        /// <summary>
        /// Returns the index of the first queued ID that is absent from the bottom layer, falling
        /// back to 0 when every queued ID is a bottom-layer leaf. Example: the queue [leaf1, mid,
        /// leaf2] gives 1 and the queue [leaf1, leaf2] gives 0.
        /// </summary>
        private int GetNextIndexInItemProcessQueue(List<string> subItems, List<CtrlNodeInfo> bottomLayer)
        {
            //优先处理不属于最后一层的元素
            int firstLower = 0;

            {
                string childIndex;
                for (int i = 0; i < subItems.Count; i++)
                {
                    childIndex = subItems[i];
                    bool isMatch = false;
                    foreach (CtrlNodeInfo item in bottomLayer)
                    {
                        if (item.Id.Equals(childIndex))
                        {
                            isMatch = true;
                            break;
                        }
                    }
                    if (!isMatch)
                    {
                        return i;
                    }
                }
            }

            return firstLower;
        }

        private bool HasSpecialShapeID(JudgementMatrix4Calc jm, string elementId)
        {
            // True when elementId is one of the matrix's lower elements, meaning that matrix
            // contributes a local weight to that element's global weight.
            for (int i = 0; i < jm.LowerElementsId.Length; i++)
            {
                if (elementId.Equals(jm.LowerElementsId[i]))
                {
                    return true;
                }
            }
            return false;
        }

        private bool SetMatrixWeightinessByUpperID(List<JudgementMatrix4Calc> matrices, string elementId, double weight)
        {
            // Gives the first matrix headed by elementId this global weight and returns true.
            // False means elementId heads no matrix, and CalcAhp then reports it as a leaf result.
            foreach (JudgementMatrix4Calc matrix in matrices)
            {
                if (elementId.Equals(matrix.UpperElementID))
                {
                    matrix.WeightinessToGoal = weight;
                    return true;
                }
            }
            return false;
        }
        #endregion
        #endregion

    }
}
