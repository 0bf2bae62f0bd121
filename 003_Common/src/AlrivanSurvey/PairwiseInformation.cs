/*
 * Describes one pairwise comparison between two named elements of a judgment matrix. The matrix is
 * identified by both a uuid and a display name, and the record also carries the question type used
 * to ask the comparison and a numeric answer. The constructor fixes the identifying fields, and
 * the answer is filled in later through Value.
 */
namespace Common.AlrivanSurvey
{
    public class PairwiseInformation
    {
        private string judgmentMatrixUuid;
        private string judgmentMatrixName;
        private string firstElementName;
        private string secondElementName;
        private QuestionType quesType;
        /// <summary>
        /// No initializer and not set by the constructor, so it stays 0.0 until Value is assigned.
        /// </summary>
        private double pairwiseValue;
        public string JudgmentMatrixUuid
        {
            get
            {
                return this.judgmentMatrixUuid;
            }
            set
            {
                this.judgmentMatrixUuid = value;
            }
        }
        public string JudgmentMatrixName
        {
            get
            {
                return this.judgmentMatrixName;
            }
            set
            {
                this.judgmentMatrixName = value;
            }
        }
        /// <summary>
        /// The public name Element1Name reads and writes the field firstElementName; Element2Name
        /// does the same for secondElementName.
        /// </summary>
        public string Element1Name
        {
            get
            {
                return this.firstElementName;
            }
            set
            {
                this.firstElementName = value;
            }
        }
        public string Element2Name
        {
            get
            {
                return this.secondElementName;
            }
            set
            {
                this.secondElementName = value;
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
        public double Value
        {
            get
            {
                return this.pairwiseValue;
            }
            set
            {
                this.pairwiseValue = value;
            }
        }

        /// <summary>
        /// Sets every field except the pairwise value, so a new instance reports a Value of 0 until
        /// one is stored.
        /// </summary>
        public PairwiseInformation(QuestionType qt, string jmUuid, string jmName, string element1Name, string element2Name)
        {
            this.QuesType = qt;
            this.JudgmentMatrixUuid = jmUuid;
            this.JudgmentMatrixName = jmName;
            this.Element1Name = element1Name;
            this.Element2Name = element2Name;
        }
    }
}
