/*
 * Builds the plain-text form of a pairwise-comparison survey: a title followed by one numbered
 * question per PairwiseInformation entry. Generate walks the list in order and picks one of three
 * builders by question type. Each builder writes the same header sentence from the caller's
 * strings and the entry's matrix and element names, then adds its own answer part. The
 * single-choice builder gets its options from GenAbsoluteMatrix19, which lays them out by the
 * level count. All fixed text pieces come from GetString by number, and nothing is stored between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

namespace Common.AlrivanSurvey
{
    /// <summary>
    /// 问卷文本生成
    /// </summary>
    public partial class SurveyTextGenerator
    {
        /// <summary>
        /// 生成多准则两两比较问卷文本
        /// </summary>
        /// <param name="pwInfos">多准则问卷信息列表</param>
        /// <param name="levelNumberOfMatrixType">矩阵下拉选择项数</param>
        /// <param name="nameTitle">问卷名称</param>
        /// <param name="aboutString">“关于”翻译串</param>
        /// <param name="compareString">比较翻译串</param>
        /// <param name="andString">和翻译串</param>
        /// <param name="suffixString">问句后缀翻译串</param>
        /// <returns>生成的多准则两两比较问卷文本</returns>
        public static string Generate(List<PairwiseInformation> pwInfos, int levelNumberOfMatrixType, string nameTitle, string aboutString, string compareString, string andString, string suffixString)
        {
            string oneText = null;
            // Collects the question texts in list order; the title and GetString(720) are put in
            // front only in the return, so an empty list yields just those two.
            StringBuilder wholeString = new StringBuilder();

            // Numbering starts at 1 and goes up once per list entry, so three entries are numbered
            // 1, 2 and 3 in list order.
            int questionIndex = 1;
            //依次生成每个问题的描述
            foreach (PairwiseInformation pwInfo in pwInfos)
            {
                // Any QuesType not matched here falls back to the proportion form, so every entry
                // still produces a question. The level count is passed only to the matrix and
                // single-choice builders.
                switch (pwInfo.QuesType)
                {
                    case QuestionType.Proportion:
                        oneText = GenProportion(pwInfo, questionIndex, aboutString, compareString, andString, suffixString);
                        break;
                    case QuestionType.AbsoluteMatrix:
                        oneText = GenAbsoluteMatrix(pwInfo, questionIndex, levelNumberOfMatrixType, aboutString, compareString, andString, suffixString);
                        break;
                    case QuestionType.SingleChoice:
                        oneText = GenSingleChoice(pwInfo, questionIndex, levelNumberOfMatrixType, aboutString, compareString, andString, suffixString);
                        break;
                    default:
                        oneText = GenProportion(pwInfo, questionIndex, aboutString, compareString, andString, suffixString);
                        break;
                }

                //加到整个问卷字符串末尾中
                if (oneText != null)
                {
                    wholeString.Append(oneText);
                }
                ++questionIndex;
            }


            //加到最上面显示
            return nameTitle + GetString(720) + wholeString;
        }

        /// <summary>
        /// 生成比例式描述
        /// </summary>
        /// <param name="pw">两两比较信息</param>
        /// <param name="index">问题编号</param>
        /// <param name="aboutString">“关于”翻译串</param>
        /// <param name="compareString">比较翻译串</param>
        /// <param name="andString">和翻译串</param>
        /// <param name="suffixString">问句后缀翻译串</param>
        /// <returns>生成的比例式</returns>
        private static string GenProportion(PairwiseInformation pw, int index, string aboutString, string compareString, string andString, string suffixString)
        {
            // Header shared by all three builders, in this order: number, GetString(732),
            // aboutString, matrix name, compareString, first element, andString, second element,
            // suffixString.
            StringBuilder sb = new StringBuilder();
            sb.Append(index.ToString() + GetString(732));
            sb.Append(aboutString);
            sb.Append(GetJudgmentMatrixName(pw));
            sb.Append(compareString);
            sb.Append(GetElement1Name(pw));
            sb.Append(andString);
            sb.Append(GetElement2Name(pw));
            sb.Append(suffixString);

            string str;
            // The text is looked up in the WPF application resources using GetString(738) as the
            // key. Any exception, such as a null Application.Current or a null result before
            // ToString, is swallowed and leaves an empty string, so the question is still built.
            try
            {
                str = Application.Current.Resources[GetString(738)].ToString();
            }
            catch (Exception)
            {
                str = "";
            }
            sb.Append(str);

            // The two element names follow, each preceded by GetString(768). The question ends
            // with GetString(720), the same piece Generate puts after the title.
            sb.Append(GetString(768));
            sb.Append(GetElement1Name(pw));
            sb.Append(GetString(768));
            sb.Append(GetElement2Name(pw));
            sb.Append(GetString(720));

            return sb.ToString();
        }

        /// <summary>
        /// 生成绝对量表矩阵型描述
        /// </summary>
        /// <param name="pw">两两比较信息</param>
        /// <param name="index">问题编号</param>
        /// <param name="levelNumber">矩阵下拉选择项数</param>
        /// <param name="aboutString">“关于”翻译串</param>
        /// <param name="compareString">比较翻译串</param>
        /// <param name="andString">和翻译串</param>
        /// <param name="suffixString">问句后缀翻译串</param>
        /// <returns>生成的绝对量表矩阵型</returns>
        private static string GenAbsoluteMatrix(PairwiseInformation pw, int index, int levelNumber, string aboutString, string compareString, string andString, string suffixString)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(index.ToString() + GetString(732));
            sb.Append(aboutString);
            sb.Append(GetJudgmentMatrixName(pw));
            sb.Append(compareString);
            sb.Append(GetElement1Name(pw));
            sb.Append(andString);
            sb.Append(GetElement2Name(pw));
            sb.Append(suffixString);

            string str;
            // Same fallback as the proportion form, but keyed by GetString(776); on any exception
            // the resource text is left out.
            try
            {
                str = Application.Current.Resources[GetString(776)].ToString();
            }
            catch (Exception)
            {
                str = "";
            }
            sb.Append(str);
            sb.Append(GetString(768));

            // One entry per level, each being the number followed by GetString(814). For example,
            // levelNumber 3 writes "1", "2" and "3", each with that piece. Zero or a negative
            // count writes none.
            for (int level = 1; level <= levelNumber; level++)
            {
                sb.Append(level.ToString() + GetString(814));
            }

            // After the level list come the element names and the closing piece, in the same
            // layout as the proportion form.
            sb.Append(GetString(768));
            sb.Append(GetElement1Name(pw));
            sb.Append(GetString(768));
            sb.Append(GetElement2Name(pw));
            sb.Append(GetString(720));

            return sb.ToString();
        }

        /// <summary>
        /// 生成单选型描述
        /// </summary>
        /// <param name="pw">两两比较信息</param>
        /// <param name="index">问题编号</param>
        /// <param name="levelNumberOfMatrixType">矩阵下拉选择项数</param>
        /// <param name="aboutString">“关于”翻译串</param>
        /// <param name="compareString">比较翻译串</param>
        /// <param name="andString">和翻译串</param>
        /// <param name="suffixString">问句后缀翻译串</param>
        /// <returns>生成的单选型描述</returns>
        private static string GenSingleChoice(PairwiseInformation pw, int index, int levelNumberOfMatrixType, string aboutString, string compareString, string andString, string suffixString)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(index.ToString() + GetString(732));
            sb.Append(aboutString);
            sb.Append(GetJudgmentMatrixName(pw));
            sb.Append(compareString);
            sb.Append(GetElement1Name(pw));
            sb.Append(andString);
            sb.Append(GetElement2Name(pw));
            sb.Append(suffixString);
            // Unlike the other two builders, no resource text is looked up here. The options
            // follow the header directly after one GetString(768).
            sb.Append(GetString(768));

            // Yields an empty string for level counts other than 9, 5, 3 and 2, so such a question
            // has only the header and its closing piece.
            string str = GenAbsoluteMatrix19(pw, levelNumberOfMatrixType);
            sb.Append(str);
            sb.Append(GetString(720));

            return sb.ToString();
        }

        #region 生成绝对量表矩阵型方法

        /// <summary>
        /// Builds the answer options for a single-choice question. Each option is a prefix piece,
        /// both element names joined by a connector piece, and a suffix piece. The options are
        /// symmetric: the first half names the first element first, one middle option uses the
        /// 946/952 pieces, and the second half swaps the names and repeats the suffixes in reverse
        /// order.
        /// </summary>
        private static string GenAbsoluteMatrix19(PairwiseInformation pw, int levelNumberOfMatrixType)
        {
            StringBuilder sb = new StringBuilder();

            // Counts 9 and 5 produce the same nine options. The suffixes run 834, 862, 890, 918,
            // then the middle option, then 918, 890, 862, 834.
            if (levelNumberOfMatrixType == 9 || levelNumberOfMatrixType == 5)
            {
                sb.Append(GetString(820));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(828));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(834));
                sb.Append(GetString(768));

                sb.Append(GetString(854));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(828));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(862));
                sb.Append(GetString(768));

                sb.Append(GetString(882));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(828));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(890));
                sb.Append(GetString(768));

                sb.Append(GetString(910));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(828));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(918));
                sb.Append(GetString(768));

                // Middle option: the only one using GetString(946) between the names and
                // GetString(952) after them.
                sb.Append(GetString(938));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(946));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(952));
                sb.Append(GetString(768));

                // From here the second element is named first, and the suffixes mirror the first
                // four options.
                sb.Append(GetString(964));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(828));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(918));
                sb.Append(GetString(768));

                sb.Append(GetString(972));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(828));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(890));
                sb.Append(GetString(768));

                sb.Append(GetString(980));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(828));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(862));
                sb.Append(GetString(768));

                sb.Append(GetString(988));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(828));
                sb.Append(GetElement1Name(pw));
                // The last option gets no trailing GetString(768); that piece is written only
                // between options.
                sb.Append(GetString(834));
            }
            else if (levelNumberOfMatrixType == 3)
            {
                sb.Append(GetString(820));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(828));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(834));
                sb.Append(GetString(768));

                sb.Append(GetString(854));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(828));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(890));
                sb.Append(GetString(768));

                sb.Append(GetString(882));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(946));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(952));
                sb.Append(GetString(768));

                sb.Append(GetString(910));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(828));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(890));
                sb.Append(GetString(768));

                sb.Append(GetString(938));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(828));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(834));
            }
            else if (levelNumberOfMatrixType == 2)
            {
                sb.Append(GetString(820));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(828));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(996));
                sb.Append(GetString(768));

                sb.Append(GetString(854));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(946));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(952));
                sb.Append(GetString(768));

                sb.Append(GetString(882));
                sb.Append(GetElement2Name(pw));
                sb.Append(GetString(828));
                sb.Append(GetElement1Name(pw));
                sb.Append(GetString(996));
            }

            // Empty for any level count not handled above.
            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        public SurveyTextGenerator()
        {
        }

        #region 辅助方法

        /// <summary>
        /// All fixed text pieces in this class are fetched through this method by numeric id, and
        /// its result is returned unchanged.
        /// </summary>
        internal static string GetString(int id)
        {
            return btFy13pd5uf4WC4h18.kgbOBx7BanbFa22Hp9.ol99ukmDA(id);
        }
        /// <summary>
        /// These three accessors read the entry's fields directly, so a null entry throws
        /// NullReferenceException when a question is built.
        /// </summary>
        internal static string GetJudgmentMatrixName(PairwiseInformation o)
        {
            return o.JudgmentMatrixName;
        }
        internal static string GetElement1Name(PairwiseInformation o)
        {
            return o.Element1Name;
        }
        internal static string GetElement2Name(PairwiseInformation o)
        {
            return o.Element2Name;
        }
        #endregion

    }
}
