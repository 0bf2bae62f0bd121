/*
 * Orders the nodes of a directed graph with Kahn's method. The graph is a square boolean matrix
 * where adjacentMatrix[i][j] true means an arc from node i to node j. Nodes with no incoming arc
 * are emitted in turn, and their outgoing arcs are cleared in the caller's matrix. The method
 * returns true if the input is rejected or arcs remain (a cycle), and false when sortResult orders
 * every node.
 */
using System.Collections.Generic;

namespace ObleRo.Algorithm
{
    public class Graph
    {
        static public bool TopologicalSort(bool[][] adjacentMatrix, out List<int> sortResult)
        {
            if (adjacentMatrix == null)
            {
                sortResult = null;
                return true;
            }

            if (adjacentMatrix.Length == 0)
            {
                sortResult = null;
                return true;
            }
            // Rejected input gives a null result and returns true, the same value a cycle gives;
            // only row 0 is checked against the row count.
            if (adjacentMatrix[0] == null || adjacentMatrix[0].Length != adjacentMatrix.Length)
            {
                sortResult = null;
                return true;
            }

            bool bHasIncomingArc = false;
            List<int> result = new List<int>();
            List<int> noIncomingArcIndexes = new List<int>();
            // Seed the queue with each column holding no true entry; with arcs 0->1 and 1->2 only
            // node 0 is seeded.
            for (int i = 0; i < adjacentMatrix.Length; i++)
            {
                bHasIncomingArc = false;
                for (int j = 0; j < adjacentMatrix.Length; j++)
                {
                    if (adjacentMatrix[j][i])
                    {
                        bHasIncomingArc = true;
                        break;
                    }
                }
                if (bHasIncomingArc)
                {
                    continue;
                }
                noIncomingArcIndexes.Add(i);
            }

            int targetIndex;
            List<int> arcIndexes;
            while (noIncomingArcIndexes.Count > 0)
            {
                // Removing from the front keeps the queue first-in, first-out.
                targetIndex = noIncomingArcIndexes[0];
                noIncomingArcIndexes.RemoveAt(0);
                result.Add(targetIndex);

                arcIndexes = new List<int>();
                for (int k = 0; k < adjacentMatrix.Length; k++)
                {
                    if (!adjacentMatrix[targetIndex][k])
                    {
                        continue;
                    }
                    arcIndexes.Add(k);
                    // Clearing the arc lets its target later show no predecessor: removing 0->1
                    // frees node 1, then 1->2 frees node 2, giving 0, 1, 2.
                    adjacentMatrix[targetIndex][k] = false;
                }

                foreach (int arcIndex in arcIndexes)
                {
                    bool bNoPrecedence = true;
                    for (int j = 0; j < adjacentMatrix.Length; j++)
                    {
                        if (adjacentMatrix[j][arcIndex])
                        {
                            bNoPrecedence = false;
                            break;
                        }
                    }
                    if (bNoPrecedence)
                    {
                        noIncomingArcIndexes.Add(arcIndex);
                    }
                }
            }

            // An arc left set means its source was never emitted, so result then lists only the
            // nodes ordered before a cycle blocked progress.
            bool bArcRemains = false;
            for (int i = 0; i < adjacentMatrix.Length; i++)
            {
                for (int j = 0; j < adjacentMatrix.Length; j++)
                {
                    if (adjacentMatrix[i][j])
                    {
                        bArcRemains = true;
                        break;
                    }
                }
                if (bArcRemains)
                {
                    break;
                }
            }

            sortResult = result;
            return bArcRemains;
        }
    }
}
