/*
 * Pairs a QuestionType value with a name string in one mutable object. Both are set by the
 * constructor and can be replaced later through the properties.
 */
using Common.AlrivanSurvey;

namespace Common.DataStruct
{
    public class QuestionTypeSelectionItem
    {
        private QuestionType _questionType;
        private string _questionTypeName;

        public QuestionType QuesType { get => _questionType; set => _questionType = value; }
        public string QuesTypeName { get => _questionTypeName; set => _questionTypeName = value; }

        public QuestionTypeSelectionItem(QuestionType qt, string name)
        {
            QuesType = qt;
            QuesTypeName = name;
        }
    }
}
