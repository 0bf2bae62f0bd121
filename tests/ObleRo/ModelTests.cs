/*
 * Drives model parsing and priority calculation end to end. ModelParser reads a hierarchy or a
 * network from a file or an XML string, CheckAll lists structural errors, GenMatrices creates
 * judgement matrices that Fill sets from a lookup, and the matrix set then yields global AHP
 * weights or a supermatrix. The limit-matrix tests feed LimitMatrixCalculator hand-built column
 * matrices directly, covering hierarchical, sink, cyclic and refined variants. The last tests
 * build small XML models to check how errors are reported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObleRo.Algorithm;
using ObleRo.Common;
using ObleRo.DataStructure;
using ObleRo.Exceptions;
using ObleRo.JudgementMatrix;
using ObleRo.JudgementMatrix.SuperMatrixRelated;
using ObleRo.Utilities;
using Xunit;

namespace Tests.ObleRo
{
    public class ModelTests
    {
        private static readonly string Models = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "models");
        /// <summary>
        /// An empty list is passed for the matrices to aggregate, so every result comes from the
        /// single set of judgements filled here.
        /// </summary>
        private static readonly List<JudgementMatrix4Calc> NoAggregation = new List<JudgementMatrix4Calc>();

        /// <summary>
        /// Each relative value is keyed as upper element, first element and second element joined
        /// by '|'. A pair missing from the dictionary makes the indexer throw KeyNotFoundException,
        /// so the lookup must cover every pair that GenMatrices created.
        /// </summary>
        private static void Fill(IEnumerable<JudgementMatrix> matrices, Dictionary<string, double> judgements)
        {
            foreach (JudgementMatrix m in matrices)
                foreach (RelativeValue r in m.RelativeValues)
                    r.Value = judgements[m.UpperElementId + "|" + r.Element1Id + "|" + r.Element2Id];
        }

        /// <summary>
        /// Passes the XML as text with false, where the file-path calls pass true; the remaining
        /// numbers match those calls.
        /// </summary>
        private static ModelParser Parse(ProjectType type, string xml)
        {
            return new ModelParser(type, xml, false, 18, 18, 18, 2);
        }

        [Fact]
        public void AhpModelGivesGlobalWeights()
        {
            var parser = new ModelParser(ProjectType.Ahp, Path.Combine(Models, "ahp.xml"), true, 18, 18, 18, 2);
            // An empty list means the file passes every structural check before matrices are
            // generated.
            Assert.Empty(parser.CheckAll(false));
            var model = parser.VelsabexModelData;
            Assert.Equal(3, model.ControlLayers.Count);
            Assert.Equal(PluginConfig.DefaultExpression, model.ControlSettingData.CalcExpression);

            JudgementMatrices matrices = parser.GenMatrices(MinimumChangePrecise.Low);
            // There is one matrix per parent: the goal over the criteria, then each criterion over
            // the alternatives.
            Assert.Equal(new[] { "G", "C1", "C2", "C3" }, matrices.ControlMatrices.Select(m => m.UpperElementId));
            // consistent judgements: criteria (4, 2, 1)/7, cars (4, 2, 1)/7, (1, 2, 1)/4, (1, 1, 1)/3
            Fill(matrices.ControlMatrices, new Dictionary<string, double>
            {
                { "G|C1|C2", 2 }, { "G|C1|C3", 4 }, { "G|C2|C3", 2 },
                { "C1|A1|A2", 2 }, { "C1|A1|A3", 4 }, { "C1|A2|A3", 2 },
                { "C2|A1|A2", 0.5 }, { "C2|A1|A3", 1 }, { "C2|A2|A3", 2 },
                { "C3|A1|A2", 1 }, { "C3|A1|A3", 1 }, { "C3|A2|A3", 1 },
            });

            // Because all four matrices are consistent, each alternative's global weight is its
            // local weight under each criterion, times that criterion's weight, summed over the
            // criteria.
            Assert.True(matrices.CalcAhp(model.ControlLayerTree, model.ControlLayers, NoAggregation, false, AdjustMethod.Auto,
                out var calculated, out var results, out var sensitive));

            // A1 = 16/49 + 1/14 + 1/21 ≈ 0.446, A2 ≈ 0.354 and A3 ≈ 0.201; the three sum to 1.
            double[] expected =
            {
                4.0 / 7 * 4 / 7 + 2.0 / 7 / 4 + 1.0 / 7 / 3,
                4.0 / 7 * 2 / 7 + 2.0 / 7 / 2 + 1.0 / 7 / 3,
                4.0 / 7 * 1 / 7 + 2.0 / 7 / 4 + 1.0 / 7 / 3,
            };
            Assert.Equal(new[] { "A1", "A2", "A3" }, results.Select(r => r.ElementId));
            for (int i = 0; i < 3; i++)
                Assert.Equal(expected[i], results[i].Value, 6);
            // Exactly consistent judgements make every consistency ratio zero.
            Assert.All(calculated, m => Assert.Equal(0, m.CR, 6));

            // the sensitivity run takes Price's weights as given: Car C alone under Price
            Assert.True(matrices.CalcAhp4Sensitive(model.ControlLayerTree, model.ControlLayers, NoAggregation, false, AdjustMethod.Auto,
                out calculated, out results, out sensitive, true, new List<string> { "C1" },
                new List<List<PairOfElementIdAndWeight>>
                {
                    new List<PairOfElementIdAndWeight> { new PairOfElementIdAndWeight("A1", 0), new PairOfElementIdAndWeight("A2", 0), new PairOfElementIdAndWeight("A3", 1) },
                }, true));
            // With C1 forcing A3 to 1, A3 gets 4/7 + 1/14 + 1/21 ≈ 0.690, while C2 and C3 keep
            // their calculated weights.
            Assert.Equal(4.0 / 7 + 2.0 / 7 / 4 + 1.0 / 7 / 3, sensitive[2].Value, 6);
        }

        [Fact]
        public void NetworkModelGivesLimitPriorities()
        {
            var parser = new ModelParser(ProjectType.VelsabexFull, Path.Combine(Models, "network.xml"), true, 18, 18, 18, 2);
            Assert.Empty(parser.CheckAll(true));
            // a second check gives the same matrices as the first
            Assert.Empty(parser.CheckAll(true));
            var model = parser.VelsabexModelData;
            var network = model.Networks.Single();
            Assert.Equal(NetworkType.InnerDependenceCyclic, network.StructureType);

            JudgementMatrices matrices = parser.GenMatrices(MinimumChangePrecise.Low);
            Assert.Equal(6, matrices.NetworkNodeMatrices.Sum(n => n.Matrices.Count));
            // K1 against K2 at 1 gives each cluster half of a column. Under N1, the 3 gives N3
            // 0.75 and N4 0.25 of K2's half. Under N3, the 3 gives N1 0.75 and N2 0.25, which is
            // that whole column.
            var judgements = new Dictionary<string, double>
            {
                { "K1|K1|K2", 1 },
                { "N1|N3|N4", 3 }, { "N2|N3|N4", 1.0 / 3 },
                { "N3|N1|N2", 3 }, { "N4|N1|N2", 1 },
            };
            Fill(matrices.NetworkClusterMatrices.SelectMany(n => n.Matrices).Concat(matrices.NetworkNodeMatrices.SelectMany(n => n.Matrices)), judgements);

            // Returns every intermediate result: sub-matrices, cluster and node results, the
            // cluster weight matrix, and the unweighted, weighted and final supermatrices. The
            // sensitivity call then consumes all of them for the same network.
            Assert.True(matrices.CalcNetworkMatricesAndGenSuperMatrix("B", model.Networks, NoAggregation, false, AdjustMethod.Auto,
                out var subMatrices, out var clusterResults, out var nodeResults, out var weightMatrix,
                out var unweighted, out var weighted, out var final));
            var supermatrices = matrices.SensitiveCalcByWeightMatrixAndFinalSupermatrix(network, "Benefit", subMatrices,
                clusterResults, nodeResults, weightMatrix, unweighted, weighted, final);

            // Cost's column: Quality 1/2, X 1/2 * 3/4, Y 1/2 * 1/4
            double[][] s = supermatrices.FinalNormalizedSuperMatrix.GetSuperMatrixArray();
            // Both checked columns sum to 1, as the limit calculation needs.
            Assert.Equal(new[] { 0, 0.5, 0.375, 0.125 }, s.Select(row => row[0]));
            Assert.Equal(new[] { 0.75, 0.25, 0, 0 }, s.Select(row => row[2]));

            // CalcWeightsFromLimitMatrix reads priorities from the limit, and the route it takes
            // depends on the isHierarchy flag returned here.
            var limit = LimitMatrixCalculator.CalcLimitMatrixStandard(s, true, out bool isHierarchy, out int cycles);
            var priorities = LimitMatrixCalculator.CalcWeightsFromLimitMatrix(limit, isHierarchy, null);
            // stationary vector of s: (25, 21, 12, 11) / 69
            double[] expected = { 25.0 / 69, 21.0 / 69, 12.0 / 69, 11.0 / 69 };
            for (int i = 0; i < 4; i++)
            {
                // Supermatrix index i holds N(i+1), so the priorities line up with the element ids
                // by position.
                Assert.Equal("N" + (i + 1), supermatrices.FinalNormalizedSuperMatrix.GetElementIdByIndex(i));
                Assert.Equal(expected[i], priorities[i], 6);
            }
            // FinalWeights is set by hand from the priorities, because GetWeightByElementId reads
            // that list.
            supermatrices.FinalWeights = priorities.Select((w, i) => new ResultWeight("N" + (i + 1), w)).ToList();
            Assert.Equal(12.0 / 69, supermatrices.GetWeightByElementId("N3"), 6);
        }

        [Fact]
        public void SuperMatrixFindsARowWhileEarlierRowsHaveNoIds()
        {
            // Only row 1 of a 2×2 supermatrix is set, so the lookup must pass over row 0, whose id
            // was never given, rather than stop there. An unknown id gives −1.
            var sm = new SuperMatrix(2);
            sm.SetItemInfo(1, 0, 0.5, "c", "e1", "c", "e0");

            Assert.Equal(1, sm.GetIndexByElementId("e1"));
            Assert.Equal(-1, sm.GetIndexByElementId("e9"));
        }

        [Fact]
        public void HierarchicalLimitsSumThePathsFromTheGoal()
        {
            // goal → criteria (0.6, 0.4) → alternatives (0.7, 0.3) and (0.2, 0.8)
            var sm = new SuperMatrix(5);
            string[] clusters = { "g", "c", "c", "a", "a" };
            double[][] m =
            {
                new double[] { 0, 0, 0, 0, 0 },
                new double[] { 0.6, 0, 0, 0, 0 },
                new double[] { 0.4, 0, 0, 0, 0 },
                new double[] { 0, 0.7, 0.2, 0, 0 },
                new double[] { 0, 0.3, 0.8, 0, 0 },
            };
            for (int r = 0; r < 5; r++)
                for (int c = 0; c < 5; c++)
                    sm.SetItemInfo(r, c, m[r][c], clusters[r], "e" + r, clusters[c], "e" + c);
            // Summing all powers of m from the goal gives 0.6 and 0.4 to the criteria, and 0.6·0.7
            // + 0.4·0.2 = 0.5 and 0.6·0.3 + 0.4·0.8 = 0.5 to the alternatives. Dividing by the
            // total of 2 yields this column.
            double[] goalColumn = { 0, 0.3, 0.2, 0.25, 0.25 };

            // Three limit routes, plus the weights taken from the hierarchical limit with index
            // list {0}, must all agree on that column.
            var hierarchy = LimitMatrixCalculator.CalcLimitMatrixHiearhcy(m);
            var standard = LimitMatrixCalculator.CalcLimitMatrixStandard(m, true, out bool isHierarchy, out int cycles);
            var ahp = AhpSuperMatrixCalculator.CalcAhpLimitMatrix(m, sm.GetSubMatrixInfo());
            var weights = LimitMatrixCalculator.CalcWeightsFromLimitMatrix(hierarchy, true, new List<int> { 0 });

            // The matrix is strictly lower triangular, so no path returns to its start and the
            // standard route reports a hierarchy.
            Assert.True(isHierarchy);
            for (int r = 0; r < 5; r++)
            {
                Assert.Equal(goalColumn[r], hierarchy[r][0], 9);
                Assert.Equal(goalColumn[r], standard[r][0], 9);
                Assert.Equal(goalColumn[r], ahp[r][0], 9);
                Assert.Equal(goalColumn[r], weights[r], 9);
            }
        }

        [Fact]
        public void SinksTakeTheirShareOfTheLimit()
        {
            // nodes 0 and 1 feed each other and node 2, which feeds nothing
            double[][] m =
            {
                new double[] { 0.2, 0.4, 0 },
                new double[] { 0.4, 0.2, 0 },
                new double[] { 0.4, 0.4, 0 },
            };

            // From node 0, the summed powers keep 0.6, 0.36, … in the 0–1 pair, which is 1.5 in
            // all or 0.75 each. They send 0.4 of 1, 0.6, 0.36, … to the sink, which is 1.0 in all.
            // Divided by the total of 2.5, that gives 0.3, 0.3 and 0.4.
            var sinks = LimitMatrixCalculator.CalcLimitMatrixSinks(NetworkType.InnerDependenceCyclic, m);
            var newHierarchy = LimitMatrixCalculator.CalcLimitMatrixNewHierarchy(NetworkType.InnerDependenceCyclic, m);

            Assert.Equal(new[] { 0.3, 0.3, 0.4 }, sinks.Select(row => Math.Round(row[0], 9)));
            // Nodes 0 and 1 are symmetric, so the new-hierarchy limit must give them equal shares.
            Assert.Equal(newHierarchy[0][0], newHierarchy[1][0], 9);
            // An unknown network type with no data is rejected with InvalidateMatrixDataException
            // instead of producing a result.
            Assert.Throws<InvalidateMatrixDataException>(() => LimitMatrixCalculator.CalcLimitMatrixSinks(NetworkType.Unknown, new double[0][]));
        }

        [Fact]
        public void CyclicLimitsAverageOnePeriod()
        {
            // two clusters that only depend on each other: the powers alternate with period 2
            double[][] m =
            {
                new[] { 0, 0, 0.75, 0.333333333333, 0.5 },
                new[] { 0, 0, 0.25, 0.666666666667, 0.5 },
                new[] { 0.296961331212, 0.209843523101, 0, 0, 0 },
                new[] { 0.163424118566, 0.549945607298, 0, 0, 0 },
                new[] { 0.539614550221, 0.240210869601, 0, 0, 0 },
            };

            // Cluster {0,1} only feeds {2,3,4} and back, so odd and even powers alternate and two
            // cycles are reported. Averaging them gives each cluster half the weight, and the
            // expected values do sum to 0.5 and 0.5.
            var limit = LimitMatrixCalculator.CalcLimitMatrixStandard(m, true, out bool isHierarchy, out int cycles);
            var weights = LimitMatrixCalculator.CalcWeightsFromLimitMatrix(limit, isHierarchy, new List<int> { 0, 1, 2, 3, 4 });

            Assert.Equal(2, cycles);
            Assert.Equal(new[] { 0.252136, 0.247864, 0.126887, 0.177517, 0.195596 }, weights.Select(w => Math.Round(w, 6)));
        }

        [Fact]
        public void NetworkWeightsTakeTheBottomRowsFirstNonZeroColumn()
        {
            // The bottom row's first non-zero entry is in column 0, so that column, (0, 1), is
            // returned rather than (0.3, 0.7).
            double[][] limit = { new[] { 0, 0.3 }, new[] { 1, 0.7 } };

            Assert.Equal(new double[] { 0, 1 }, LimitMatrixCalculator.CalcWeightsFromLimitMatrix(limit, false, null));
        }

        [Fact]
        public void RefinedHierarchyKeepsTheCyclicShare()
        {
            // nodes 0 and 1 form the cyclic block, 2 to 4 hang below it
            double[][] m =
            {
                new[] { 0.3, 0.6, 0, 0, 0 },
                new[] { 0.5, 0.4, 0, 0, 0 },
                new[] { 0.2, 0, 0, 0, 0 },
                new[] { 0, 0, 0.7, 0, 0 },
                new[] { 0, 0, 0.3, 0, 0 },
            };

            foreach (bool refine in new[] { false, true })
            {
                // With and without refining, the cyclic pair 0–1 keeps half of column 0, and the
                // column still sums to 1.
                var limit = LimitMatrixCalculator.CalcLimitMatrixNewHierarchy(NetworkType.InnerDependenceHierarchical, m, refine);
                Assert.Equal(0.5, limit[0][0] + limit[1][0], 6);
                Assert.Equal(1.0, limit.Sum(row => row[0]), 6);
            }
        }

        /// <summary>
        /// A shared control layer with two elements joined by one connection; the network test
        /// below hangs its network under B.
        /// </summary>
        private const string Head = "<Root><RootProject>Velsabex</RootProject><BottomData><CtrlLayerElements>"
            + "<E Id='G' ShapeType='201' Title='Goal' ShortTitle='' Remark='' Order='1'/>"
            + "<E Id='B' ShapeType='202' Title='Benefit' ShortTitle='' Remark='' Order='2'/></CtrlLayerElements>"
            + "<CtrlLayerConnections><C Id='L1' ShapeType='901' ConnectionTitle='' SourceElementId='G' TargetElementId='B'/>"
            + "</CtrlLayerConnections></BottomData>";

        [Fact]
        public void CheckAllReportsAnUnlinkedElementAndAnEmptyCluster()
        {
            // Only N1 links to N2, which leaves N3 with no connection and K2 with no elements;
            // exactly those two errors must appear.
            string xml = Head + "<NetworkLayer><N CtrlCriterion='B'><NetworkShapeLayer>"
                + "<K Id='K1' ShapeType='301' Title='Criteria' ShortTitle='' Remark='' Order='1'>"
                + "<X Id='N1' ShapeType='302' Title='Cost' ShortTitle='' Remark='' Order='1'/>"
                + "<X Id='N2' ShapeType='302' Title='Quality' ShortTitle='' Remark='' Order='2'/>"
                + "<X Id='N3' ShapeType='302' Title='Speed' ShortTitle='' Remark='' Order='3'/></K>"
                + "<K Id='K2' ShapeType='301' Title='Empty' ShortTitle='' Remark='' Order='2'/>"
                + "</NetworkShapeLayer><NetworkLineLayer>"
                + "<L Id='E1' ShapeType='902' ConnectionTitle='' SourceElementId='N1' TargetElementId='N2'/>"
                + "</NetworkLineLayer></N></NetworkLayer></Root>";

            var errors = Parse(ProjectType.VelsabexFull, xml).CheckAll(true);

            Assert.Contains(errors, e => e.ItemId == "N3" && e.Message == Const.ElementUnlinked);
            Assert.Contains(errors, e => e.ItemId == "K2" && e.Message == Const.ClusterLacksElement);
            Assert.Equal(2, errors.Count);
        }

        [Fact]
        public void CheckControlLayerReportsAhpStructureFaults()
        {
            // an AHP project needs a goal, and element names may not start with a digit
            string noGoal = "<Root><RootProject>Velsabex</RootProject><BottomData><CtrlLayerElements>"
                + "<E Id='B' ShapeType='202' Title='1st' ShortTitle='' Remark='' Order='1'/></CtrlLayerElements>"
                + "<CtrlLayerConnections/></BottomData><NetworkLayer/></Root>";

            // The control layer has a single element and no connections. The goal error is matched
            // by message alone, while the name error must be tied to B.
            var errors = Parse(ProjectType.Ahp, noGoal).CheckAll(false);

            Assert.Contains(errors, e => e.Message == Const.ExactlyOneGoal);
            Assert.Contains(errors, e => e.ItemId == "B" && e.Message == Const.ElementNameNotValid);
        }

        [Fact]
        public void UnreadableModelsThrowTheirErrors()
        {
            // Each failure throws the parse exception with exactly one error, since Single would
            // throw otherwise. A wrong root project, unclosed XML and an unreadable path each map
            // to their own message.
            var wrongRoot = Assert.Throws<VelsabexModelParseException>(() => Parse(ProjectType.Ahp, "<Root><RootProject>Other</RootProject></Root>"));
            var badXml = Assert.Throws<VelsabexModelParseException>(() => Parse(ProjectType.Ahp, "<Root>"));
            var noFile = Assert.Throws<VelsabexModelParseException>(() => new ModelParser(ProjectType.Ahp, "/nonexistent/model.xml", true));

            Assert.Equal(Const.NotSupportedProject, wrongRoot.Errors.Single().Message);
            Assert.Equal(Const.FailedToParseString + Const.PleaseCheckStringFormat, badXml.Errors.Single().Message);
            Assert.StartsWith(Const.FailedToReadFile, noFile.Errors.Single().Message);
        }
    }
}
