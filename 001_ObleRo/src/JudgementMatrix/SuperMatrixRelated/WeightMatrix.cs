using System;

namespace ObleRo.JudgementMatrix.SuperMatrixRelated {
    public class WeightMatrix {
        //  The weight matrix defined here is a symmetric metrix, while only half of the matrix is used.
        //  Comparison [a][b] is used narrowly to judge the insensitive regions corresponding to 
        //  those two clusters.  
        //  In this matrix, not only 
        //         cluster 1, cluster 2 is mutually impacted to each other,
        //  but also the relations between (cluster 1, cluster 3) and (cluster 2, cluster 3) 
        //  are simultaneously considered as these two comparison relations could
        //  reflect the importance of cluster3 wrt cluster1/cluster2.
        //  So three clusters' comparison result in three ItemOfWeightMatrixs.   
        //  8/Dec./2019: Imported this file from Super-Matrix.
        private ItemOfWeightMatrix[][] _weightMatrix;

        private int dimense;
        public int Dimense { get => dimense; set => dimense = value; }

        public WeightMatrix(int dimense) {
            //  Initiaize the matrix with the given dimensional size
            this._weightMatrix = new ItemOfWeightMatrix[dimense][];
            for (int i = 0; i < dimense; i++) {
                _weightMatrix[i] = new ItemOfWeightMatrix[dimense];
                for (int j = 0; j < dimense; j++) {
                    // Every cell starts with null ids and a value of -1. Lookups by cluster id
                    // skip such cells until ids are set through SetItemInfo.
                    _weightMatrix[i][j] = new ItemOfWeightMatrix(i, j, null, null, -1);
                }
            }
            this.Dimense = dimense;
        }

        //  Return -1 if the both cluster ids do not exist in the Super-Matrix.
        //  7/Dec./2019
        //  上記 *** については、 SuperMatrix 側に移して、 GetWeightMatrixInfo の結果から
        //  得られる cluster1, cluster2 の関係を SuperMatrix というかクラスタ DB
        //  から、 SuperMatrix セルとして位置を割り出して、 DirectInfluence を代入することにした
        //  8/Dec./2019
        public double GetItemInfo(string cluster1, string cluster2, out int rowOfItem, out int columnOfItem) {
            double result = -1;
            rowOfItem = -1;
            int columnInTheOrigon = -1;
            //  Scan the matrix to find out the corresponding weight matrix item 
            //  in which the given cluster ids are stored.
            foreach (var item1 in _weightMatrix) {
                foreach (var item2 in item1) {
                    if (item2.Cluster1Id == null) {
                        continue;
                    }
                    if (item2.Cluster2Id == null) {
                        continue;
                    }
                    if (item2.Cluster1Id.Equals(cluster1) && item2.Cluster2Id.Equals(cluster2)) {
                        result = item2.Value;
                        rowOfItem = item2.Row;
                        columnInTheOrigon = item2.Column;

                        break;
                    }
                }
                // The outer scan stops only when the matched value is positive. A match holding
                // zero or the default -1 lets the scan go on, and a later match with the same ids
                // would then replace it.
                if (result > 0) {
                    break;
                }
            }
            columnOfItem = columnInTheOrigon;
            return result;
        }


        //  Return -1 if the both cluster ids do not exist in the Super-Matrix.
        //  7/Dec./2019
        public double GetItemInfo(int row, int column) {
            double result = -1;
            //  Specify the matrix cell directly
            if (row < _weightMatrix.Length) {
                if (column < _weightMatrix.Length) {
                    // The cell's own Row and Column must agree with its position, otherwise the
                    // lookup reports -1.
                    if (_weightMatrix[row][column].Row == row) {
                        if (_weightMatrix[row][column].Column == column) {
                            result = _weightMatrix[row][column].Value;
                        }
                    }
                }
            }
            return result;
        }

        public bool SetItemInfo(string cluster1, string cluster2, double val) {
            var found = false;
            //  Scan the matrix to find out the corresponding weight matrix item 
            //  in which the given cluster ids are stored.
            var cellRowAry = _weightMatrix;
            for (int i = 0; i < cellRowAry.Length; i++) {
                var cellRow = cellRowAry[i];
                for (int j = 0; j < cellRow.Length; j++) {
                    var cell = cellRow[j];
                    // Cells whose ids are not both set can never match a lookup by cluster id.
                    if (cell.Cluster1Id == null || cell.Cluster2Id == null) {
                        continue;
                    }
                    else {
                        // Only the first cell in row-major order with this id pair is written.
                        if (cell.Cluster1Id.Equals(cluster1) && cell.Cluster2Id.Equals(cluster2)) {
                            cell.Value = val;
                            found = true;
                            break;
                        }
                    }
                }
                if (found) {
                    break;
                }
            }
            return found;
        }

