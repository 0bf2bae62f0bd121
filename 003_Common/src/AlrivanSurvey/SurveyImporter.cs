/*
 * Reads an expert survey from the first worksheet of an .xlsx file and turns each expert's answers
 * into pairwise comparison values. Import opens the file and runs CheckSurvey to enforce a minimum
 * sheet size. ImportFromSheet then calls GetQuestionsType once to classify the columns from the
 * header rows, and calls GetExpertPairwises once per data row. The row-0 question descriptions
 * also carry the metric id and two alternative ids, and a successful row yields one
 * PairwiseOfExpert with one PairwiseInformation per question. Answers become numbers through
 * GetValueByAnswerIndexOfSingle for single-choice columns and ScaleValueConverter.Reciprocal for
 * two-column questions, with -1 standing for a missing answer.
 */
using ObleRo.JudgementMatrix;
using Common.Exceptions;
using Common.AlrivanSurvey;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Common.AlrivanSurvey
{
    /// <summary>
    /// Only Import is public; the private helpers collect localized message strings in their out
    /// lists, and Import turns a failed step into a CheckAlrivanSurveyException carrying those
    /// messages.
    /// </summary>
    public class SurveyImporter
    {
        /// <summary>
        /// Returns one PairwiseOfExpert per expert row, in row order, or throws. pairwiseScale
        /// selects the numeric scale for answers, and canLargeThanScaleLimit is passed unchanged to
        /// ScaleValueConverter.Reciprocal for two-column questions. A null or nonexistent path
        /// throws a plain Exception before any file is opened.
        /// </summary>
        public static List<PairwiseOfExpert> Import(string filename, PairwiseScale pairwiseScale, bool canLargeThanScaleLimit)
        {
            if (filename == null)
            {
                throw new System.Exception("文件不存在！");
            }

            if (!File.Exists(filename))
            {
                throw new System.Exception("文件：" + filename + "不存在！");
            }

            List<PairwiseOfExpert> pairwiseOfExperts = null;
            // The stream is opened read-only and disposed at the end of the block, after the whole
            // sheet has been parsed; only the first worksheet is ever read.
            using (var fileStream = File.Open(filename, FileMode.Open, FileAccess.Read))
            {
                XlsxFormatProvider provider = new XlsxFormatProvider();
                var workbook = provider.Import(fileStream);
                // The workbook and its first sheet are checked before use; either failure raises a
                // plain Exception whose message comes from the application resources.
                if (workbook == null)
                {
                    throw new System.Exception(Application.Current.Resources["problemsInImportingSheet"].ToString());
                }
                if (workbook.Worksheets == null || workbook.Worksheets.Count <= 0 || workbook.Worksheets[0] == null)
                {
                    throw new System.Exception(Application.Current.Resources["problemWithSheetOne"].ToString());
                }

                Worksheet sheet = workbook.Worksheets[0];
                List<string> errors = null;
                // The size check runs before any cell parsing, so ImportFromSheet can rely on at
                // least one expert row below the header.
                if (!CheckSurvey(sheet, out errors))
                {
                    throw new CheckAlrivanSurveyException(errors);
                }

                List<string> errors2 = null;
                pairwiseOfExperts = ImportFromSheet(sheet, pairwiseScale, canLargeThanScaleLimit, out errors2);
                // Both the null result and a non-empty message list are treated as failure, and
                // errors2 then carries the messages for the exception.
                if (pairwiseOfExperts == null || errors2.Count > 0)
                {
                    throw new CheckAlrivanSurveyException(errors2);
                }
            }

            return pairwiseOfExperts;
        }

        /// <summary>
        /// 导入问卷调查
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="pairwiseScale"></param>
        /// <param name="canLargeThanScaleLimit"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        private static List<PairwiseOfExpert> ImportFromSheet(Worksheet sheet, PairwiseScale pairwiseScale, bool canLargeThanScaleLimit, out List<string> errors)
        {
            // Classifies the columns once, then parses each expert row in turn. The first failing
            // row ends the import, so the caller only sees that row's messages. On success errors
            // is replaced by this fresh empty list.
            List<string> errors2 = new List<string>();
            CellRange usedCellRange = sheet.UsedCellRange;

            //想获取的信息的列集合（判断问题类型）
            List<IndexQuesTypePairwise> quesTypes = GetQuestionsType(sheet, out errors);
            // A column layout error makes every row unreadable, so parsing stops before any expert
            // row is touched.
            if (quesTypes == null || errors.Count > 0)
            {
                return null;
            }

            // Row 0 is the header, so every remaining used row is one expert; with a used range of
            // 6 rows, expertCount is 5 and rows 1 to 5 are read.
            int expertCount = usedCellRange.RowCount - 1;
            List<PairwiseOfExpert> pairwiseOfExperts = new List<PairwiseOfExpert>(expertCount);
            for (int i = 1; i <= expertCount; i++)
            {
                // errors is overwritten on each call, so when a row fails it holds that row's
                // messages only.
                PairwiseOfExpert poe = GetExpertPairwises(i, sheet, pairwiseScale, canLargeThanScaleLimit, quesTypes, out errors);
                if (poe == null || errors.Count > 0)
                {
                    return null;
                }
                else
                {
                    pairwiseOfExperts.Add(poe);
                }
            }

            errors = errors2;
            return pairwiseOfExperts;
        }

        /// <summary>
        /// 获取专家的informations
        /// </summary>
        /// <param name="expertRowIndex"></param>
        /// <returns></returns>
        private static PairwiseOfExpert GetExpertPairwises(int expertRowIndex, Worksheet sheet, PairwiseScale pairwiseScale, bool canLargeThanScaleLimit, List<IndexQuesTypePairwise> quesTypes, out List<string> errors)
        {
            // A bad expert id cell ends the row at once. A bad question adds a message and moves
            // on, so all problems in the row are collected. Any collected message makes the method
            // return null.
            PairwiseOfExpert poe = null;
            List<string> errors2 = new List<string>();
            int questionDesIndex = 0;
            string expertId;
            List<PairwiseInformation> pairwiseInformations;
            try
            {
                // The expert id comes from the fixed expert column of the same row; any exception
                // while reading it ends this row with a single expertIdError message.
                expertId = sheet.Cells[expertRowIndex, AlrivanConsts.ExpertColumnIndex, expertRowIndex, AlrivanConsts.ExpertColumnIndex].GetValue().Value.RawValue;
            }
            catch (Exception)
            {
                string str = Application.Current.Resources["expertIdError"].ToString();
                errors2.Add(str + "，在【WPS表格/Excel表格】中的坐标位置为：行坐标为" + expertRowIndex.ToString() + "！");
                errors = errors2;
                return null;
            }

            pairwiseInformations = new List<PairwiseInformation>();
            foreach (var quesType in quesTypes)
            {
                // The four tags come from application resources with full-width colons attached;
                // they delimit the parts of the row-0 description that hold the metric id and the
                // two alternative ids.
                string desIDTag = Application.Current.Resources["desId"].ToString() + "：";
                string desFatherTag = Application.Current.Resources["desFatherId"].ToString() + "：";
                string desCurentTag = "：" + Application.Current.Resources["desCurrentId"].ToString() + "：";
                string desChildTag = "：" + Application.Current.Resources["desChildId"].ToString();

                string comment;
                try
                {
                    // The description is always read from row 0 at the question's first column,
                    // whatever the expert row.
                    comment = sheet.Cells[questionDesIndex, quesType.BeginColumn, questionDesIndex, quesType.BeginColumn].GetValue().Value.RawValue;
                }
                catch (Exception)
                {
                    string str = Application.Current.Resources["pairProblemError"].ToString();
                    errors2.Add(str + "，专家ID：" + expertId + "，在【WPS表格/Excel表格】中的坐标位置为：行坐标为" + expertRowIndex.ToString() + "，列坐标为" + quesType.BeginColumn.ToString() + "！");
                    continue;
                }

                try
                {
                    // Each IndexOf searches from the start of the description, so the ids come
                    // from the first occurrence of each tag. Example, if the four resources were
                    // X, F, C and K: the text X：m7F：a1：C：a2：K gives metricId m7, alterId1 a1 and
                    // alterId2 a2. When a later tag is absent, IndexOf returns -1, Substring gets
                    // a negative length and throws, and the outer handler records a
                    // surveyAnalysisError for this question.
                    int beginIndex = 0;
                    int endIndex = 0;
                    beginIndex = comment.IndexOf(desIDTag, StringComparison.CurrentCulture);
                    beginIndex += desIDTag.Length;
                    endIndex = comment.IndexOf(desFatherTag, StringComparison.CurrentCulture);
                    string metricId = comment.Substring(beginIndex, endIndex - beginIndex);

                    beginIndex = endIndex + desFatherTag.Length;
                    endIndex = comment.IndexOf(desCurentTag, StringComparison.CurrentCulture);
                    string alterId1 = comment.Substring(beginIndex, endIndex - beginIndex);

                    beginIndex = endIndex + desCurentTag.Length;
                    endIndex = comment.IndexOf(desChildTag, StringComparison.CurrentCulture);
                    string alterId2 = comment.Substring(beginIndex, endIndex - beginIndex);

                    //单选题
                    if (quesType.QuesType == QuestionType.SingleChoice)
                    {
                        // Single-choice answers come from one cell and may be a plain integer
                        // option number or a letter option written as one letter followed by a
                        // dot, such as C.xxx for option 3.
                        string ansStr;
                        double value;
                        try
                        {
                            ansStr = sheet.Cells[expertRowIndex, quesType.BeginColumn, expertRowIndex, quesType.BeginColumn].GetValue().Value.RawValue;
                        }
                        catch (Exception)
                        {
                            string str = Application.Current.Resources["answerError"].ToString();
                            errors2.Add(str + "，专家ID：" + expertId + "，在【WPS表格/Excel表格】中的坐标位置为：行坐标为" + expertRowIndex.ToString() + "，列坐标为" + quesType.BeginColumn.ToString() + "！");
                            continue;
                        }

                        // Any of the four AlrivanConsts empty markers means the expert skipped this
                        // question; -1 is stored as the "no answer" value and no error is raised.
                        if (ansStr.Trim().Equals(AlrivanConsts.EmptyString1) || ansStr.Trim().Equals(AlrivanConsts.EmptyString2) || ansStr.Trim().Equals(AlrivanConsts.EmptyString3) || ansStr.Trim().Equals(AlrivanConsts.EmptyString4))
                        {
                            value = -1;
                        }
                        else
                        {
                            // Integer text is used directly as the option number; anything
                            // Convert.ToInt32 rejects falls through to the letter check below.
                            int ans = -1;
                            bool canConvert = false;
                            try
                            {
                                ans = Convert.ToInt32(ansStr);
                                canConvert = true;
                            }
                            catch (Exception)
                            {
                                ans = -1;
                                canConvert = false;
                            }
                            if (!canConvert)
                            {
                                int sIndex = ansStr.IndexOf('.');
                                if (sIndex >= 0 && sIndex == 1)
                                {
                                    char firstLetter = ansStr[0];
                                    switch (firstLetter)
                                    {
                                        case 'A':
                                            ans = 1;
                                            break;
                                        case 'B':
                                            ans = 2;
                                            break;
                                        case 'C':
                                            ans = 3;
                                            break;
                                        case 'D':
                                            ans = 4;
                                            break;
                                        case 'E':
                                            ans = 5;
                                            break;
                                        case 'F':
                                            ans = 6;
                                            break;
                                        case 'G':
                                            ans = 7;
                                            break;
                                        case 'H':
                                            ans = 8;
                                            break;
                                        case 'I':
                                            ans = 9;
                                            break;
                                        // An unknown letter records an error but does not skip the
                                        // question: ans stays -1, a -1 value is still added, and
                                        // the recorded message later makes the whole row return
                                        // null.
                                        default:
                                            ans = -1;
                                            string str = Application.Current.Resources["answerError"].ToString();
                                            errors2.Add(str + "，专家ID：" + expertId + "，在【WPS表格/Excel表格】中的坐标位置为：行坐标为" + expertRowIndex.ToString() + "，列坐标为" + quesType.BeginColumn.ToString() + "！");
                                            errors = errors2;
                                            break;
                                    }
                                }
                                else
                                {
                                    // Text that is neither an integer nor a letter option is
                                    // logged and the question is skipped.
                                    string str = Application.Current.Resources["answerError"].ToString();
                                    errors2.Add(str + "，专家ID：" + expertId + "，在【WPS表格/Excel表格】中的坐标位置为：行坐标为" + expertRowIndex.ToString() + "，列坐标为" + quesType.BeginColumn.ToString() + "！");
                                    continue;
                                }
                            }

                            // Zero or negative option numbers, such as a typed 0, count as no
                            // answer. Positive numbers outside the scale's option range still go
                            // to GetValueByAnswerIndexOfSingle, which returns 1 for them.
                            if (ans > 0)
                            {
                                value = SurveyImporter.GetValueByAnswerIndexOfSingle(ans, pairwiseScale);
                            }
                            else
                            {
                                value = -1;
                            }
                        }

                        // The entry keeps the question type and the three ids parsed from the
                        // description; its Value is -1 when the expert gave no usable answer.
                        PairwiseInformation pi = new PairwiseInformation(quesType.QuesType, null, metricId, alterId1, alterId2);
                        pi.Value = value;
                        pairwiseInformations.Add(pi);
                    }
                    else //比例分配题
                    {
                        // Proportion and AbsoluteMatrix questions share this path: the cells at
                        // BeginColumn and BeginColumn + 1 hold the expert's two figures for the
                        // question.
                        string ansStr1, ansStr2;
                        double curentV;
                        double childV;
                        double value;
                        try
                        {
                            // An empty marker in the first cell becomes -1; any other text must
                            // parse as a double, and a read or parse failure skips the question
                            // with a proportion1Error message.
                            ansStr1 = sheet.Cells[expertRowIndex, quesType.BeginColumn, expertRowIndex, quesType.BeginColumn].GetValue().Value.RawValue;
                            if (ansStr1.Trim().Equals(AlrivanConsts.EmptyString1) || ansStr1.Trim().Equals(AlrivanConsts.EmptyString2) || ansStr1.Trim().Equals(AlrivanConsts.EmptyString3) || ansStr1.Trim().Equals(AlrivanConsts.EmptyString4))
                            {
                                curentV = -1;
                            }
                            else
                            {
                                curentV = Convert.ToDouble(ansStr1);
                            }
                        }
                        catch (Exception)
                        {
                            string str = Application.Current.Resources["proportion1Error"].ToString();
                            errors2.Add(str + "，专家ID：" + expertId + "，在【WPS表格/Excel表格】中的坐标位置为：行坐标为" + expertRowIndex.ToString() + "，列坐标为" + quesType.BeginColumn.ToString() + "！");
                            continue;
                        }

                        try
                        {
                            // The second cell follows the same rule, reported with
                            // proportion2Error and the second column's index.
                            ansStr2 = sheet.Cells[expertRowIndex, quesType.BeginColumn + 1, expertRowIndex, quesType.BeginColumn + 1].GetValue().Value.RawValue;
                            if (ansStr2.Trim().Equals(AlrivanConsts.EmptyString1) || ansStr2.Trim().Equals(AlrivanConsts.EmptyString2) || ansStr2.Trim().Equals(AlrivanConsts.EmptyString3) || ansStr2.Trim().Equals(AlrivanConsts.EmptyString4))
                            {
                                childV = -1;
                            }
                            else
                            {
                                childV = Convert.ToDouble(ansStr2);
                            }
                        }
                        catch (Exception)
                        {
                            string str = Application.Current.Resources["proportion2Error"].ToString();
                            errors2.Add(str + "，专家ID：" + expertId + "，在【WPS表格/Excel表格】中的坐标位置为：行坐标为" + expertRowIndex.ToString() + "，列坐标为" + (quesType.BeginColumn + 1).ToString() + "！");
                            continue;
                        }

                        // A value of 0 on either side, or the -1 "no answer" marker, cannot give a
                        // ratio. Any value at or below 1e-06, the marker included, is treated as
                        // missing and stored as -1.
                        if (curentV > 1e-06 && childV > 1e-06)
                        {
                            // Both figures and the scale's level count go to
                            // ScaleValueConverter.Reciprocal, together with
                            // canLargeThanScaleLimit.
                            value = ScaleValueConverter.Reciprocal(curentV, childV, pairwiseScale.NumberOfScaleLevel(), canLargeThanScaleLimit);
                        }
                        else
                        {
                            value = -1;
                        }

                        PairwiseInformation pi = new PairwiseInformation(quesType.QuesType, null, metricId, alterId1, alterId2);
                        pi.Value = value;
                        pairwiseInformations.Add(pi);
                    }
                }
                catch (Exception)
                {
                    // Failures not handled by the inner catches, including the Substring errors
                    // from the tag search, land here; the question is dropped and the loop moves
                    // to the next one.
                    string str = Application.Current.Resources["surveyAnalysisError"].ToString();
                    errors2.Add(str + "，专家ID：" + expertId + "，在【WPS表格/Excel表格】中的坐标位置为：行坐标为" + expertRowIndex.ToString() + "，列坐标为" + quesType.BeginColumn.ToString() + "！");
                }
            }

            // The PairwiseOfExpert is built even when messages were collected, but it is returned
            // only when the list is empty.
            poe = new PairwiseOfExpert(expertId, pairwiseInformations);
            errors = errors2;
            if (errors2.Count > 0) { return null; }
            return poe;
        }

        #region 量化方法
        /// <summary>
        /// Options run from the strongest preference for the first item, through 1 at the middle
        /// option, to the reciprocals. Example on a 5-level scale: option 3 gives 3 and option 7
        /// gives 1/3. An option number outside the table keeps the default of 1.
        /// </summary>
        private static double GetValueByAnswerIndexOfSingle(int answerIndex, PairwiseScale pairwiseScale)
        {
            double value = 1;
            int levelCount = 2;
            levelCount = pairwiseScale.NumberOfScaleLevel();

            // Two levels: options 1 to 3 give 2, 1 and 1/2.
            if (levelCount == 2)
            {
                switch (answerIndex)
                {
                    case 1:
                        value = 2;
                        break;
                    case 2:
                        value = 1;
                        break;
                    case 3:
                        value = 1 / (double)2;
                        break;
                    default:
                        break;
                }
            }
            else if (levelCount == 3)
            {
                // Three levels: options 1 to 5 give 3, 2, 1, 1/2 and 1/3.
                switch (answerIndex)
                {
                    case 1:
                        value = 3;
                        break;
                    case 2:
                        value = 2;
                        break;
                    case 3:
                        value = 1;
                        break;
                    case 4:
                        value = 1 / (double)2;
                        break;
                    case 5:
                        value = 1 / (double)3;
                        break;
                    default:
                        break;
                }
            }
            else if (levelCount == 5)
            {
                // Five levels: options 1 to 5 count down from 5 to 1, and options 6 to 9 give 1/2
                // to 1/5.
                switch (answerIndex)
                {
                    case 1:
                        value = 5;
                        break;
                    case 2:
                        value = 4;
                        break;
                    case 3:
                        value = 3;
                        break;
                    case 4:
                        value = 2;
                        break;
                    case 5:
                        value = 1;
                        break;
                    case 6:
                        value = 1 / (double)2;
                        break;
                    case 7:
                        value = 1 / (double)3;
                        break;
                    case 8:
                        value = 1 / (double)4;
                        break;
                    case 9:
                        value = 1 / (double)5;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Any other level count uses the odd steps 9, 7, 5, 3 and 1 and their reciprocals
                // for options 1 to 9, so option 2 gives 7 and option 8 gives 1/7.
                switch (answerIndex)
                {
                    case 1:
                        value = 9;
                        break;
                    case 2:
                        value = 7;
                        break;
                    case 3:
                        value = 5;
                        break;
                    case 4:
                        value = 3;
                        break;
                    case 5:
                        value = 1;
                        break;
                    case 6:
                        value = 1 / (double)3;
                        break;
                    case 7:
                        value = 1 / (double)5;
                        break;
                    case 8:
                        value = 1 / (double)7;
                        break;
                    case 9:
                        value = 1 / (double)9;
                        break;
                    default:
                        break;
                }
            }

            return value;
        }
        #endregion


        /// <summary>
        /// 获取问题的类型和下键和题号
        /// </summary>
        /// <returns></returns>
        private static List<IndexQuesTypePairwise> GetQuestionsType(Worksheet sheet, out List<string> errors)
        {
            // Walks the header columns to the right of the expert column and returns one entry per
            // question with its first column and type. A column whose row-0 text lacks a
            // number-and-dot prefix ends the scan with an error. A two-column question is
            // recognised because its second column lacks that prefix.
            List<IndexQuesTypePairwise> its = new List<IndexQuesTypePairwise>();
            List<string> errs = new List<string>();
            // Row 1 is read here only for the two numbers that decide the kind of a two-column
            // question; ImportFromSheet reads the same row as the first expert's row.
            int quesDescIndex = 0;//问题描述的行序号
            int quesIndex = 1;//问题号的行序号
            int beginIndex = AlrivanConsts.ExpertColumnIndex + 1;
            CellRange usedCellRange = sheet.UsedCellRange;
            // i takes an extra step after a two-column question, so the partner column is not
            // classified on its own and its row-0 text is never checked.
            for (int i = beginIndex; i < usedCellRange.ColumnCount; i++)
            {
                //第一步：
                //1.从第一行区分开题型，然后从第二行获取题号
                //2.遇到需要判断题型的就另外判断
                string firstComment = "";
                bool preQuestionOk = true;
                try
                {
                    firstComment = sheet.Cells[quesDescIndex, i, quesDescIndex, i].GetValue().Value.RawValue;
                    // The description must start with a question number and a dot, for example
                    // 12.xxx; no dot, or a dot at index 0, fails.
                    int len = firstComment.IndexOf('.');
                    if (len <= 0)
                    {
                        string str = Application.Current.Resources["quesDescError"].ToString();
                        errs.Add(str + "，所在的坐标位置为：行坐标为" + quesDescIndex.ToString() + "，列坐标为" + i.ToString() + "！");
                        preQuestionOk = false;
                    }
                    else
                    {
                        string id = firstComment.Substring(0, len);

                        try
                        {
                            // The prefix only has to parse as an integer; its value is not used.
                            int iid = Convert.ToInt32(id);
                        }
                        catch (Exception)
                        {
                            string str = Application.Current.Resources["quesIdError"].ToString();
                            errs.Add(str + "，所在的坐标位置为：行坐标为" + quesDescIndex.ToString() + "，列坐标为" + i.ToString() + "！");
                            preQuestionOk = false;
                        }
                    }
                }
                catch (Exception e)
                {
                    string str = Application.Current.Resources["quesDescError"].ToString();
                    errs.Add(str + "，所在的坐标位置为：行坐标为" + quesDescIndex.ToString() + "，列坐标为" + i.ToString() + "，抛出的异常内容：" + e.Message);
                    preQuestionOk = false;
                }

                if (preQuestionOk)
                {
                    bool isPairQuestion = true;
                    //判断是不是未两两比较的形式
                    if ((i + 1) < usedCellRange.ColumnCount)
                    {
                        // The next column decides the layout: if its row-0 text also starts with a
                        // number and a dot, it begins a new question and this one is single
                        // choice; otherwise the two columns form one paired question.
                        try
                        {
                            string nextFirstComment = sheet.Cells[quesDescIndex, i + 1, quesDescIndex, i + 1].GetValue().Value.RawValue;
                            int len = nextFirstComment.IndexOf('.');
                            if (len <= 0)
                            {
                                isPairQuestion = true;
                            }
                            else
                            {
                                string id = nextFirstComment.Substring(0, len);
                                try
                                {
                                    int iid = Convert.ToInt32(id);
                                    isPairQuestion = false;
                                }
                                catch (Exception)
                                {
                                    isPairQuestion = true;
                                }
                            }

                        }
                        catch (Exception e)
                        {
                            // A read failure on the next column aborts the scan with the messages
                            // gathered so far.
                            string str = Application.Current.Resources["quesDescError"].ToString();
                            errs.Add(str + "，所在的坐标位置为：行坐标为" + quesDescIndex.ToString() + "，列坐标为" + (i + 1).ToString() + "，抛出的异常内容：" + e.Message);
                            errors = errs;
                            return null;
                        }
                    }
                    else
                    {
                        // The last used column has no partner, so it is always treated as single
                        // choice.
                        isPairQuestion = false;
                    }

                    //如果是两两比较则直接判断用了多少列表示两两比较的数据
                    bool isSecondOk = true;
                    int firstId = -1;
                    int secondId = -1;
                    if (isPairQuestion)
                    {
                        try
                        {
                            // Row-1 values that cannot be read as integers become 999999, which
                            // pushes the sum above 50 and makes the question Proportion.
                            firstId = Convert.ToInt32(sheet.Cells[quesIndex, i, quesIndex, i].GetValue().Value.RawValue);
                        }
                        catch (Exception)
                        {
                            firstId = 999999;
                        }
                        try
                        {
                            secondId = Convert.ToInt32(sheet.Cells[quesIndex, i + 1, quesIndex, i + 1].GetValue().Value.RawValue);
                        }
                        catch (Exception)
                        {
                            secondId = 999999;
                        }

                        if (isSecondOk)
                        {
                            // A negative number in either row-1 cell ends the scan with a
                            // knowledgeError.
                            if (firstId < 0 || secondId < 0)
                            {
                                string str = Application.Current.Resources["knowledgeError"].ToString();
                                errs.Add(str + "，所在的坐标位置为：行坐标为" + quesIndex.ToString() + "，列坐标为" + i.ToString() + "和列坐标为" + (i + 1).ToString() + "！");
                                errors = errs;
                                return null;
                            }
                            else
                            {
                                // A sum above 50 selects Proportion, otherwise AbsoluteMatrix; for
                                // example 30 and 70 give 100 and Proportion, while 3 and 5 give 8
                                // and AbsoluteMatrix.
                                if ((firstId + secondId) > 50)
                                {
                                    IndexQuesTypePairwise iq = new IndexQuesTypePairwise(i, QuestionType.Proportion);
                                    its.Add(iq);
                                }
                                else
                                {
                                    IndexQuesTypePairwise iq = new IndexQuesTypePairwise(i, QuestionType.AbsoluteMatrix);
                                    its.Add(iq);
                                }
                            }
                        }
                        else
                        {
                            errors = errs;
                            return null;
                        }
                    }
                    else
                    {
                        IndexQuesTypePairwise iq = new IndexQuesTypePairwise(i, QuestionType.SingleChoice);
                        its.Add(iq);
                    }

                    if (isPairQuestion)
                    {
                        i++;
                    }
                }
                else
                {
                    // A bad description ends the scan at that column, so only the first such
                    // column is reported.
                    errors = errs;
                    return null;
                }
            }

            // errs is empty here, because every path that adds a message returns early.
            errors = errs;
            return its;
        }

        /// <summary>
        /// 检查调查表格的质量
        /// </summary>
        /// <param name="sheet"></param>
        /// <returns></returns>
        private static bool CheckSurvey(Worksheet sheet, out List<string> errors)
        {
            List<string> errors2 = new List<string>();
            CellRange usedCellRange = sheet.UsedCellRange;

            // Fewer than two used rows means only the header row exists, so there is no expert to
            // import.
            if (usedCellRange.RowCount < 2)
            {
                string str = Application.Current.Resources["problemSurveySheetPeopleCount"].ToString();
                errors2.Add(str);
            }

            // At least eight used columns are required; both checks run, so both messages can be
            // reported together.
            if (usedCellRange.ColumnCount < 8)
            {
                string problemCountText = Application.Current.Resources["problemSurveySheetProblemCount"].ToString();
                errors2.Add(problemCountText);
            }

            errors = errors2;
            if (errors2.Count > 0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Every method is static and the class declares no fields, so instances carry no state.
        /// </summary>
        public SurveyImporter()
        {
        }
    }
}
