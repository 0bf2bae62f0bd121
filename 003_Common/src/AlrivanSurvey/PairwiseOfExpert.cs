/*
 * Holds one expert's name and that expert's list of pairwise comparison entries, both set through
 * the properties by the constructor and open to later reading or replacement.
 */
using System.Collections.Generic;

namespace Common.AlrivanSurvey
{
    /// <summary>
    /// 分层模型成对比较矩阵之专家
    /// </summary>
    public class PairwiseOfExpert
    {
        private string expertName;
        /// <summary>
        /// 专家名称
        ///</summary>
        public string ExpertName { get { return expertName; } set { expertName = value; } }

        private List<PairwiseInformation> pairwises;
        /// <summary>
        /// 成对比较信息
        ///</summary>
        public List<PairwiseInformation> Pairwises { get { return pairwises; } set { pairwises = value; } }

        /// <summary> 
        /// 使用专家名称、成对比较信息初始化分层模型成对比较矩阵之专家
        ///</summary>
        public PairwiseOfExpert(string expertName, List<PairwiseInformation> pws)
        {
            this.ExpertName = expertName;
            // Only the list reference is stored, so later changes the caller makes to the list
            // show up here; a null list is accepted as is.
            this.Pairwises = pws;
        }

    }
}
