/*
 * Holds a square matrix whose cells each pair a row entity and a column entity, identified by
 * cluster and element IDs, with a numeric value. Callers read and write cells either by position
 * or by those IDs. The constructor gives every cell its own row and column and null IDs.
 * Positional SetItemInfo is how IDs get attached, and the ID-based lookups only match cells whose
 * four IDs are all set. A row's identity is read from its column-0 cell, which
 * GetElementIdByIndex, GetIndexByElementId and GetSubMatrixInfo rely on, while SetValue4Sensitive
 * rewrites one column and keeps its sum.
 */
using System;
using System.Collections.Generic;
using ObleRo.DataStructure;

namespace ObleRo.JudgementMatrix.SuperMatrixRelated
{
    public class SuperMatrix
    {
        private ItemOfSuperMatrix[][] _superMatrix;

        /// <summary>
        /// Side length used by the constructor, GetSuperMatrixArray, Clone and SetValue4Sensitive;
        /// the other methods use the array length instead, so the two must stay equal.
        /// </summary>
        public int Dimense { get; set; }

        public SuperMatrix(int dimense)
        {
            Dimense = dimense;
            _superMatrix = new ItemOfSuperMatrix[dimense][];
            for (int row = 0; row < dimense; row++)
            {
                _superMatrix[row] = new ItemOfSuperMatrix[dimense];
                for (int col = 0; col < dimense; col++)
                {
                    // Row and column are stored in the cell so the positional accessors can check
                    // them; the IDs start null, so ID-based searches skip the cell until
                    // SetItemInfo gives it IDs.
                    _superMatrix[row][col] = new ItemOfSuperMatrix(row, col, null, null, null, null, -1);
                }
            }
        }

        public double[][] GetSuperMatrixArray()
        {
            if (_superMatrix == null) return null;
            // Dimense has a public setter, so it can drift from the array size; on a mismatch this
            // returns null rather than a partial copy.
            if (_superMatrix.Length != Dimense)
            {
                return null;
            }

            double[][] result = new double[Dimense][];
            for (int row = 0; row < Dimense; row++)
            {
                result[row] = new double[Dimense];
                for (int col = 0; col < Dimense; col++)
                {
                    result[row][col] = _superMatrix[row][col].Value;
                }
            }

            return result;
        }

        public string GetElementIdByIndex(int index)
        {
            // A row is identified by the Element1Id of its column-0 cell; an index outside the
            // array throws.
            return _superMatrix[index][0].Element1Id;
        }

        /// <summary>
        /// 通过元素ID获得其坐标
        /// </summary>
        /// <param name="elementId">元素ID</param>
        /// <returns>其坐标</returns>
        public int GetIndexByElementId(string elementId)
        {
            // Scans column 0 and returns the first row whose Element1Id equals elementId, or -1
            // when none does; static string.Equals treats two nulls as equal, so a null elementId
            // matches the first row with no element ID.
            int result = -1;

            for (int index = 0; index < _superMatrix.Length; index++)
            {
                if (string.Equals(_superMatrix[index][0].Element1Id, elementId))
                {
                    result = index;
                    break;
                }
            }

            return result;
        }

        public double GetItemInfo(string cluster1, string element1, string cluster2, string element2,
            out int rowOfItem, out int columnOfItem)
        {
            double result = -1;
            int itemRow = -1;
            int itemColumn = -1;

            // The outer loop continues only while result <= 0, so a match with a positive value
            // ends the search, while a match with zero or a negative value lets later rows be
            // scanned and a later match replaces the outputs; with no match the value and both
            // outputs stay -1.
            for (int row = 0; row < _superMatrix.Length && result <= 0; row++)
            {
                ItemOfSuperMatrix[] rows = _superMatrix[row];
                for (int col = 0; col < rows.Length; col++)
                {
                    ItemOfSuperMatrix item = rows[col];
                    if (item.OwnerCluster1Id == null) continue;
                    if (!item.OwnerCluster1Id.Equals(cluster1)) continue;

                    if (item.Element1Id == null) continue;
                    if (!item.Element1Id.Equals(element1)) continue;

                    if (item.OwnerCluster2Id == null) continue;
                    if (!item.OwnerCluster2Id.Equals(cluster2)) continue;

                    if (item.Element2Id == null) continue;
                    if (!item.Element2Id.Equals(element2)) continue;

                    result = item.Value;
                    itemRow = item.Row;
                    itemColumn = item.Column;
                    break;
                }
            }

            rowOfItem = itemRow;
            columnOfItem = itemColumn;
            return result;
        }

