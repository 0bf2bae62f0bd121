/*
 * Holds one error or warning found while checking a pairwise-comparison matrix, pinpointing it by
 * expert, matrix, owner element and the row and column elements that form the faulty cell.
 */
namespace ObleRo.DataStructure
{
    public class CheckErrorOfMatrix
    {
        // エラーメッセージ
        public string Message { get; set; }
        // エラーの種類
        public ErrorType EType { get; set; }
        // エキスパート要素のID(評価属性間関係グラフの場合、設定を行うエキスパート要素のIDが設定される)
        public string ExpertId { get; set; }
        // 一対比較対象のマトリクスのID
        public string MatrixId { get; set; }
        // 一対比較対象のマトリクスのオーナ要素のID
        public string OwnerId { get; set; }
        // 一対比較対象のマトリクスの行を表す要素ID
        public string Element1Id { get; set; }
        // 一対比較対象のマトリクスの列を表す要素ID
        public string Element2Id { get; set; }

        /// <summary>
        /// eType defaults to ErrorType.Error, so a warning must be passed explicitly; every
        /// argument is stored as given, with no null checks.
        /// </summary>
        public CheckErrorOfMatrix(string expertId, string matrixId, string ownerId, string element1Id, string element2Id, string msg, ErrorType eType=ErrorType.Error)
        {
            ExpertId = expertId;
            MatrixId = matrixId;
            OwnerId = ownerId;
            Element1Id = element1Id;
            Element2Id = element2Id;
            Message = msg;
            EType = eType;
        }
    }
}
