/*
 * Runs the library end to end on a sample model. It picks the project type from the model's
 * network layer, parses and checks the model, generates the judgement matrices, fills them from
 * the Judgements table and prints consistency ratios. A model without networks also gets its AHP
 * global weights printed. For each network, the program builds the super matrix, computes the
 * limit matrix and prints each element's limit priority. Parse or check errors are printed and end
 * the run with exit code 1; a completed run returns 0.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using ObleRo.Algorithm;
using ObleRo.Common;
using ObleRo.DataStructure;
using ObleRo.Exceptions;
using ObleRo.JudgementMatrix;
using ObleRo.JudgementMatrix.SuperMatrixRelated;
using ObleRo.Utilities;

namespace Example
{
    /// <summary>
    /// Loads a model, checks it, generates its judgement matrices, fills them with the judgements
    /// below and prints each matrix's CR, the AHP weights and the limit priorities of its networks.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// "upper|first|second" → how much more important first is than second, for both samples.
        /// </summary>
        public static readonly Dictionary<string, double> Judgements = new Dictionary<string, double>
        {
            // ahp.xml: the goal over the criteria, each criterion over the cars
            { "G|C1|C2", 3 }, { "G|C1|C3", 5 }, { "G|C2|C3", 3 },
            { "C1|A1|A2", 2 }, { "C1|A1|A3", 4 }, { "C1|A2|A3", 2 },
            { "C2|A1|A2", 1.0 / 2 }, { "C2|A1|A3", 1 }, { "C2|A2|A3", 2 },
            { "C3|A1|A2", 1 }, { "C3|A1|A3", 1 }, { "C3|A2|A3", 1 },
            // network.xml: cluster Criteria over both clusters, the criteria over the suppliers
            // and the suppliers over the criteria
            { "K1|K1|K2", 1 },
            { "N1|N3|N4", 3 }, { "N2|N3|N4", 1.0 / 3 },
            { "N3|N1|N2", 3 }, { "N4|N1|N2", 1 },
        };

        public static int Main(string[] args)
        {
            // With no argument, the program reads models/ahp.xml from beside the executable.
            string path = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "models", "ahp.xml");
            // A NetworkLayer element with any child selects the full network project type; an
            // empty one selects plain AHP.
            bool withNetwork = XDocument.Load(path).Root.Element(Const.NetworkLayer).HasElements;
            ProjectType type = withNetwork ? ProjectType.VelsabexFull : ProjectType.Ahp;

            ModelParser parser;
            try
            {
                // Parsing happens in the constructor, so a model that fails to parse never reaches
                // CheckAll.
                parser = new ModelParser(type, path, true, 18, 18, 18, 2);
            }
            catch (VelsabexModelParseException e)
            {
                e.Errors.ForEach(error => Console.WriteLine("error: " + error.Message));
                return 1;
            }
            // Structural checks run only after a successful parse, and any error found stops the
            // run before matrices are generated.
            List<CheckErrorOfModel> errors = parser.CheckAll(withNetwork);
            if (errors.Count > 0)
            {
                errors.ForEach(error => Console.WriteLine("error: " + error.ItemId + " " + error.ItemText + " " + error.Message));
                return 1;
            }

            VelsabexModel model = parser.VelsabexModelData;
            // Fill runs between generation and calculation, so every calculation below sees the
            // table's judgements.
            JudgementMatrices matrices = parser.GenMatrices(MinimumChangePrecise.Low);
            Fill(matrices, Judgements);
            var none = new List<JudgementMatrix4Calc>();

            matrices.CalcAhp(model.ControlLayerTree, model.ControlLayers, none, false, AdjustMethod.Auto,
                out List<JudgementMatrix4Calc> calculated, out List<AhpResultItem> results, out List<AhpResultItem> unused);
            foreach (JudgementMatrix4Calc m in calculated)
                Console.WriteLine("matrix {0}: CR {1:F4}", Text(model, m.UpperElementID), m.CR);
            if (!withNetwork)
            {
                Console.WriteLine("global weights:");
                foreach (AhpResultItem item in results)
                    Console.WriteLine("  {0,-12} {1:F4}", item.Text, item.Value);
            }

            foreach (VelsabexNetwork network in model.Networks)
            {
                // Each network is calculated under its control criterion id, with the full list of
                // networks passed along.
                matrices.CalcNetworkMatricesAndGenSuperMatrix(network.CtrlCriterionId, model.Networks, none, false, AdjustMethod.Auto,
                    out List<SubMatrixInfo> subMatrices, out List<JudgementMatrix4Calc> clusterResults, out List<JudgementMatrix4Calc> nodeResults,
                    out WeightMatrix weightMatrix, out SuperMatrix unweighted, out SuperMatrix weighted, out SuperMatrix final);
                foreach (JudgementMatrix4Calc m in clusterResults.Concat(nodeResults))
                    Console.WriteLine("matrix {0}: CR {1:F4}", Text(model, m.UpperElementID), m.CR);

                // The final super matrix is raised to its limit, and the isHierarchy flag returned
                // here is handed on to the weight step.
                double[][] limit = LimitMatrixCalculator.CalcLimitMatrixStandard(final.GetSuperMatrixArray(), true, out bool isHierarchy, out int cycles);
                // Every index from 0 to n-1 is requested, so every element gets a priority; for a
                // network of 4 elements the list is 0, 1, 2, 3.
                double[] priorities = LimitMatrixCalculator.CalcWeightsFromLimitMatrix(limit, isHierarchy, Enumerable.Range(0, limit.Length).ToList());
                Console.WriteLine("limit priorities of the network of {0}:", Text(model, network.CtrlCriterionId));
                for (int i = 0; i < priorities.Length; i++)
                    Console.WriteLine("  {0,-12} {1:F4}", Text(model, final.GetElementIdByIndex(i)), priorities[i]);
            }
            return 0;
        }

        /// <summary>
        /// Sets every pairwise judgement of every generated matrix from the table.
        /// </summary>
        public static void Fill(JudgementMatrices matrices, Dictionary<string, double> judgements)
        {
            // Takes the control-layer matrices first, then flattens every network's cluster and
            // node matrices into one sequence.
            var all = matrices.ControlMatrices
                .Concat(matrices.NetworkClusterMatrices.SelectMany(n => n.Matrices))
                .Concat(matrices.NetworkNodeMatrices.SelectMany(n => n.Matrices));
            foreach (JudgementMatrix m in all)
                foreach (RelativeValue r in m.RelativeValues)
                {
                    double value;
                    // The key is upper|first|second, so the C1 matrix comparing A1 with A2 finds
                    // C1|A1|A2 and gets 2. If only the reversed key exists, the reciprocal is
                    // used: a pair asking for A3 over A1 under C1 finds C1|A1|A3 = 4 and gets
                    // 0.25. A pair found in neither order keeps the value the matrix already had.
                    if (judgements.TryGetValue(m.UpperElementId + "|" + r.Element1Id + "|" + r.Element2Id, out value))
                        r.Value = value;
                    else if (judgements.TryGetValue(m.UpperElementId + "|" + r.Element2Id + "|" + r.Element1Id, out value))
                        r.Value = 1 / value;
                }
        }

        private static string Text(VelsabexModel model, string id)
        {
            ModelElement element = model.GetElementById(id);
            // Falls back to the raw id when the model has no element with that id.
            return element == null ? id : element.MainText;
        }
    }
}