        public double GetItemInfo(int row, int column)
        {
            double result = -1;
            // Only upper bounds are checked, and the stored Row and Column must equal the
            // requested indices; any failed check returns -1, which callers cannot tell apart from
            // a stored -1.
            if (row >= _superMatrix.Length) return result;
            if (column >= _superMatrix.Length) return result;
            if (_superMatrix[row][column].Row != row) return result;
            if (_superMatrix[row][column].Column != column) return result;
            result = _superMatrix[row][column].Value;
            return result;
        }

        /// <summary>
        /// 给指定单元赋值
        /// </summary>
        /// <param name="cluster1">超级决策矩阵的一级分组ID</param>
        /// <param name="element1">超级决策矩阵的一级分组下的具体元素ID</param>
        /// <param name="cluster2">超级决策矩阵的二级分组ID</param>
        /// <param name="element2">超级决策矩阵的二级分组下的具体元素ID</param>
        /// <param name="val">指定的值</param>
        /// <returns>给指定单元赋值是否成功标志</returns>
        public bool SetItemInfo(string cluster1, string element1, string cluster2, string element2, double val)
        {
            bool result = false;
            ItemOfSuperMatrix[][] superMatrixes = _superMatrix;

            // Updates only the first cell whose four IDs all equal the arguments: the inner break
            // leaves the row and the check after it stops the outer loop. Returns false when no
            // cell matches.
            for (int index = 0; index < superMatrixes.Length; index++)
            {
                ItemOfSuperMatrix[] rows = superMatrixes[index];
                for (int index1 = 0; index1 < rows.Length; index1++)
                {
                    ItemOfSuperMatrix item = rows[index1];

                    if (item.OwnerCluster1Id == null) continue;
                    if (!item.OwnerCluster1Id.Equals(cluster1)) continue;

                    if (item.Element1Id == null) continue;
                    if (!item.Element1Id.Equals(element1)) continue;

                    if (item.OwnerCluster2Id == null) continue;
                    if (!item.OwnerCluster2Id.Equals(cluster2)) continue;

                    if (item.Element2Id == null) continue;
                    if (!item.Element2Id.Equals(element2)) continue;

                    item.Value = val;
                    result = true;
                    break;
                }

                if (result) break;
            }
            return result;
        }

        public bool SetItemInfo(int row, int column, double val,
            string cluster1Id = null, string element1Id = null, string cluster2Id = null, string element2Id = null)
        {
            bool result = false;
            if (row >= _superMatrix.Length) return result;
            if (column >= _superMatrix.Length) return result;
            if (_superMatrix[row][column].Row != row) return result;
            if (_superMatrix[row][column].Column != column) return result;
            _superMatrix[row][column].Value = val;
            // Null ID arguments leave the existing IDs untouched, so a call with only row, column
            // and value changes the value alone, which is how SetValue4Sensitive rewrites values
            // without losing IDs.
            if (cluster1Id != null)
                _superMatrix[row][column].OwnerCluster1Id = cluster1Id;
            if (cluster2Id != null)
                _superMatrix[row][column].OwnerCluster2Id = cluster2Id;
            if (element1Id != null)
                _superMatrix[row][column].Element1Id = element1Id;
            if (element2Id != null)
                _superMatrix[row][column].Element2Id = element2Id;
            result = true;
            return result;
        }

