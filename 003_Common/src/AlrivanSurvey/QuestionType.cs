namespace Common.AlrivanSurvey
{
    /// <summary>
    /// 问卷中两两比较问题的题型
    /// </summary>
    public enum QuestionType
    {
        /// <summary>
        /// 单选题
        /// </summary>
        SingleChoice,
        /// <summary>
        /// 矩阵单选题
        /// </summary>
        AbsoluteMatrix,
        /// <summary>
        /// 比例分配题
        /// </summary>
        Proportion,
    }
}
