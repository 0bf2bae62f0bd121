/*
 * Holds shared survey constants and turns a question type into its display name, which is read
 * from the running WPF application's resource dictionary. The lookup needs Application.Current to
 * exist and the named resources to be loaded.
 */
using System.Windows;

namespace Common.AlrivanSurvey
{
    public class AlrivanConsts
    {
        public static int ExpertColumnIndex = 6;

        /// <summary>
        /// Four fixed text forms: the empty string, "0", "0.0" and "0.00".
        /// </summary>
        public static string EmptyString1 = "";
        public static string EmptyString2 = "0";
        public static string EmptyString3 = "0.0";
        public static string EmptyString4 = "0.00";

        public static string GetQuestionTypeName(QuestionType qt)
        {
            string ret = "";
            switch (qt)
            {
                case QuestionType.SingleChoice:
                    // The resource value is turned into text with ToString, so whatever object the
                    // dictionary holds under this key becomes the returned name.
                    ret = Application.Current.Resources["LoadQuestionFromProjectByIndex_strSingleChoice"].ToString();
                    break;
                case QuestionType.AbsoluteMatrix:
                    ret = Application.Current.Resources["LoadQuestionFromProjectByIndex_strMatrixSingleChoice"].ToString();
                    break;
                case QuestionType.Proportion:
                    ret = Application.Current.Resources["LoadQuestionFromProjectByIndex_strSum"].ToString();
                    break;
                // Any other question type falls back to the same resource key as Proportion.
                default: ret = Application.Current.Resources["LoadQuestionFromProjectByIndex_strSum"].ToString(); break;
            }
            return ret;
        }
    }
}
