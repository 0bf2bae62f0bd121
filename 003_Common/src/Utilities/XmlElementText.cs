/*
 * Names the XML elements, attributes and fixed values of the encrypted project and gallery files.
 * They cover the header with its verify code, version and model type, the encrypted model and
 * network blocks, attachments, judgement scales, control-layer formulas and variables,
 * alternatives and experts. The model-type and scale-type values come from nameof on the
 * ProjectType and ScaleType members, so each value is the member name as text.
 * PresetFileHeaderString gives the two markers that tell system galleries from user galleries.
 */
using ObleRo.Common;
using ObleRo.JudgementMatrix;

namespace Common.Utilities
{
    /// <summary>
    /// Element and attribute names and values of the encrypted project and gallery files.
    /// </summary>
    public class XmlElementText
    {
        public const string FILE_HEADER_STRING = "FileHeader";
        public const string FILE_VERIFY_CODE = "VerifyCode";
        public const string XML_ENCRYPTED_STRING = "EncryptedData";
        public const string FILE_VERSION_ID = "VersionId";
        public const string FILE_MODEL_TYPE = "ModelType";
        /// <summary>
        /// nameof yields the member's name, not its numeric value. Renaming a member therefore
        /// changes the text written to new files, and files written before would no longer match
        /// it.
        /// </summary>
        public const string FILE_MODEL_TYPE_VALUE_NO_TYPE = nameof(ProjectType.NO_TYPE);
        public const string FILE_MODEL_TYPE_VALUE_VELSABEX_ONLY = nameof(ProjectType.VELSABEX_ONLY);
        /// <summary>
        /// The constant ends in _MIXED, but its value is the text of VELSABEX_KPI.
        /// </summary>
        public const string FILE_MODEL_TYPE_VALUE_VELSABEX_KPI_MIXED = nameof(ProjectType.VELSABEX_KPI);
        public const string FILE_MODEL_TYPE_VALUE_KPI_ONLY = nameof(ProjectType.KPI_ONLY);
        public const string MODEL_VERIFY_CODE = "ModelVerifyCode";
        public const string MODEL_ENCRYPTED_STRING = "ModelData";
        public const string NETWORK_ENCRYPTED_STRING = "Networks";
        public const string NETWORK_ENCRYPTED_STRING_ITEM = "Network";
        public const string NETWORK_ENCRYPTED_STRING_ITEM_ITEM = "CriterionId";
        public const string ATTACHED_INFO = "Attachment";
        public const string ATTACHED_FILE_SIZE = "Size";
        public const string ATTACHED_FILE_DATA = "Data";
        public const string JUDGEMENT_SCALES = "Scale";
        public const string JUDGEMENT_SCALES_SCALE_NAME = "Name";
        public const string JUDGEMENT_SCALES_SCALE_IS_RECOPROCAL = "IsReciprocal";
        public const string JUDGEMENT_SCALES_EQUAL_SCALE = "EqualValue";
        public const string JUDGEMENT_SCALES_SCALE_VALUES = "Values";
        public const string JUDGEMENT_SCALES_SCALE_TYPE = "Type";
        public const string JUDGEMENT_SCALES_SCALE_TYPE_EQUAL = nameof(ScaleType.EQUAL);
        public const string JUDGEMENT_SCALES_SCALE_TYPE_GENERAL = nameof(ScaleType.GENERAL);
        public const string JUDGEMENT_SCALES_SCALE_TYPE_GENERAL_NEGATIVE = nameof(ScaleType.GENERAL_NEGATIVE);
        public const string JUDGEMENT_SCALES_SCALE_TYPE_BRITEREL_NET_8 = nameof(ScaleType.BRITEREL_NET_8);
        public const string CTRL_FORMULA = "Formula";
        public const string CTRL_FORMULA_BASE_FORMULA = "Base";
        public const string CTRL_FORMULA_FULL_FORMULA = "Full";
        public const string CTRL_VARIABLE = "Variables";
        public const string CTRL_VARIABLE_IN_FORMULA = "Variable";
        /// <summary>
        /// Same text as JUDGEMENT_SCALES_SCALE_NAME.
        /// </summary>
        public const string CTRL_VARIABLE_IN_FORMULA_NAME = "Name";
        public const string CTRL_VARIABLE_IN_FORMULA_ID = "ElementId";
        public const string ALTERNATIVES = "Alternatives";
        /// <summary>
        /// The alternatives entries are written under the name Cluster.
        /// </summary>
        public const string ALTERNATIVES_ITEM = "Cluster";
        public const string ALTERNATIVES_ITEM_NETWOEK_ID = "NetworkId";
        public const string ALTERNATIVES_ITEM_CLUSTER_ID = "ClusterId";
        public const string ALTERNATIVES_ITEM_CLUSTER_NAME = "ClusterName";
        public const string ALTERNATIVES_ITEM_NODE = "Node";
        public const string EXPERT_ITEM = "Experts";
    }

    /// <summary>
    /// The three characters appended to a gallery's plain text, telling system and user galleries apart.
    /// </summary>
    public class PresetFileHeaderString
    {
        /// <summary>
        /// The two markers differ only in the middle letter, G or U.
        /// </summary>
        public const string GALLERY = "#G#";
        public const string USER_GALLERY = "#U#";
    }
}
