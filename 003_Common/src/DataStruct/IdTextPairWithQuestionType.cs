/*
 * Pairs a question id and text with a prefix and a current question type, and gives each pair its
 * own list of selectable question types. The constructor adds three choices in a set order:
 * proportion, absolute matrix, then single choice.
 */
using System.Collections.Generic;
using Common.AlrivanSurvey;

namespace Common.DataStruct
{
public partial class IdTextPairWithQuestionType
{
public string Id { get; set; }

public string Text { get; set; }

public string Prefix { get; set; }

/// <summary>
/// The constructor does not check that this value is among the choices it adds.
/// </summary>
public QuestionType QuesType { get; set; }

public List<QuestionTypeSelectionItem> ItemsOfQuesTypeSelection { get; set; }

public IdTextPairWithQuestionType(string id, string text, string prefix, QuestionType quesType)
{
Id = id;
Text = text;
Prefix = prefix;
QuesType = quesType;
// A new list per instance, so editing one pair's choices never affects another's.
ItemsOfQuesTypeSelection = new List<QuestionTypeSelectionItem>();
// Display names come from AlrivanConsts.GetQuestionTypeName, so the list text follows that lookup
// rather than being fixed here.
ItemsOfQuesTypeSelection.Add(new QuestionTypeSelectionItem(QuestionType.Proportion, AlrivanConsts.GetQuestionTypeName(QuestionType.Proportion)));
ItemsOfQuesTypeSelection.Add(new QuestionTypeSelectionItem(QuestionType.AbsoluteMatrix, AlrivanConsts.GetQuestionTypeName(QuestionType.AbsoluteMatrix)));
ItemsOfQuesTypeSelection.Add(new QuestionTypeSelectionItem(QuestionType.SingleChoice, AlrivanConsts.GetQuestionTypeName(QuestionType.SingleChoice)));
}
}
}
