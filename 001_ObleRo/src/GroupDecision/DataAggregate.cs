/*
 * Combines several experts' judgement matrices into one matrix per comparison, using one of four
 * schemes chosen at construction. AggregateGroupData walks the first expert's matrices in order.
 * For each one, a per-matrix aggregator collects the matching matrix from every expert, meaning
 * the same upper element id and, when one is given, the same owner cluster id, together with that
 * expert's weight. The result-mean schemes compute each expert's weight vector, combine the
 * vectors by weighted arithmetic or geometric mean, and rebuild a fully consistent matrix from the
 * ratios. The matrix-mean schemes average the matrix entries themselves and then compute weights
 * from the averaged matrix. Expert weights are normalised per matrix over the experts that hold
 * it, or made equal when equal weighting is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObleRo.JudgementMatrix;
using ObleRo.DataStructure;

namespace ObleRo.GroupDecision
{
    /// <summary>
    /// 群组决策数据聚合类
    /// </summary>
    public class DataAggregate
    {
        #region Private fields
        /// <summary>
        /// 专家权重均权
        /// </summary>
        private bool _isAvgExpertWeight;

        /// <summary>
        /// 数据聚合算法枚举
        /// </summary>
        private AggregateAlgorithm _aggregateAlgorithm;

        /// <summary>
        /// 权重计算方法
        /// </summary>
        private EmMethod _emMethod;

        /// <summary>
        /// 参与聚合的专家数据
        /// </summary>
        private List<ExpertData4Aggregate> _data;
        #endregion

        #region Constructor
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="isAvgExpertWeight">专家权重均权</param>
        /// <param name="algorithm">数据聚合算法枚举</param>
        /// <param name="emMethod">权重计算方法</param>
        /// <param name="data">参与聚合的专家数据</param>
        public DataAggregate(bool isAvgExpertWeight, AggregateAlgorithm algorithm, EmMethod emMethod, List<ExpertData4Aggregate> data)
        {
            // The expert list is stored as given, not copied, so changes the caller makes to it
            // before AggregateGroupData are seen; aggregation later calls CalWeightiness on the
            // experts' own matrix objects.
            this._isAvgExpertWeight = isAvgExpertWeight;
            this._aggregateAlgorithm = algorithm;
            this._emMethod = emMethod;
            this._data = data;
        }
        #endregion

        #region Public functions
        /// <summary>
        /// 聚合专家数据
        /// </summary>
        /// <returns>聚合结果用判断矩阵</returns>
        public List<JudgementMatrix4Calc> AggregateGroupData()
        {
            // Null and empty lists are rejected here, which is what lets every aggregator index
            // aggregateData[0] without a check.
            if (this._data == null) throw new Exception("专家数据尚未输入。");
            if (this._data.Count <= 0) throw new Exception("专家数据为空。");
            // An enum value outside the four cases falls back to the weighted arithmetic mean of
            // results.
            switch (this._aggregateAlgorithm)
            {
                case AggregateAlgorithm.ResultWeightedAriMean: return AggregateResultWeightedAriMean(_data);
                case AggregateAlgorithm.ResultWeightedGeoMean: return AggregateResultWeightedGeoMean(_data);
                case AggregateAlgorithm.MatrixWeightedLevelMean: return AggregateMatrixWeightedLevelMean(_data);
                case AggregateAlgorithm.MatrixWeightedNumericalMean: return AggregateMatrixWeightedNumericalMean(_data);
                default: return AggregateResultWeightedAriMean(_data);
            }
        }
        #endregion

        #region Private functions
        /// <summary>
        /// 权重算术平均聚合专家数据
        /// </summary>
        /// <param name="aggregateData"></param>
        /// <returns></returns>
        private List<JudgementMatrix4Calc> AggregateResultWeightedAriMean(List<ExpertData4Aggregate> aggregateData)
        {
            // There is one output matrix per matrix of the first expert, in that expert's order; a
            // comparison that only other experts hold is not aggregated. The lookup keys come from
            // the first expert's own matrices, so each key finds at least one matrix there and the
            // per-matrix result is not null.
            List<JudgementMatrix4Calc> result = new List<JudgementMatrix4Calc>();
            foreach (JudgementMatrix4Calc item in aggregateData[0].Matrices)
            {
                JudgementMatrix4Calc resultItem = AggregateAMatrixResultWeightedAriMean(aggregateData,
                    item.UpperElementID, item.OwnerClusterID);
                result.Add(resultItem);
            }
            return result;
        }

        /// <summary>
        /// 权重几何平均聚合专家数据
        /// </summary>
        /// <param name="aggregateData"></param>
        /// <returns></returns>
        private List<JudgementMatrix4Calc> AggregateResultWeightedGeoMean(List<ExpertData4Aggregate> aggregateData)
        {
            // Same walk as the arithmetic version; only the per-matrix aggregator differs.
            List<JudgementMatrix4Calc> result = new List<JudgementMatrix4Calc>();
            foreach (JudgementMatrix4Calc item in aggregateData[0].Matrices)
            {
                JudgementMatrix4Calc resultItem = AggregateAMatrixResultWeightedGeoMean(aggregateData,
                    item.UpperElementID, item.OwnerClusterID);
                result.Add(resultItem);
            }
            return result;
        }

        /// <summary>
        /// 判断矩阵标度加权平均聚合专家数据
        /// </summary>
        /// <param name="aggregateData"></param>
        /// <returns></returns>
        private List<JudgementMatrix4Calc> AggregateMatrixWeightedLevelMean(List<ExpertData4Aggregate> aggregateData)
        {
            // Passing true makes AggregateAMatrixMatrixMean run every entry through
            // EvenAnd129Converter before and after averaging; the numerical variant below passes
            // false.
            List<JudgementMatrix4Calc> result = new List<JudgementMatrix4Calc>();
            foreach (JudgementMatrix4Calc item in aggregateData[0].Matrices)
            {
                JudgementMatrix4Calc resultItem = AggregateAMatrixMatrixMean(true, aggregateData, 
                    item.UpperElementID, item.OwnerClusterID);
                result.Add(resultItem);
            }
            return result;
        }

        /// <summary>
        /// 判断矩阵数值加权平均聚合专家数据
        /// </summary>
        /// <param name="aggregateData"></param>
        /// <returns></returns>
        private List<JudgementMatrix4Calc> AggregateMatrixWeightedNumericalMean(List<ExpertData4Aggregate> aggregateData)
        {
            List<JudgementMatrix4Calc> result = new List<JudgementMatrix4Calc>();
            foreach (JudgementMatrix4Calc item in aggregateData[0].Matrices)
            {
                JudgementMatrix4Calc resultItem = AggregateAMatrixMatrixMean(false, aggregateData,
                    item.UpperElementID, item.OwnerClusterID);
                result.Add(resultItem);
            }
            return result;
        }

        /// <summary>
        /// 从当前专家列表的第一个专家中获取指定上层元素指向指定被比较元素的判断矩阵
        /// </summary>
        /// <param name="aggregateData"></param>
        /// <param name="upperElementId"></param>
        /// <param name="ownerClusterId"></param>
        /// <returns></returns>
        private JudgementMatrix4Calc GetMatrixFromFirstExpert(List<ExpertData4Aggregate> aggregateData, 
            string upperElementId, string ownerClusterId)
        {
            // When ownerClusterId is null only the upper element id is compared and the first
            // match wins, whatever that matrix's own cluster id is; otherwise both ids must match.
            // The Clone() result is returned, and the aggregators write their output into it.
            JudgementMatrix4Calc result = null;
            foreach (JudgementMatrix4Calc item in aggregateData[0].Matrices)
            {
                if (ownerClusterId == null)
                {
                    if (!item.UpperElementID.Equals(upperElementId)) continue;
                    result = item.Clone();
                    break;
                }
                else
                {
                    if (item.UpperElementID.Equals(upperElementId)
                        && ownerClusterId.Equals(item.OwnerClusterID))
                    {
                        result = item.Clone();
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// 从当前专家列表的指定专家中获取指定上层元素指向指定被比较元素的判断矩阵
        /// </summary>
        /// <param name="aggregateData"></param>
        /// <param name="expertId"></param>
        /// <param name="upperElementId"></param>
        /// <param name="ownerClusterId"></param>
        /// <returns></returns>
        private JudgementMatrix4Calc GetMatrixFromExperts(List<ExpertData4Aggregate> aggregateData, string expertId,
            string upperElementId, string ownerClusterId)
        {
            // Every expert whose Id matches is searched, because the outer loop does not stop at
            // the first one; with duplicate ids the last such expert holding the matrix supplies
            // the result. Null is returned when no expert with that Id holds a matching matrix.
            JudgementMatrix4Calc result = null;
            foreach (ExpertData4Aggregate expert in aggregateData){
                if (expert.Id.Equals(expertId)){
                    foreach (JudgementMatrix4Calc item in expert.Matrices)
                    {
                        if (ownerClusterId == null)
                        {
                            if (!item.UpperElementID.Equals(upperElementId)) continue;
                            result = item.Clone();
                            break;
                        }
                        else
                        {
                            if (item.UpperElementID.Equals(upperElementId)
                                && ownerClusterId.Equals(item.OwnerClusterID))
                            {
                                result = item.Clone();
                                break;
                            }
                        }
                    } 
                }
            }
            return result;
        }

        /// <summary>
        /// 权重算术平均聚合专家指向同一被比较元素的判断矩阵
        /// </summary>
        /// <param name="aggregateData"></param>
        /// <param name="upperElementId"></param>
        /// <param name="ownerClusterId"></param>
        /// <returns></returns>
        private JudgementMatrix4Calc AggregateAMatrixResultWeightedAriMean(List<ExpertData4Aggregate> aggregateData, 
            string upperElementId, string ownerClusterId)
        {
            // Starts from the first expert's matrix so the output keeps its ids and dimensions;
            // its weights and off-diagonal entries are overwritten below.
            JudgementMatrix4Calc result = GetMatrixFromFirstExpert(aggregateData, upperElementId, ownerClusterId);
            List<JudgementMatrix4Calc> matrices = new List<JudgementMatrix4Calc>();
            List<double> weights = new List<double>();
            if (result != null){
                // The same matching rule as GetMatrixFromFirstExpert picks at most one matrix per
                // expert, and CalWeightiness runs on that stored matrix itself, with 1e-08 as its
                // second argument, so its Weights are ready for the mean below. An expert lacking
                // the matrix adds neither a matrix nor a weight, which keeps both lists
                // index-aligned.
                foreach (ExpertData4Aggregate expert in aggregateData){
                    foreach (JudgementMatrix4Calc item in expert.Matrices)
                    {
                        if (ownerClusterId == null)
                        {
                            if (!item.UpperElementID.Equals(upperElementId)) continue;
                            item.CalWeightiness(this._emMethod, 1e-08);
                            matrices.Add(item);
                            weights.Add(expert.Weight);
                            break;
                        }
                        else
                        {
                            if (item.UpperElementID.Equals(upperElementId)
                                && ownerClusterId.Equals(item.OwnerClusterID))
                            {
                                item.CalWeightiness(this._emMethod, 1e-08);
                                matrices.Add(item);
                                weights.Add(expert.Weight);
                                break;
                            }
                        }
                    } 
                }

                #region Normalize expert weights
                // weights holds at least one entry, from the first expert, so 1.0 / Count cannot
                // divide by zero. Otherwise each weight is divided by the sum: for example, 3 and
                // 1 become 0.75 and 0.25. If all weights are zero, the division gives NaN.
                if (_isAvgExpertWeight){
                    var w = 1.0 / weights.Count;
                    for (int i = 0; i < weights.Count; i++) weights[i] = w;
                } else {
                    double sum = 0;
                    foreach (double w in weights) sum += w;
                    for (int i = 0; i < weights.Count; i++) weights[i] = weights[i] / sum;
                }
                #endregion

                #region Aggregate weight vector
                // Each component is the weighted sum of the experts' components: with weights 0.75
                // and 0.25 and vectors [0.6, 0.4] and [0.2, 0.8], the result is [0.5, 0.5]. Every
                // expert vector must be at least as long as the first expert's, or the index
                // fails.
                for (int j = 0; j < result.Weights.Length; j++){
                    double sumJ = 0;
                    for (int k = 0; k < matrices.Count; k++){
                        sumJ += matrices[k].Weights[j] * weights[k];
                    }
                    result.Weights[j] = sumJ;
                }
                #endregion

                #region Update comparison matrix
                // InnerMatrix is treated as square with one row per weight. Each off-diagonal cell
                // becomes the ratio of the aggregated weights, e.g. 0.5/0.5 = 1, and the diagonal
                // is left as cloned; OriMatrix receives the same values.
                for (int j = 0; j < result.InnerMatrix.Length; j++){
                    for (int k = 0; k < result.InnerMatrix.Length; k++){
                        if (j != k){
                            result.InnerMatrix[j][k] = result.Weights[j]/result.Weights[k];
                            result.OriMatrix[j][k] = result.Weights[j] / result.Weights[k];
                        }
                    }
                }
                #endregion
                // Both RI and CR are set to zero rather than recomputed; a matrix of exact weight
                // ratios is fully consistent.
                result.RI = 0;
                result.CR = 0;
            }
            return result;
        }

        /// <summary>
        /// 权重几何平均聚合专家指向同一被比较元素的判断矩阵
        /// </summary>
        /// <param name="aggregateData"></param>
        /// <param name="upperElementId"></param>
        /// <param name="ownerClusterId"></param>
        /// <returns></returns>
        private JudgementMatrix4Calc AggregateAMatrixResultWeightedGeoMean(List<ExpertData4Aggregate> aggregateData,
            string upperElementId, string ownerClusterId)
        {
            // Collection and normalisation match the arithmetic version; only the way the weight
            // vectors are combined differs.
            JudgementMatrix4Calc result = GetMatrixFromFirstExpert(aggregateData, upperElementId, ownerClusterId);
            List<JudgementMatrix4Calc> matrices = new List<JudgementMatrix4Calc>();
            List<double> weights = new List<double>();
            if (result != null)
            {
                foreach (ExpertData4Aggregate expert in aggregateData)
                {
                    foreach (JudgementMatrix4Calc item in expert.Matrices)
                    {
                        if (ownerClusterId == null)
                        {
                            if (!item.UpperElementID.Equals(upperElementId)) continue;
                            item.CalWeightiness(this._emMethod, 1e-08);
                            matrices.Add(item);
                            weights.Add(expert.Weight);
                            break;
                        }
                        else
                        {
                            if (item.UpperElementID.Equals(upperElementId)
                                && ownerClusterId.Equals(item.OwnerClusterID))
                            {
                                item.CalWeightiness(this._emMethod, 1e-08);
                                matrices.Add(item);
                                weights.Add(expert.Weight);
                                break;
                            }
                        }
                    }
                }

                #region Normalize expert weights
                if (_isAvgExpertWeight)
                {
                    var w = 1.0 / weights.Count;
                    for (int i = 0; i < weights.Count; i++) weights[i] = w;
                }
                else
                {
                    double sum = 0;
                    foreach (double w in weights) sum += w;
                    for (int i = 0; i < weights.Count; i++) weights[i] = weights[i] / sum;
                }
                #endregion

                #region Aggregate weight vector
                // Each component is a weighted geometric mean: the product of each expert's
                // component raised to that expert's weight. With weights 0.5 and 0.5 and vectors
                // [0.8, 0.2] and [0.2, 0.8], both components become sqrt(0.16) = 0.4. A zero
                // component from any expert with positive weight makes that product zero.
                for (int j = 0; j < result.Weights.Length; j++){
                    double sumJ = 1;
                    for (int k = 0; k < matrices.Count; k++){
                        sumJ *= Math.Pow(matrices[k].Weights[j], weights[k]);
                    }
                    result.Weights[j] = sumJ;
                }
                // Geometric means of normalised vectors need not sum to 1, so the vector is
                // rescaled: the example's [0.4, 0.4] sums to 0.8 and becomes [0.5, 0.5].
                double totalW = 0;
                for (int j = 0; j < result.Weights.Length; j++) totalW += result.Weights[j];
                for (int j = 0; j < result.Weights.Length; j++) result.Weights[j] = result.Weights[j] / totalW;
                #endregion

                #region Update comparison matrix
                // As in the arithmetic version, off-diagonal cells are rebuilt as weight ratios,
                // and RI and CR are zeroed afterwards.
                for (int j = 0; j < result.InnerMatrix.Length; j++)
                {
                    for (int k = 0; k < result.InnerMatrix.Length; k++)
                    {
                        if (j != k)
                        {
                            result.InnerMatrix[j][k] = result.Weights[j] / result.Weights[k];
                            result.OriMatrix[j][k] = result.Weights[j] / result.Weights[k];
                        }
                    }
                }
                #endregion
                result.RI = 0;
                result.CR = 0;
            }
            return result;
        }

        /// <summary>
        /// 判断矩阵聚合专家指向同一被比较元素的判断矩阵
        /// </summary>
        /// <param name="isLevelMean"></param>
        /// <param name="aggregateData"></param>
        /// <param name="upperElementId"></param>
        /// <param name="ownerClusterId"></param>
        /// <returns></returns>
        private JudgementMatrix4Calc AggregateAMatrixMatrixMean(bool isLevelMean, List<ExpertData4Aggregate> aggregateData, 
            string upperElementId, string ownerClusterId)
        {
            // Here the experts' matrix entries, not their weight vectors, are averaged;
            // CalWeightiness is still called on each expert's stored matrix while collecting them.
            JudgementMatrix4Calc result = GetMatrixFromFirstExpert(aggregateData, upperElementId, ownerClusterId);
            List<JudgementMatrix4Calc> matrices = new List<JudgementMatrix4Calc>();
            List<double> weights = new List<double>();
            if (result != null){
                foreach (ExpertData4Aggregate expert in aggregateData){
                    foreach (JudgementMatrix4Calc item in expert.Matrices)
                    {
                        if (ownerClusterId == null)
                        {
                            if (!item.UpperElementID.Equals(upperElementId)) continue;
                            item.CalWeightiness(this._emMethod, 1e-08);
                            matrices.Add(item);
                            weights.Add(expert.Weight);
                            break;
                        }
                        else
                        {
                            if (item.UpperElementID.Equals(upperElementId)
                                && ownerClusterId.Equals(item.OwnerClusterID))
                            {
                                item.CalWeightiness(this._emMethod, 1e-08);
                                matrices.Add(item);
                                weights.Add(expert.Weight);
                                break;
                            }
                        }
                    } 
                }

                #region Normalize expert weights
                // Normalisation is the same as in the result-mean methods, so the entries of
                // weights sum to 1 unless equal weighting is off and all weights are zero.
                if (_isAvgExpertWeight){
                    var w = 1.0 / weights.Count;
                    for (int i = 0; i < weights.Count; i++) weights[i] = w;
                } else {
                    double sum = 0;
                    foreach (double w in weights) sum += w;
                    for (int i = 0; i < weights.Count; i++) weights[i] = weights[i] / sum;
                }
                #endregion

                #region Aggregate matrix
                // Only the upper triangle is averaged. Rows are visited in ascending order, so
                // when j > k the cell [k][j] has already been set and its reciprocal fills [j][k],
                // keeping a[j][k] * a[k][j] = 1. The diagonal is forced to 1.
                for (int j = 0; j < result.InnerMatrix.Length; j++){
                    for (int k = 0; k < result.InnerMatrix.Length; k++){
                        if (j == k){
                            result.InnerMatrix[j][k] = 1;
                            result.OriMatrix[j][k] = 1;
                        } else {
                            if (j < k){
                                double sumJk = 0;
                                // Index n walks all experts, while weights were built only from
                                // experts that hold this matrix, so m counts those experts.
                                int m = 0;
                                // GetMatrixFromExperts is called again for every expert and every
                                // upper cell, and each call goes back through Clone().
                                for (int n = 0; n < aggregateData.Count; n++){
                                    JudgementMatrix4Calc other = GetMatrixFromExperts(aggregateData,
                                        aggregateData[n].Id, upperElementId, ownerClusterId);
                                    // An expert without this matrix is skipped; the weights were
                                    // normalised over the experts that hold it.
                                    if (other != null) {
                                        // With isLevelMean, each entry goes through
                                        // EvenAnd129Converter.GetEvenFrom129 before weighting, and
                                        // the sum goes back through Get129FromEven. Otherwise raw
                                        // entries are averaged: 3 and 5 with weights 0.5 each give
                                        // 4, and the mirrored cell becomes 0.25.
                                        if (isLevelMean){
                                            sumJk += EvenAnd129Converter.GetEvenFrom129(other.InnerMatrix[j][k]) * weights[m];
                                        } else {
                                            sumJk += other.InnerMatrix[j][k] * weights[m];
                                        }
                                        m++;
                                    }
                                }
                                if (isLevelMean){
                                    result.InnerMatrix[j][k] = EvenAnd129Converter.Get129FromEven(sumJk);
                                } else {
                                    result.InnerMatrix[j][k] = sumJk;
                                }
                                result.OriMatrix[j][k] = result.InnerMatrix[j][k];
                            } else {
                                result.InnerMatrix[j][k] = 1 / result.InnerMatrix[k][j];
                                result.OriMatrix[j][k] = result.InnerMatrix[j][k];
                            }
                        }
                    }
                }
                #endregion
                // Weights are computed from the averaged matrix itself, unlike the result-mean
                // methods, which derive them from the experts' weight vectors and zero RI and CR.
                result.CalWeightiness(this._emMethod, 1e-08);
            }
            return result;
        }
        #endregion
    }
}
