/*
 * Carries a single weight value together with its row and column position and the ids of the two
 * clusters it relates; Clone returns a new instance holding the same five values.
 */
namespace ObleRo.JudgementMatrix.SuperMatrixRelated
{
    public class ItemOfWeightMatrix
    {
        public int Row { get; set; }

        public int Column { get; set; }

        public string Cluster1Id { get; set; }

        public string Cluster2Id { get; set; }

        public double Value { get; set; }

        public ItemOfWeightMatrix(int row, int column, string cluster1Id = null, string cluster2Id = null, double val = -1)
        {
            Row = row;
            Column = column;
            Cluster1Id = cluster1Id;
            Cluster2Id = cluster2Id;
            Value = val;
        }

        public ItemOfWeightMatrix Clone()
        {
            return new ItemOfWeightMatrix(Row, Column, Cluster1Id, Cluster2Id, Value);
        }
    }
}
