/*
 * Tests formula evaluation and weight integration. FormulaHelper.FormulaCalc fills w variables
 * from a weight list and v variables from a value list, and GetVariablesFromOperation lists the
 * variables of a Jace syntax tree. RelationWeightsIntegrator combines the AHP weights of networks
 * with each network's limit-matrix weights through a formula. The Network helper builds such a
 * network from a small square matrix.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Jace;
using Jace.Execution;
using Jace.Tokenizer;
using ObleRo.Algorithm;
using ObleRo.DataStructure;
using ObleRo.DataStructures;
using ObleRo.Exceptions;
using ObleRo.FormulaRelated;
using ObleRo.JudgementMatrix;
using ObleRo.JudgementMatrix.SuperMatrixRelated;
using Xunit;

namespace Tests.ObleRo
{
    public class FormulaTests
    {
        /// <summary>
        /// Takes alternating names and values. Each value must be a boxed double, since an int
        /// argument fails the cast, and an odd count runs past the end of the array.
        /// </summary>
        private static List<NameValuePair> Pairs(params object[] nameValues)
        {
            var list = new List<NameValuePair>();
            for (int i = 0; i < nameValues.Length; i += 2)
                list.Add(new NameValuePair((string)nameValues[i], (double)nameValues[i + 1]));
            return list;
        }

        [Fact]
        public void FormulaCalcLooksUpWeightsAndValues()
        {
            var ws = Pairs("W1", 0.6, "W2", 0.4);
            var vs = Pairs("v1", 0.5, "v2", 0.25);

            // Names match regardless of case, so w1 finds W1: 0.6*0.5 + 0.4*0.25 = 0.4. In the
            // next formula, 0.5*0.4^2 gives 0.08 and -(-0.35+0.25) adds 0.1.
            Assert.Equal(0.4, FormulaHelper.FormulaCalc("w1*v1+w2*v2", ws, vs), 12);
            // ^ before * before +, unary minus and brackets
            Assert.Equal(0.6 + 0.5 * 0.16 + 0.1, FormulaHelper.FormulaCalc("w1+v1*w2^2-(-0.35+v2)", ws, vs), 12);
        }

        [Fact]
        public void FormulaCalcRejectsVariablesWithoutValues()
        {
            var ws = Pairs("W1", 0.6);
            var vs = Pairs("v1", 0.5);

            // A missing w3, an empty value list and a variable x found in neither list all raise
            // WeigthsIntegrateException.
            Assert.Throws<WeigthsIntegrateException>(() => FormulaHelper.FormulaCalc("w1*v1+w3", ws, vs));
            Assert.Throws<WeigthsIntegrateException>(() => FormulaHelper.FormulaCalc("w1*v1", ws, Pairs()));
            Assert.Throws<WeigthsIntegrateException>(() => FormulaHelper.FormulaCalc("w1*x", ws, vs));
        }

        [Fact]
        public void GetVariablesFromOperationWalksTheTree()
        {
            var tokens = new TokenReader(CultureInfo.InvariantCulture).Read("w1*(v1-2)^w2/V2");
            // Variables come back in the order they appear, with their written case kept, as V2
            // shows.
            var operation = new AstBuilder(new FunctionRegistry(false), true).Build(tokens);

            var names = FormulaHelper.GetVariablesFromOperation(operation).Select(v => v.Name).ToArray();

            Assert.Equal(new[] { "w1", "v1", "w2", "V2" }, names);
        }

        private static SuperMatricesOfNetwork Network(string id, double[][] matrix, params string[] ids)
        {
            // Every cell gets its row and column element ids. The limit matrix then yields one
            // weight per index, stored in FinalWeights under the id at that index. The same
            // supermatrix is passed for all three matrix arguments.
            var sm = new SuperMatrix(ids.Length);
            for (int r = 0; r < ids.Length; r++)
                for (int c = 0; c < ids.Length; c++)
                    sm.SetItemInfo(r, c, matrix[r][c], "c", ids[r], "c", ids[c]);
            var limit = LimitMatrixCalculator.CalcLimitMatrixStandard(sm.GetSuperMatrixArray(), true, out bool isHierarchy, out int cycles);
            var weights = LimitMatrixCalculator.CalcWeightsFromLimitMatrix(limit, isHierarchy, null);
            var network = new SuperMatricesOfNetwork(id, id, NetworkType.InnerDependenceCyclic, null, null, null, null, sm, sm, sm);
            network.FinalWeights = weights.Select((w, i) => new ResultWeight(sm.GetElementIdByIndex(i), w)).ToList();
            return network;
        }

        [Fact]
        public void WeightsIntegrateCombinesAhpAndNetworkWeights()
        {
            // For N1 the columns sum to 1, and the steady state solves a = 0.5a + 0.2b, so a:b =
            // 2:5, giving 2/7 and 5/7; N2 gives 0.5 each. With AHP weights 0.6 and 0.4, element A
            // gets 0.6*2/7 + 0.4*0.5, about 0.371, and B about 0.629.
            var ahp = new List<AhpResultItem> { new AhpResultItem("N1", null, 0.6), new AhpResultItem("N2", null, 0.4) };
            var networks = new List<SuperMatricesOfNetwork>
            {
                Network("N1", new[] { new[] { 0.5, 0.2 }, new[] { 0.5, 0.8 } }, "a1", "b1"),
                Network("N2", new[] { new[] { 0.5, 0.5 }, new[] { 0.5, 0.5 } }, "a2", "b2"),
            };
            var relations = new List<ElementRelation>
            {
                new ElementRelation("A", "a", "C", false, new List<RelationItemOfNetwork>
                {
                    new RelationItemOfNetwork("N1", "n1", "c", "C", "a1", "a"),
                    new RelationItemOfNetwork("N2", "n2", "c", "C", "a2", "a"),
                }),
                new ElementRelation("B", "b", "C", false, new List<RelationItemOfNetwork>
                {
                    new RelationItemOfNetwork("N1", "n1", "c", "C", "b1", "b"),
                    new RelationItemOfNetwork("N2", "n2", "c", "C", "b2", "b"),
                }),
            };
            var formula = new CtrlCriteriaIntegerFormula("w1*v1+w2*v2", "w1*v1+w2*v2", new List<VariableOfFormula>
            {
                new VariableOfFormula("W1", "N1", 0), new VariableOfFormula("W2", "N2", 0),
            });

            var result = RelationWeightsIntegrator.WeightsIntegrate(ahp, networks, relations, formula);

            Assert.Equal(0.6 * 2 / 7 + 0.4 * 0.5, result[0].Weight, 6);
            Assert.Equal(0.6 * 5 / 7 + 0.4 * 0.5, result[1].Weight, 6);
            Assert.Equal(1, result[0].WeightOfCluster + result[1].WeightOfCluster, 9);
        }
    }
}
