/*
 * Scores each element relation by evaluating a formula whose variables take values from AHP
 * results and from network supermatrices, then normalizes those scores within clusters. For every
 * relation, each formula variable gets two name-value pairs: its AHP value under its own name, and
 * a relation-specific supermatrix weight under the same name with W turned into v.
 * FormulaHelper.FormulaCalc combines both lists into the relation's weight. Relations are then
 * grouped by the cluster texts gathered from their network items, and each weight is divided by
 * its cluster's total.
 */
using System;
using System.Collections.Generic;
using ObleRo.DataStructure;
using ObleRo.DataStructures;
using ObleRo.Exceptions;
using ObleRo.FormulaRelated;

namespace ObleRo.Algorithm
{
    public  class RelationWeightsIntegrator
	{
        // 根据Ahp的最终权重、数学公式、客户控制准则之间的权重关系，对AHP和超矩阵计算的结果进行权重综合计算
        // 这里，注意一下数学公式的变量，必须和formula中定义的变量一致
        public static List<RelationWeight> WeightsIntegrate(List<AhpResultItem> ahpResult, 
                    List<SuperMatricesOfNetwork> superMatricesOfNetworks, List<ElementRelation> relations, CtrlCriteriaIntegerFormula formula)
        {
           
            // 首先从关系描述列表中提取所有聚类的列表
            List<string> clusterList = new List<string>();
            // Gathers distinct cluster texts in first-seen order; a cluster's position in this
            // list becomes its ClusterIndex below.
            foreach(var r in relations)
            {
                foreach(var ri in r.RelationItemsOfNetwork)
                {
                    if(clusterList.IndexOf(ri.ClusterText) < 0)
                    {
                        clusterList.Add(ri.ClusterText);
                    }
                }
            }

            // 计算每个关系的权重
            List<RelationWeight> rsWeights = new List<RelationWeight>();
            foreach(var r in relations)
            {
                string f = formula.FullFormula;
                List<NameValuePair> nvList = new List<NameValuePair>();
                List<NameValuePair> nvList1 = new List<NameValuePair>();

                // 根据formula的变量名对应及变量类型来获得变量值，并创建变量值对，存储在nvList中 
                foreach(var v in formula.VariableNames)
                {
                    bool found = false;
                    double value = 0;
                    NameValuePair nvPair = null;
                    // 准则的权重松弛变量
                    foreach (var aItem in ahpResult)
                    {
                        // The AHP value comes from the first result whose ElementId matches the
                        // variable; a missing one throws instead of defaulting to zero.
                        if (aItem.ElementId.Equals(v.ElementId))
                        {
                            value = aItem.Value;
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                    {
                        throw new WeigthsIntegrateException("根据公式解析获得的变量在Ahp结果中找不到对应的值");
                    }
                    nvPair = new NameValuePair(v.NameInFormula, value);
                    nvList.Add(nvPair);

                    { 
                        // 到超矩阵计算的结果中查找公式变量对应的值
                        // 查找方式有两种：
                        //  1、关系项是客户控制准则
                        //  2、关系项不是客户控制准则（是超矩阵中的某个元素）
                        RelationItemOfNetwork iItem = null;
                        // The relation item tied to the variable is the first one whose NetworkId
                        // equals the variable's ElementId; when none matches, the relation value
                        // is 0.
                        foreach (var ri in r.RelationItemsOfNetwork)
                        {
                            if (v.ElementId.Equals(ri.NetworkId))
                            {
                                iItem = ri;
                                break;
                            }
                        }

                        double valueOfRelation = 0;
                        if (iItem == null)
                        {
                            // 1、客户控制准则
                            valueOfRelation = 0;
                        }
                        else
                        {
                            // 2、超矩阵中的其他元素，查询方法：
                            //  首先从superMatriceOfNetwork中找到对应的簇（NetworkId）的超矩阵（SuperMatricesOfNetwork），
                            //  然后找到其处理后的元素关系ref变量（for each element）
                            SuperMatricesOfNetwork superMatricesOfNetwork = null;
                            // The supermatrix set is looked up by the same ElementId; once a
                            // relation item has matched, a missing set throws.
                            foreach (var sm in superMatricesOfNetworks)
                            {
                                if (sm.NetworkId.Equals(v.ElementId))
                                {
                                    superMatricesOfNetwork = sm;
                                    break;
                                }
                            }

                            if (superMatricesOfNetwork == null)
                            {
                                throw new WeigthsIntegrateException("1");
                            }

                            valueOfRelation = superMatricesOfNetwork.GetWeightByElementId(iItem.ItemId);
                            
                        }
                        // Replace swaps every 'W' in the name, so a variable W1 is paired with v1,
                        // and the relation values reach the formula under those v names.
                        NameValuePair nvPair1 = new NameValuePair(v.NameInFormula.Replace('W', 'v'), valueOfRelation);
                        nvList1.Add(nvPair1);
                    }
                }


                double valueOfWeight = FormulaHelper.FormulaCalc(formula.FullFormula, nvList, nvList1);
                RelationWeight rsWeight = new RelationWeight(r.Text, r.NodeText, r.ClusterText, valueOfWeight);
                rsWeights.Add(rsWeight);
            }

            // 计算每个聚类的权重之和
            double[] sum = new double[clusterList.Count ];
            for(int i = 0; i < clusterList.Count; i ++)
            {
                sum[i] = 0;
            }


            foreach(var rw in rsWeights)
            {
                // Each relation's own ClusterText must be among the texts collected from the items
                // above, since IndexOf returns -1 otherwise and indexing sum with it throws.
                int clusterIndex = clusterList.IndexOf(rw.ClusterText);
                sum[clusterIndex] += rw.Weight;
            }

            // 对本聚类进行归一化处理
            foreach(var rw in rsWeights)
            {
                int clusterIndex = clusterList.IndexOf(rw.ClusterText);
                rw.ClusterIndex = clusterIndex;
                // Weights become shares of their cluster's total, e.g. 0.2 and 0.6 in one cluster
                // become 0.25 and 0.75; a zero total gives 0 for each member.
                if(Math.Abs(sum[clusterIndex])  < 1E-100)
                {
                    rw.WeightOfCluster = 0;
                }
                else
                {
                    rw.WeightOfCluster = rw.Weight / sum[clusterIndex];
                }
                
            }

            // 返回结果
            return rsWeights;
        }
        

	}
}
