/*
 * Gathers the fixed strings of the model format and its checks. These are the XML element and
 * attribute names of the model file, the ids of the goal and control-layer root, the judgement
 * scale keys with their display names, and the Chinese messages for parse and check errors.
 * ConstNum and ConstScale list each scale's values from smallest to largest as comma-separated
 * text, with reciprocals written as 1/x. PluginConfig gives the default control-layer expression.
 */
using System.Collections.Generic;

namespace ObleRo.Utilities
{
    /// <summary>
    /// 模型XML的元素名、属性名、合成Id、标度名称和提示信息
    /// </summary>
    public class Const
    {
        #region 模型XML的元素名
        public const string Root = "Root";
        public const string RootProject = "RootProject";
        public const string RootProjectValue = "Velsabex";
        public const string BottomData = "BottomData";
        public const string CtrlLayerElements = "CtrlLayerElements";
        public const string CtrlLayerConnections = "CtrlLayerConnections";
        public const string NetworkLayer = "NetworkLayer";
        public const string NetworkShapeLayer = "NetworkShapeLayer";
        public const string NetworkLineLayer = "NetworkLineLayer";
        #endregion

        #region 模型XML的属性名
        public const string Id = "Id";
        public const string ShapeType = "ShapeType";
        public const string Title = "Title";
        public const string ShortTitle = "ShortTitle";
        public const string Remark = "Remark";
        public const string Order = "Order";
        public const string ConnectionTitle = "ConnectionTitle";
        public const string SourceElementId = "SourceElementId";
        public const string TargetElementId = "TargetElementId";
        public const string CtrlCriterion = "CtrlCriterion";
        #endregion

        #region 合成的Id和名称
        /// <summary>
        /// These are fixed ids for the goal and the control-layer root, plus display names for that
        /// root and for the whole system.
        /// </summary>
        public const string GoalId = "__GOAL__";
        public const string CtrlRootId = "__CTRL_ROOT__";
        public const string CtrlRootName = "控制层";
        public const string SystemName = "系统";
        #endregion

        #region 标度
        public const string ScaleType1_9 = "1_9";
        public const string ScaleType1_7 = "1_7";
        /// <summary>
        /// Key 2_6 is shown as 1-3标度, matching ConstScale.STR22456, whose values run from 1/3 to 3.
        /// </summary>
        public const string ScaleType2_6 = "2_6";
        public const string ScaleType1_2 = "1_2";

        /// <summary>
        /// Maps each scale key to its display name; each of the four keys above has one entry.
        /// </summary>
        public static readonly Dictionary<string, string> ScaleNameDictionary = new Dictionary<string, string>
        {
            { ScaleType1_9, "1-9标度" },
            { ScaleType1_7, "1-7标度" },
            { ScaleType2_6, "1-3标度" },
            { ScaleType1_2, "1-2标度" },
        };

        /// <summary>
        /// 标度中表示“相同”的取值
        /// </summary>
        public const string ScaleIndexEqualValue = "1";
        public const int MinColumnNumber = -9;
        public const int MaxColumnNumber = 9;
        #endregion

        /// <summary>
        /// 代替换行符的字符串，与Common.Consts相同
        /// </summary>
        public const string EnterNewLineChars = "#E#";

