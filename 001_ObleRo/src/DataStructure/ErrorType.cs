namespace ObleRo.DataStructure
{
    /// <summary>
    /// 提示类型
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknown=0,
        /// <summary>
        /// 错误
        /// </summary>
        Error=1,
        /// <summary>
        /// 警告
        /// </summary>
        Warning=2,
        /// <summary>
        /// 没有孤立节点
        /// </summary>
        NoFree=3,
        /// <summary>
        /// 内容不完整
        /// </summary>
        Incomplete=4,
    }
}
