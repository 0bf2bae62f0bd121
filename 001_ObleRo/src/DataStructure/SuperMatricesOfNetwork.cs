/*
 * Gathers what is produced while computing one ANP network: the cluster and node judgement
 * matrices, the weight matrix, the unweighted, weighted and final normalized supermatrices, the
 * limit matrix and the final per-element weights. The constructor takes the results up to the
 * final normalized supermatrix. LimitSuperMatrix, FinalWeights, LimitmatrixCalcMethod, IsHiearhcy
 * and CycleTimes are set afterwards by callers through their properties. GetWeightByElementId
 * reads FinalWeights, so it only works once that list has been assigned and filled.
 */
using System;
using System.Collections.Generic;
using ObleRo.Algorithm;
using ObleRo.JudgementMatrix;
using ObleRo.JudgementMatrix.SuperMatrixRelated;

namespace ObleRo.DataStructure
{
    /// <summary>
    /// 保存和一个ANP网络中的判断矩阵的计算相关的类
    /// </summary>
    public class SuperMatricesOfNetwork
    {
        private string networkId;
        private string networkName;
        private NetworkType networkStructureType;
        /// <summary>
        /// Each entry gives one cluster's inclusive row range within the supermatrices.
        /// </summary>
        private List<SubMatrixInfo> subMatrixInfo;
        private List<JudgementMatrix4Calc> clusterMatricesResult;
        private List<JudgementMatrix4Calc> nodeMatricesResult;
        private WeightMatrix weightMatrix;
        private SuperMatrix unweightedSuperMatrix;
        
        private SuperMatrix weightedSuperMatrix;
        private SuperMatrix finalNormalizedSuperMatrix;
        /// <summary>
        /// This is kept as a jagged array rather than a SuperMatrix, and the constructor does not
        /// set it, so it stays null until assigned.
        /// </summary>
        private double[][] limitSuperMatrix;
        /// <summary>
        /// This is null after construction, and GetWeightByElementId throws until a non-empty list
        /// is assigned here.
        /// </summary>
        private List<ResultWeight> finalWeights;
        private LimitMatrixCalcMethod limitmatrixCalcMethod;
        /// <summary>
        /// Starts as true; within this class it is only read and written through IsHiearhcy.
        /// </summary>
        private bool isHiearhcy = true;
        /// <summary>
        /// Starts at -1 and keeps that value until a caller assigns CycleTimes.
        /// </summary>
        private int cycleTimes = -1;

        /// <summary>
        /// 本ANP网络的ID
        /// </summary>
        public string NetworkId
        {
            get { return this.networkId; }
            set { this.networkId = value; }
        }
        /// <summary>
        /// 本ANP网络的名称
        /// </summary>
        public string NetworkName
        {
            get { return this.networkName; }
            set { this.networkName = value; }
        }
        /// <summary>
        /// 本ANP网络的网络类型（目前仅支持一致网络）
        /// </summary>
        public NetworkType NetworkStructureType
        {
            get { return this.networkStructureType; }
            set { this.networkStructureType = value; }
        }
        /// <summary>
        /// 子矩阵的定位信息（见基于ANP的高速公路服务区选址研究一文对于ANP超矩阵的阐述）
        /// </summary>
        public List<SubMatrixInfo> SubMatrixInfo
        {
            get { return this.subMatrixInfo; }
            set { this.subMatrixInfo = value; }
        }
        /// <summary>
        /// 簇层元素之间进行比较的判断矩阵
        /// </summary>
        public List<JudgementMatrix.JudgementMatrix4Calc> ClusterMatricesResult
        {
            get { return this.clusterMatricesResult; }
            set { this.clusterMatricesResult = value; }
        }
        /// <summary>
        /// 节点层元素之间的判断矩阵（根据簇归类）
        /// </summary>
        public List<JudgementMatrix.JudgementMatrix4Calc> NodeMatricesResult
        {
            get { return this.nodeMatricesResult; }
            set { this.nodeMatricesResult = value; }
        }
        /// <summary>
        /// 加权矩阵，是一个簇层元素的排序加权向量构成的矩阵。它的第i列是一个簇层的网络属性的排序方式，用于簇层的内部元素之间对于另外一个簇层的网络特性的排序。
        /// </summary>
        public WeightMatrix WeightMatrix
        {
            get { return this.weightMatrix; }
            set { this.weightMatrix = value; }
        }
        /// <summary>
        /// 未加权的超矩阵，是一个通过排序加权向量构造出来的矩阵，由分块子矩阵的非归一化排序向量组成。
        /// </summary>
        public SuperMatrix UnweightedSuperMatrix
        {
            get { return this.unweightedSuperMatrix; }
            set { this.unweightedSuperMatrix = value; }
        }
        /// <summary>
        /// 加权超矩阵
        /// </summary>
        public SuperMatrix WeightedSuperMatrix
        {
            get { return this.weightedSuperMatrix; }
            set { this.weightedSuperMatrix = value; }
        }
        /// <summary>
        /// 最终归一化的超矩阵
        /// </summary>
        public SuperMatrix FinalNormalizedSuperMatrix
        {
            get { return this.finalNormalizedSuperMatrix; }
            set { this.finalNormalizedSuperMatrix = value; }
        }
        /// <summary>
        /// 超矩阵的极限。
        /// </summary>
        public double[][] LimitSuperMatrix
        {
            get { return this.limitSuperMatrix; }
            set { this.limitSuperMatrix = value; }
        }
        /// <summary>
        /// 最终求取的排序，该序列是指网络中所有的元素之间的比较之后，各个节点元素在整个网络之中的重要性。
        /// </summary>
        public List<ResultWeight> FinalWeights
        {
            get { return this.finalWeights; }
            set { this.finalWeights = value; }
        }

