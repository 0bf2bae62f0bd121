/*
 * Pairs the column where a question's data begins with that question's type, in a plain mutable
 * holder.
 */
namespace Common.AlrivanSurvey
{
    public class IndexQuesTypePairwise
    {
        private int beginColumnIndex; // begin column index
        private QuestionType quesType; // question type

        public int BeginColumn
        {
            get
            {
                return this.beginColumnIndex;
            }
            set
            {
                this.beginColumnIndex = value;
            }
        }
        public QuestionType QuesType
        {
            get
            {
                return this.quesType;
            }
            set
            {
                this.quesType = value;
            }
        }

        /// <summary>
        /// Assigns through the public properties, so any logic added to those setters also runs at
        /// construction.
        /// </summary>
        public IndexQuesTypePairwise(int beginColumn, QuestionType qt)
        {
            this.BeginColumn = beginColumn;
            this.QuesType = qt;
        }
    }
}