        public bool SetItemInfo(int row, int column, double val, string id1 = null, string id2 = null) {
            var result = false;
            //  Specify the matrix cell directly
            if (row < _weightMatrix.Length) {
                if (column < _weightMatrix.Length) {
                    if (_weightMatrix[row][column].Row == row) {
                        if (_weightMatrix[row][column].Column == column) {
                            _weightMatrix[row][column].Value = val;
                            // A null id keeps the id the cell already has, so a value can be
                            // changed without touching its ids.
                            if (id1 != null) {
                                _weightMatrix[row][column].Cluster1Id = id1;
                            }
                            if (id2 != null) {
                                _weightMatrix[row][column].Cluster2Id = id2;
                            }
                            result = true;
                        }
                    }
                }
            }
            return result;
        }


        //  id1 -> ItemOfWeightMatrix::Cluster1Id
        //  id2 -> ItemOfWeightMatrix::Cluster2Id
        //  Return TRUE if the specified "row, column" has been found.
        public bool GetClusterIdsByRowAndColumn(
            int row,
            int column,
            out string clusterId1,
            out string clusterId2) {

            string id1 = null;
            string id2 = null;
            bool result = false;
            //  Specify the matrix cell directly
            if (row < _weightMatrix.Length) {
                if (column < _weightMatrix.Length) {
                    if (_weightMatrix[row][column].Row == row) {
                        if (_weightMatrix[row][column].Column == column) {
                            id1 = _weightMatrix[row][column].Cluster1Id;
                            id2 = _weightMatrix[row][column].Cluster2Id;
                            result = true;
                        }
                    }
                }
            }

            clusterId1 = id1;
            clusterId2 = id2;
            return result;
        }


        /// <summary>
        /// Builds a new matrix of the same size and copies each cell's value and ids, so writing to
        /// the copy does not change this matrix's cells.
        /// </summary>
        public WeightMatrix Clone() {
            WeightMatrix result = new WeightMatrix(Dimense);
            for (int i = 0; i < Dimense; i++) {
                for (int j = 0; j < Dimense; j++) {
                    var val = GetItemInfo(i, j);
                    GetClusterIdsByRowAndColumn(i, j, out var id1, out var id2);
                    result.SetItemInfo(i, j, val, id1, id2);
                }
            }
            return result;
        }



        /// <summary>
        /// Moves this column's entry to the new value and spreads the difference over the other
        /// rows in proportion to their current weights, so the column total stays the same. For
        /// example, with a column of 0.5, 0.3 and 0.2, setting row 0 to 0.2 gives copy = 0.3 and
        /// totalOfStd = 0.5. Row 1 becomes 0.3 + 0.3*0.6 = 0.48 and row 2 becomes 0.2 + 0.3*0.4 =
        /// 0.32, so the total is still 1.0.
        /// </summary>
        public void SetValue4Sensitive(int row, int column, double value) {
            double bk11 = GetItemInfo(row, column);
            // An entry that is already about zero has no weight to give or take, so the column is
            // left untouched.
            if (Math.Abs(bk11) < 0.000000001) {
                return;
            }
            var copy = bk11 - value;
            var totalOfStd = 0.0;
            for (int i = 0; i < Dimense; i++) {
                if (i != row) {
                    totalOfStd += GetItemInfo(i, column);
                }
            }
            // If every other row is about zero, the proportional shares below would divide by
            // zero. Instead the whole weight goes to this row as 1.0 and the rest get 0.0, and the
            // requested value is not used.
            if (Math.Abs(totalOfStd) < 0.000000001) {
                for (int i = 0; i < Dimense; i++) {
                    if (i == row) {
                        SetItemInfo(i, column, 1.0);
                    } else {
                        SetItemInfo(i, column, 0.0);
                    }
                }
                return;
            }
            var temp = 0.0;
            for (int i = 0; i < Dimense; i++) {
                if (i == row) {
                    SetItemInfo(i, column, value);
                    continue;
                }
                temp = GetItemInfo(i, column);
                // Entries of about zero are pinned to 0.0, which matches their zero share of the
                // difference.
                if (Math.Abs(temp) < 0.000000001) {
                    SetItemInfo(i, column, 0.0);
                } else {
                    // The share is taken from each entry's value before this loop, and the total
                    // was fixed beforehand, so the order of rows does not change the result.
                    SetItemInfo(i, column, temp + copy * (temp / totalOfStd));
                }
            }
        }
    }
}