        /// <summary>
        /// 幂法求极限超矩阵的方法
        /// </summary>
        public LimitMatrixCalcMethod LimitmatrixCalcMethod
        {
            get { return this.limitmatrixCalcMethod; }
            set { this.limitmatrixCalcMethod = value; }
        }

        public bool IsHiearhcy
        {
            get { return this.isHiearhcy; }
            set { this.isHiearhcy = value; }
        }

        public int CycleTimes
        {
            get { return this.cycleTimes; }
            set { this.cycleTimes = value; }
        }

        /// <summary>
        /// 依据ID在最终排序器中搜索某个节点元素的权重
        /// </summary>
        /// <param name="id">目标元素ID</param>
        /// <returns>得到的结果。</returns>
        public double GetWeightByElementId(string id)
        {
            // A null list and an empty list are rejected with the same message, because neither
            // can hold the requested ID.
            if (this.FinalWeights == null)
            {
                throw new Exception("还不能使用本方法，FinalWeights需要初始化后才能使用。");
            }

            if (this.FinalWeights.Count == 0)
            {
                throw new Exception("还不能使用本方法，FinalWeights需要初始化后才能使用。");
            }
            else
            {
                bool found = false;
                double weightReturn = 0;
                // The loop does not stop at the first match, so if several entries share the ID,
                // the weight of the last one wins. The string.Equals comparison is ordinal and
                // case-sensitive.
                foreach (ResultWeight item in this.FinalWeights)
                {
                    if (item.ElementId.Equals(id))
                    {
                        found = true;
                        weightReturn = item.Weight;
                    }
                }

                // The found flag, not weightReturn, decides the outcome. A stored weight of 0 is
                // still returned, while an ID with no entry throws rather than yielding 0.
                if (found)
                {
                    return weightReturn;
                }
                else
                {
                    throw new Exception("引用与子矩阵元素相关的ID错误。");
                }
            }
        }

        /// <summary>
        /// Each argument is stored as given, with no null checks. The lists and matrices passed in
        /// are referenced, not copied, so they stay shared with the caller.
        /// </summary>
        public SuperMatricesOfNetwork(
            string id,
            string networkName,
            NetworkType networkStructureType,
            List<SubMatrixInfo> subMatrixInfo,
            List<JudgementMatrix4Calc> clusterMatricesResult,
            List<JudgementMatrix4Calc> nodeMatricesResult,
            WeightMatrix weightMatrix,
            SuperMatrix unweightedSuperMatrix,
            SuperMatrix weightedSuperMatrix,
            SuperMatrix finalNormalizedSuperMatrix)
        {
            this.NetworkId = id;
            this.NetworkName = networkName;
            this.NetworkStructureType = networkStructureType;
            this.SubMatrixInfo = subMatrixInfo;
            this.ClusterMatricesResult = clusterMatricesResult;
            this.NodeMatricesResult = nodeMatricesResult;
            this.WeightMatrix = weightMatrix;
            this.UnweightedSuperMatrix = unweightedSuperMatrix;
            this.WeightedSuperMatrix = weightedSuperMatrix;
            this.FinalNormalizedSuperMatrix = finalNormalizedSuperMatrix;
        }
    }
}
