/*
 * Tests group aggregation of expert judgements and the storage of expert data. DataAggregate
 * merges the experts' matrices under one of four algorithms, skips experts without the matrix, and
 * can replace the given expert weights with averaged ones. Expert and AhpResultItem are written
 * and read back through XML and a binary stream, and a legacy AHP element is imported through an
 * id map.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ObleRo.DataStructure;
using ObleRo.GroupDecision;
using ObleRo.JudgementMatrix;
using ObleRo.Utilities;
using Xunit;

namespace Tests.ObleRo
{
    public class GroupDecisionTests
    {
        /// <summary>
        /// A null judgement gives an expert with an empty matrix list.
        /// </summary>
        private static ExpertData4Aggregate Expert(string id, double weight, double? e0e1)
        {
            var matrices = new List<JudgementMatrix4Calc>();
            if (e0e1.HasValue)
                matrices.Add(new JudgementMatrix4Calc(MatrixTests.Matrix(e0e1.Value), RiUtil.RiList));
            return new ExpertData4Aggregate { Id = id, Weight = weight, Matrices = matrices };
        }

        [Theory]
        // Expert weights 3:1, judgements 3 and 1/3, i.e. weights (0.75, 0.25) and (0.25, 0.75).
        [InlineData(AggregateAlgorithm.ResultWeightedAriMean, 0.625)]
        [InlineData(AggregateAlgorithm.ResultWeightedGeoMean, 1.7320508 / 2.7320508)]
        // 0.75 * 3 + 0.25 / 3 = 7/3
        [InlineData(AggregateAlgorithm.MatrixWeightedNumericalMean, 0.7)]
        // level scale: 0.75 * 2 + 0.25 * (-2) = 1, back to 2
        [InlineData(AggregateAlgorithm.MatrixWeightedLevelMean, 2.0 / 3)]
        public void AggregateTwoExperts(AggregateAlgorithm algorithm, double firstWeight)
        {
            // Weights 3 and 1 normalize to 0.75 and 0.25. For the arithmetic mean, 0.75*0.75 +
            // 0.25*0.25 = 0.625. For the geometric mean, the ratio of first to second is 3^0.75 /
            // 3^0.25 = 3^0.5 before normalizing. A merged judgement of 7/3 gives 7/3 / (1 + 7/3) =
            // 0.7.
            var data = new List<ExpertData4Aggregate> { Expert("a", 3, 3), Expert("b", 1, 1.0 / 3) };

            var result = new DataAggregate(false, algorithm, EmMethod.Power, data).AggregateGroupData();

            Assert.Single(result);
            Assert.Equal(firstWeight, result[0].Weights[0], 6);
            Assert.Equal(1 - firstWeight, result[0].Weights[1], 6);
            // The aggregated matrix stays reciprocal: a[0][1] times a[1][0] is 1.
            Assert.Equal(1.0, result[0].InnerMatrix[0][1] * result[0].InnerMatrix[1][0], 9);
        }

        [Theory]
        [InlineData(AggregateAlgorithm.MatrixWeightedNumericalMean, 5.0 / 6)]
        [InlineData(AggregateAlgorithm.MatrixWeightedLevelMean, 5.0 / 6)]
        public void AnExpertWithoutTheMatrixIsLeftOut(AggregateAlgorithm algorithm, double firstWeight)
        {
            // Weights 1 and 2 over the experts that hold the matrix: 1/3 * 3 + 2/3 * 6 = 5, and
            // on the level scale 1/3 * 2 + 2/3 * 5 = 4, back to 5.
            var data = new List<ExpertData4Aggregate> { Expert("a", 1, 3), Expert("b", 1, null), Expert("c", 2, 6) };

            // The merged judgement of 5 turns into a first weight of 5/(5+1).
            var result = new DataAggregate(false, algorithm, EmMethod.Power, data).AggregateGroupData();

            Assert.Equal(firstWeight, result[0].Weights[0], 6);
        }

        [Fact]
        public void AveragedExpertWeightsIgnoreTheGivenOnes()
        {
            var data = new List<ExpertData4Aggregate> { Expert("a", 3, 3), Expert("b", 1, 1.0 / 3) };

            // With averaging on, both experts weigh 0.5, so (0.75 + 0.25)/2 = 0.5 regardless of
            // the given weights 3 and 1.
            var result = new DataAggregate(true, AggregateAlgorithm.ResultWeightedAriMean, EmMethod.Power, data).AggregateGroupData();

            Assert.Equal(0.5, result[0].Weights[0], 9);
        }

        [Fact]
        public void ExpertJudgementsSurviveWriteAndRead()
        {
            var jm = MatrixTests.Matrix(3, 5, 1.0 / 2);
            var expert = new Expert("Zhang", true, 2.5)
            {
                Weight = 0.4,
                Matrices = new JudgementMatrices { ControlMatrices = new List<JudgementMatrix> { jm } },
            };
            var doc = new XmlDocument();
            // Write returns an element that is appended to the document, so Read can take it back
            // as DocumentElement.
            doc.AppendChild(expert.Write(doc));

            var read = new Expert();
            read.Read(doc.DocumentElement);

            Assert.Equal(expert.Id, read.Id);
            Assert.Equal("Zhang", read.Name);
            Assert.Equal(2.5, read.WeightNotNormalized);
            var m = read.Matrices.ControlMatrices[0];
            Assert.Equal(new[] { "e0", "e1", "e2" }, m.LowerElementsId);
            // The e1-to-e2 judgement of 1/2 survives, and the clone keeps Weight 0.4.
            Assert.Equal(0.5, m.GetRelative("e1", "e2"), 9);
            Assert.Equal(0.4, expert.Clone().Weight);
        }

        [Fact]
        public void LegacyAhpJudgementsAreImported()
        {
            // The pairs map the numeric codes in the legacy XML to element ids. LLF_MK 1 becomes
            // the upper element goal, and the cqzb entries 2 and 3 become x and y.
            var ids = new List<IdUidPair> { new IdUidPair("goal", "1"), new IdUidPair("x", "2"), new IdUidPair("y", "3") };
            var doc = new XmlDocument();
            doc.LoadXml("<zj id='Li' enabled='true' weight='2'><jz LLF_MK='1'><cqzb>2</cqzb><cqzb>3</cqzb>"
                + "<Judger_CR Element1='2' Element2='3' RelativeValue='-3' /></jz></zj>");

            var expert = new Expert();
            expert.ReadAhp(doc.DocumentElement, ids);

            Assert.Equal("Li", expert.Name);
            var m = expert.Matrices.ControlMatrices[0];
            Assert.Equal("goal", m.UpperElementId);
            // RelativeValue -3 between 2 and 3 reads as x over y = 1/3, so the absolute weights
            // split 1:3 and x gets 0.25.
            Assert.Equal(1.0 / 3, m.GetRelative("x", "y"), 9);
            Assert.Equal(0.25, m.GetAbsolute("x"), 9);
        }

        [Fact]
        public void AhpResultItemWriteAndRead()
        {
            var stream = new MemoryStream();
            new AhpResultItem("id", "text", 0.42).Write(new BinaryWriter(stream));
            // The stream is rewound so reading starts at the written data.
            stream.Position = 0;

            var item = new AhpResultItem(null);
            item.Read(new BinaryReader(stream));

            Assert.Equal("id", item.ElementId);
            Assert.Equal("text", item.Text);
            Assert.Equal(0.42, item.Value);
        }
    }
}
