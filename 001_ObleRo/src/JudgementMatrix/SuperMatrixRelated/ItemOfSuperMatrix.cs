/*
 * Holds one super matrix cell: its row and column position, the cluster and element identifiers
 * for each of two sides, and a numeric value.
 */
namespace ObleRo.JudgementMatrix.SuperMatrixRelated
{
    public class ItemOfSuperMatrix
    {
        public int Row { get; set; }
        public int Column { get; set; }
        public string OwnerCluster1Id { get; set; }
        public string Element1Id { get; set; }
        public string OwnerCluster2Id { get; set; }
        public string Element2Id { get; set; }
        public double Value { get; set; }

        /// <summary>
        /// Only row and column are required; omitted identifiers stay null and Value becomes -1, so
        /// `new ItemOfSuperMatrix(2, 3)` has Value -1.
        /// </summary>
        public ItemOfSuperMatrix(
            int row, int column, string ownerCluster1Id = null, string element1Id = null, string ownerCluster2Id = null, string element2Id = null,
            double val = -1)
        {
            OwnerCluster2Id = ownerCluster2Id;
            Row = row;
            Column = column;
            Element2Id = element2Id;
            OwnerCluster1Id = ownerCluster1Id;
            Element1Id = element1Id;
            Value = val;
        }
    }
}