        public List<SubMatrixInfo> GetSubMatrixInfo()
        {
            List<SubMatrixInfo> result = new List<SubMatrixInfo>();

            // Groups consecutive rows by the cluster of their column-0 cell into ranges with
            // inclusive BeginIndex and EndIndex; for row clusters A, A, B the result is A 0..1
            // then B 2..2. Rows of one cluster must be adjacent, since a cluster that reappears
            // later yields a second range.
            string cluster = null;
            SubMatrixInfo info = null;
            for (int index = 0; index < _superMatrix.Length; index++)
            {
                string index1 = _superMatrix[index][0].OwnerCluster1Id;
                if (cluster == null)
                {
                    cluster = index1;
                    info = new SubMatrixInfo();
                    info.ClusterId = index1;
                    info.BeginIndex = index;
                    continue;
                }

                if (!cluster.Equals(index1))
                {
                    info.EndIndex = index - 1;
                    result.Add(info);
                    info = new SubMatrixInfo();
                    info.ClusterId = index1;
                    info.BeginIndex = index;
                    cluster = index1;
                }
            }

            // The range still open after the loop is closed at the final row.
            info.EndIndex = _superMatrix.Length - 1;
            result.Add(info);

            return result;
        }

        public bool GetClusterIdsByRowAndColumn(int row, int column,
            out string clusterId1, out string elementId1, out string clusterId2, out string elementId2)
        {
            bool result = false;
            // Outputs are cleared first so they are null whenever false is returned.
            clusterId1 = clusterId2 = elementId1 = elementId2 = null;
            if (row >= _superMatrix.Length) return result;
            if (column >= _superMatrix.Length) return result;
            if (_superMatrix[row][column].Row != row) return result;
            if (_superMatrix[row][column].Column != column) return result;
            clusterId1 = _superMatrix[row][column].OwnerCluster1Id;
            elementId1 = _superMatrix[row][column].Element1Id;
            clusterId2 = _superMatrix[row][column].OwnerCluster2Id;
            elementId2 = _superMatrix[row][column].Element2Id;
            result = true;
            return result;
        }

        /// <summary>
        /// 克隆超矩阵
        /// </summary>
        public SuperMatrix Clone()
        {
            // Builds a fresh matrix of the same size and copies the value and four IDs cell by
            // cell; null IDs in the source leave the new cell's IDs as the constructor set them.
            SuperMatrix result = new SuperMatrix(Dimense);
            for (int row = 0; row < Dimense; row++)
            for (int col = 0; col < Dimense; col++)
            {
                var val = GetItemInfo(row, col);
                string cluster1, element1, cluster2, element2;
                GetClusterIdsByRowAndColumn(row, col, out cluster1, out element1, out cluster2, out element2);
                result.SetItemInfo(row, col, val, cluster1, element1, cluster2, element2);
            }

            return result;
        }

        public void SetValue4Sensitive(int row, int column, double value)
        {
            // Sets cell (row, column) to value and spreads the difference over the column's other
            // nonzero cells in proportion to their size, so the column sum stays the same. For a
            // column 0.2, 0.3, 0.5 with row 0 set to 0.4, val is -0.2 and mothers is 0.8; row 1
            // becomes 0.3 - 0.2 * 0.375 = 0.225 and row 2 becomes 0.5 - 0.2 * 0.625 = 0.375, so
            // the column again sums to 1.
            double temp1 = GetItemInfo(row, column);
            // A target cell that is zero within 1E-9 leaves the whole column unchanged.
            if (Math.Abs(temp1) < 1E-9) return;
            double val = temp1 - value;
            double mothers = 0;
            for (int r = 0; r < Dimense; r++)
            {
                if (r == row) continue;

                mothers += GetItemInfo(r, column);
            }

            // When the other cells sum to about zero there is nothing to scale, so the column
            // becomes 1 at row and 0 elsewhere, whatever value was requested.
            if (Math.Abs(mothers) < 1E-9)
            {
                for (int r = 0; r < Dimense; r++)
                {
                    if (r == row)
                    {
                        SetItemInfo(r, column, 1);
                        continue;
                    }

                    SetItemInfo(r, column, 0);
                }

                return;
            }

            for (int r = 0; r < Dimense; r++)
            {
                if (r == row)
                {
                    SetItemInfo(r, column, value);
                    continue;
                }

                double temp = GetItemInfo(r, column);
                // Near-zero cells are written as exactly 0 and take no share of the difference.
                if (Math.Abs(temp) < 1E-9)
                {
                    SetItemInfo(r, column, 0);
                    continue;
                }

                // Each cell gains val times its share temp / mothers; the shares sum to 1, so the
                // other cells change by val in total, which offsets the change at row.
                SetItemInfo(r, column, temp + val * (temp / mothers));
            }
        }
    }
}