        #region 提示信息
        /// <summary>
        /// FailedToReadFile ends in a colon and PleaseCheckFileExistence begins with a comma, so
        /// each is a fragment to be joined with other text rather than a full message.
        /// FailedToParseString and PleaseCheckStringFormat pair the same way.
        /// </summary>
        public const string FailedToReadFile = "读取文件失败：";
        public const string PleaseCheckFileExistence = "，请检查文件是否存在。";
        public const string FailedToParseString = "解析模型字符串失败";
        public const string PleaseCheckStringFormat = "，请检查字符串格式。";
        public const string FailedToFindTheRoot = "未找到模型的根节点。";
        public const string NotSupportedProject = "不支持的项目类型。";
        public const string CtrlLayerIsEmpty = "控制层为空。";
        public const string NetworkLayerIsEmpty = "网络层为空。";
        /// <summary>
        /// Ends in a colon, so the text of the failing item follows it.
        /// </summary>
        public const string ErrorInParse = "解析出错：";
        public const string CtrlLayerElement = "控制层元素";
        public const string CtrlLayerConnection = "控制层连接";
        public const string Network = "网络";
        public const string Calculated = "模型数据为空。";
        public const string LackOfCtrlLayerElements = "缺少控制层元素。";
        public const string LackOfCtrlLayerConnections = "缺少控制层连接。";
        public const string LackOfNetwork = "缺少网络。";
        public const string LeafNodeNotEqual = "控制层树的叶节点与最后一层元素不一致。";
        public const string TooManyNetworks = "网络层次数超过允许值。";
        public const string OrgNodeNotInCtrlTree = "该网络的控制准则不在控制层树中。";
        public const string JudgeOrgIdWrong = "控制准则Id错误：";
        public const string TwoOneToMany = "控制层元素数量超过允许值。";
        public const string ExactlyOneGoal = "必须有且只有一个目标。";
        public const string ConnectionNotLegal = "连接不合法。";
        public const string ExactlyOneSchema = "必须有且只有一个方案。";
        public const string GoalToSchemaConnectionNotLegal = "目标到方案的连接不合法。";
        public const string ExactlyOneSchemaAndConnection = "必须有且只有一个方案和一条连接。";
        public const string GoalDefineError = "目标定义错误。";
        public const string GoalLacksConnection = "目标缺少连接。";
        public const string SchemaLacksConnection = "方案缺少连接。";
        public const string ConnectionLoopExists = "存在循环连接。";
        public const string OrgNotCon = "控制层元素未连接。";
        public const string WrongSchemaNum = "方案数量错误。";
        public const string WrongGoalNum = "目标数量错误。";
        public const string ElementNameNotValid = "元素名称不合法。";
        public const string ElementNameExists = "元素名称已存在。";
        /// <summary>
        /// Built from EnterNewLineChars at compile time, so changing that constant changes this
        /// message too.
        /// </summary>
        public const string ElementNameEnterNewLineCharsExists = "元素名称中含有换行替代字符“" + EnterNewLineChars + "”。";
        public const string ElementNameIsEmpty = "元素名称为空。";
        public const string NetNumNoFree = "网络元素数量超过允许值。";
        public const string LackOfConnection = "网络至少应该有一条连接。";
        public const string LackOfCluster = "网络至少应该有一个元素簇。";
        public const string ClusterLacksElement = "元素簇中没有元素。";
        public const string ElementUnlinked = "元素没有任何连接。";
        public const string ClusterNameIsEmpty = "元素簇名称为空。";
        public const string ClusterNameExists = "元素簇名称已存在。";
        /// <summary>
        /// Same text as ElementNameExists.
        /// </summary>
        public const string NodeNameExists = "元素名称已存在。";
        public const string WrongElementTypeInCtrlLayer = "控制层中的元素类型错误。";
        public const string ErrorOccorredWhenGenTree = "生成控制层树时出错。";
        #endregion
    }

    /// <summary>
    /// 数值标度的取值字符串(从小到大，逗号分隔)
    /// </summary>
    public class ConstNum
    {
        /// <summary>
        /// Has 17 values symmetric around 1: each value above 1 has its reciprocal below.
        /// </summary>
        public const string STR123456789 = "1/9,1/8,1/7,1/6,1/5,1/4,1/3,1/2,1,2,3,4,5,6,7,8,9";
        /// <summary>
        /// Goes in steps of 0.25 from 1 to 2, with the reciprocals written as 1/1.25 and so on.
        /// </summary>
        public const string STR11112 = "1/2,1/1.75,1/1.5,1/1.25,1,1.25,1.5,1.75,2";
    }

    /// <summary>
    /// 其他标度的取值字符串(从小到大，逗号分隔)
    /// </summary>
    public class ConstScale
    {
        /// <summary>
        /// Holds only the odd values 1 to 7 and their reciprocals.
        /// </summary>
        public const string STR111357 = "1/7,1/5,1/3,1,3,5,7";
        public const string STR22456 = "1/3,1/2,1,2,3";
    }

    /// <summary>
    /// 插件的默认配置
    /// </summary>
    public class PluginConfig
    {
        /// <summary>
        /// 控制层方案的默认计算公式(ExpressCalculator的格式)：第一个参数
        /// </summary>
        public const string DefaultExpression = "$P0;";
    }
}
