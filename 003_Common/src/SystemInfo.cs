namespace Common
{
    /// <summary>
    /// Names of the software used for its folders.
    /// </summary>
    public class SystemInfo
    {
        /// <summary>
        /// The Chinese name, also the name of the program's folder under the user's Documents.
        /// </summary>
        public static string SoftwareChineseName = "决策分析";
    }
}
