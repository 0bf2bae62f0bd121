namespace ObleRo.Exceptions
{
    /// <summary>
    /// 画廊类型错误异常的方面
    /// </summary>
    public enum GalleryTypeWrongType
    {
        /// <summary>
        /// 指系统模板画廊错误
        /// </summary>
        System,
        /// <summary>
        /// 指用户模板画廊错误
        /// </summary>
        User,
    }
}
