/*
 * Exercises judgement-matrix calculation: a helper builds a reciprocal matrix from its upper
 * triangle, and the tests check weights, λmax and CR, the filling of a missing judgement, the
 * repair of inconsistent matrices and the random-index table. Each test builds its own matrix, so
 * no state is shared between them.
 */
using System.Collections.Generic;
using System.Linq;
using ObleRo.JudgementMatrix;
using ObleRo.Utilities;
using Xunit;

namespace Tests.ObleRo
{
    public class MatrixTests
    {
        /// <summary>
        /// Order n solves m = n(n−1)/2 for the triangle length m, so 3 values give n = 3, 6 give 4
        /// and 66 give 12. Values are set row by row, so for n = 3 they land at (0,1), (0,2) and
        /// (1,2).
        /// </summary>
        internal static JudgementMatrix Matrix(params double[] upper)
        {
            int n = (int)System.Math.Round((1 + System.Math.Sqrt(1 + 8 * upper.Length)) / 2);
            var ids = Enumerable.Range(0, n).Select(i => "e" + i).ToList();
            var jm = new JudgementMatrix(null, "u", null, ids, false, MatrixType.Control);
            int k = 0;
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                    jm.SetRelative(ids[i], ids[j], upper[k++]);
            return jm;
        }

        [Fact]
        public void CalculateGivesSaatyWeightsAndConsistency()
        {
            // λmax 3.039 gives CI = (3.039 − 3)/2 ≈ 0.0195, which the random index for order 3
            // turns into a CR of 0.033, below the 0.1 limit.
            var jm = Matrix(3, 5, 3);
            double cr = jm.Calculate();
            var mc = jm.CalcResultMatrix;

            Assert.Equal(0.637, mc.Weights[0], 3);
            Assert.Equal(0.258, mc.Weights[1], 3);
            Assert.Equal(0.105, mc.Weights[2], 3);
            Assert.Equal(3.039, mc.LambdaMax, 3);
            Assert.Equal(0.033, cr, 3);
            Assert.Equal(MatrixStatus.FullFilledAndConsistent, jm.Status);
        }

        [Fact]
        public void MissingJudgementIsCalculatedFromTheOthers()
        {
            // e0:e2 is missing; e0 = 2 e1 and e1 = 2 e2 are consistent, so e0 = 4 e2.
            var jm = Matrix(2, -1, 2);
            // The status is not the full and consistent one because one entry was never judged.
            jm.Calculate();
            var w = jm.CalcResultMatrix.Weights;

            Assert.Equal(4.0 / 7, w[0], 3);
            Assert.Equal(2.0 / 7, w[1], 3);
            Assert.Equal(1.0 / 7, w[2], 3);
            Assert.NotEqual(MatrixStatus.FullFilledAndConsistent, jm.Status);
        }

        [Theory]
        [InlineData(AdjustMethod.OptimalDirection)]
        [InlineData(AdjustMethod.MinimumChange)]
        public void AdjustBringsAnInconsistentMatrixBelowTenPercent(AdjustMethod method)
        {
            // e0 is 3, 5 and 7 times e1, e2 and e3, but e1:e3 = 1 contradicts the 7/3 those ratios
            // imply, which pushes CR above 0.1.
            var jm = Matrix(3, 5, 7, 3, 1, 3);
            Assert.True(jm.Calculate() > 0.1);

            var mc = jm.AdjustMatrix(method);

            // the results handed back describe the adjusted matrix
            Assert.True(mc.CR < 0.1);
            Assert.Equal(mc.CR, mc.CalWeightiness(), 9);
            Assert.Equal(1.0, mc.InnerMatrix[0][1] * mc.InnerMatrix[1][0], 6);
        }

        [Fact]
        public void FailedStepwiseRepairReportsItAndDescribesTheRestoredMatrix()
        {
            // 101 passes leave this 12x12 matrix above 10 percent
            double[] scale = { 1.0 / 9, 1.0 / 7, 1.0 / 5, 1.0 / 3, 1, 3, 5, 7, 9 };
            // Entry k takes scale index 2k² mod 9, so k = 0, 1, 2, 3 give 1/9, 1/5, 9, 1/9.
            var jm = Matrix(Enumerable.Range(0, 66).Select(k => scale[2 * k * k % 9]).ToArray());
            double cr = jm.Calculate();

            foreach (var bound in new[] { -1, 0.5 })
            {
                // A new JudgementMatrix4Calc is made for each bound, so one failed repair leaves
                // nothing behind for the next. A CR equal to the one from Calculate shows the
                // original entries are back in place.
                var mc = new JudgementMatrix4Calc(jm, RiUtil.RiList);
                var method = bound > 0 ? AdjustMethod.Auto : AdjustMethod.OptimalDirection;
                Assert.False(mc.AdjustMatrix(method, bound, jm.PsoArguments, EmMethod.Power, 1e-8));
                Assert.Equal(cr, mc.CR, 9);
            }
        }

        [Fact]
        public void RiTableGivesZeroForSmallOrdersAndMinusOneBeyondTheTable()
        {
            Assert.Equal(0, RiUtil.RiList.GetRiByNFromMem(2));
            Assert.Equal(0.90, RiUtil.RiList.GetRiByNFromMem(4));
            Assert.Equal(-1, RiUtil.RiList.GetRiByNFromMem(40));
        }

        [Fact]
        public void OrderBeyondTheRiTableIsNotAssessed()
        {
            // RI -1 gives CR -1, which the matrix reports as NA.
            int n = 17;
            var upper = new List<double>();
            for (int i = 0; i < n; i++)
                for (int j = i + 1; j < n; j++)
                    upper.Add(1);
            var jm = Matrix(upper.ToArray());

            // A 17×17 matrix of ones is consistent, yet order 17 lies past the RI table, so −1
            // comes back.
            Assert.Equal(-1, jm.Calculate());
        }
    }
}
